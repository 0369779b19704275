/*
 * Page at /shippingaddresses/addressbook for System Administrator, Financial User and Regular
 * roles. Its code-behind only declares injected session storage, authorization and authentication
 * services.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using ParcelPrep.Web.Client.Managers;
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Web.Client.Pages.AddressBook
{
    [Authorize(Roles = "System Administrator,Financial User,Regular")]
    [Route("/shippingaddresses/addressbook")]
    public partial class AddressBook
    {
        [Inject]
        private SessionStorageAccessor _sessionStorageAccessor { get; set; }

        [Inject]
        private IAuthorizationService _authorizationService { get; set; }

        [Inject]
        private IAuthenticationManager _authenticationManager { get; set; }
    }
}

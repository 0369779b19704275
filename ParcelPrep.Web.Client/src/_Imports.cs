/*
 * A component that declares the same three injected services as App, which are filled from
 * dependency injection when the framework creates it.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using ParcelPrep.Web.Client.Managers;

namespace ParcelPrep.Web.Client
{
    public class _Imports : ComponentBase
    {
        [Inject]
        private SessionStorageAccessor _sessionStorageAccessor { get; set; }

        [Inject]
        private IAuthorizationService _authorizationService { get; set; }

        [Inject]
        private IAuthenticationManager _authenticationManager { get; set; }
    }
}

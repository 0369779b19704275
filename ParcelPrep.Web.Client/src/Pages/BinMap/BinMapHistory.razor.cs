/*
 * Routable page at /binmaps/history, open only to the administrator role, that gets
 * session-storage, authorization and authentication services by injection; its initialization hook
 * has an empty body, so the page loads no data when it starts.
 */
using Microsoft.AspNetCore.Authorization;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared.Constants.Role;
using Microsoft.AspNetCore.Components;
using ParcelPrep.Web.Client.Managers;

namespace ParcelPrep.Web.Client.Pages.BinMap
{
    [Authorize(Roles = RoleConstants.AdministratorRole)]
    [Route("/binmaps/history")]
    public partial class BinMapHistory : ComponentBase
    {
        [Inject] private SessionStorageAccessor _sessionStorageAccessor { get; set; }
        [Inject] private IAuthorizationService _authorizationService { get; set; }
        [Inject]
        private IAuthenticationManager _authenticationManager { get; set; }
        protected override async Task OnInitializedAsync()
        {
        }
    }
}

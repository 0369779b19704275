/*
 * Gives pages the signed-in user as a ClaimsPrincipal by asking the Blazor
 * AuthenticationStateProvider each time. The constructor also stores the session storage accessor,
 * configuration and navigation manager that dependency injection supplies.
 */
using System.Net.Http.Headers;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.Configuration;
using Microsoft.AspNetCore.Components;
using System.Security.Claims;

namespace ParcelPrep.Web.Client.Managers
{
    public class AuthenticationManager : IAuthenticationManager
    {
        private readonly AuthenticationStateProvider _authenticationStateProvider;
        private readonly SessionStorageAccessor _session;
        private IConfiguration Configuration;
        private NavigationManager Navigation;

        public AuthenticationManager(
            AuthenticationStateProvider authenticationStateProvider,
            SessionStorageAccessor session,
            IConfiguration configuration,
            NavigationManager navigation)
        {
            _authenticationStateProvider = authenticationStateProvider;
            _session = session;

            this.Configuration = configuration;
            this.Navigation = navigation;
        }

        /// <summary>
        /// This returns the current user
        /// </summary>
        public async Task<ClaimsPrincipal> CurrentUser()
        {
            // The state is requested anew on every call and not cached here, so a login or logout
            // shows up on the next call.
            AuthenticationState authState = await _authenticationStateProvider.GetAuthenticationStateAsync();
            return authState.User;
        }
    }
}

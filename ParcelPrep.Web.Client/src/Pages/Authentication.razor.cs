/*
 * Handles the /authentication/{action} route by passing the route's action to the framework's
 * RemoteAuthenticatorView, so sign-in and callback steps follow the standard WebAssembly
 * authentication flow. For the log-out step it swaps the view's content for a redirect to the
 * identity provider's logout endpoint, built from configuration. A failed log-out renders only an
 * empty div.
 */
using ParcelPrep.Web.Client.Managers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;

namespace ParcelPrep.Web.Client.Pages
{
    [Route("/authentication/{action}")]
    public class Authentication : ComponentBase
    {
        [Inject] private NavigationManager Navigation { get; set; }
        [Inject] private IConfiguration Configuration { get; set; }
        [Inject] private SessionStorageAccessor _sessionStorageAccessor { get; set; }
        [Inject] private IAuthorizationService _authorizationService { get; set; }
        [Inject] private IAuthenticationManager _authenticationManager { get; set; }

        [Parameter] public string? Action { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<RemoteAuthenticatorView>(0);
            builder.AddAttribute(1, "Action", Action);
            // The fragment adds nothing to the tree. Rendering it runs Logout, which navigates
            // away from the app.
            builder.AddAttribute(2, "LogOut", (RenderFragment)(logOutBuilder => Logout()));
            builder.AddAttribute(3, "LogOutFailed", (RenderFragment<string>)(message => failedBuilder => failedBuilder.AddMarkupContent(0, "<div></div>")));
            builder.CloseComponent();
        }

        private void Logout()
        {
            var authority = Configuration["Auth0:Authority"];
            var clientId = Configuration["Auth0:ClientId"];

            // An authority A and client id C give A/v2/logout?client_id=C&returnTo= followed by
            // the app's base URI. The provider ends its session and sends the browser back to the
            // app root.
            Navigation.NavigateTo($"{authority}/v2/logout?client_id={clientId}&returnTo={Navigation.BaseUri}", false);
        }
    }
}

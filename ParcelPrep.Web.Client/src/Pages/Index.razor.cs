/*
 * Serves the root route to signed-in users only. It sets the page title and, once the
 * authorization view reports the user as authorized, redirects to /dashboard instead of rendering
 * content of its own. During initialization it separately asks the server whether the current user
 * holds the read:PII claim, and stores the answer in CanViewPII.
 */
using System.Net.Http.Json;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Shared;


namespace ParcelPrep.Web.Client.Pages
{
    [Authorize]
    [Route("/")]
    public class Index : ComponentBase
    {
        [Inject]
        private NavigationManager navigation { get; set; }
        [Inject]
        private ToastService toastr { get; set; }
        [Inject]
        private HttpClient Http { get; set; }
        [Inject]
        private AuthenticationStateProvider AuthState { get; set; }
        [Inject] private SessionStorageAccessor _sessionStorageAccessor { get; set; }
        [Inject] private IAuthorizationService _authorizationService { get; set; }
        [Inject] private IAuthenticationManager _authenticationManager { get; set; }
        /// <summary>
        /// Null means the check has not finished or has failed. True or false is the server's
        /// answer.
        /// </summary>
        private bool? CanViewPII = null;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(0, "Index")));
            builder.CloseComponent();

            builder.OpenComponent<AuthorizeView>(2);
            // NavigateTo runs while the Authorized fragment renders, so the redirect happens as
            // soon as the authenticated state is known. The fragment itself adds nothing to the
            // tree.
            builder.AddAttribute(3, "Authorized", (RenderFragment<AuthenticationState>)(context => authorizedBuilder => navigation.NavigateTo("/dashboard")));
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            try
            {
                // Any failure of the request or of parsing the JSON boolean is caught and ignored.
                // CanViewPII then stays null and initialization carries on.
                CanViewPII = await Http.GetFromJsonAsync<bool>("user/DoesUserHaveClaim?value=read:PII");
            }
            catch (Exception)
            {
            }

            await base.OnInitializedAsync();
        }
    }
}

/*
 * Builds the application's root component tree directly in code instead of markup. A
 * CascadingAuthenticationState wraps the Router, so the authentication state reaches the
 * AuthorizeRouteView used for matched routes. Matched pages render inside MainLayout, and focus
 * moves to their first h1. When authorization fails, a signed-out user is redirected to login,
 * while a signed-in user sees an alert. An unmatched URL gets a "Not found" page title and a
 * message shown in MainLayout.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Shared;

namespace ParcelPrep.Web.Client
{
    public class App : ComponentBase
    {
        [Inject]
        private SessionStorageAccessor _sessionStorageAccessor { get; set; }

        [Inject]
        private IAuthorizationService _authorizationService { get; set; }

        [Inject]
        private IAuthenticationManager _authenticationManager { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The integer arguments are render-tree sequence numbers. Each one must stay fixed for
            // its place in the code so that the diffing can match frames between renders, so
            // renumbering or reusing them can disturb updates.
            builder.OpenComponent<CascadingAuthenticationState>(0);
            // Passing the router as ChildContent puts it inside the cascading authentication
            // state, which AuthorizeRouteView needs in order to evaluate a page's authorization
            // requirements.
            builder.AddAttribute(1, "ChildContent", (RenderFragment)RenderRouter);
            builder.CloseComponent();
        }

        private void RenderRouter(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Router>(2);
            // The Router scans this assembly for routable components.
            builder.AddAttribute(3, "AppAssembly", typeof(App).Assembly);
            builder.AddAttribute(4, "Found", (RenderFragment<RouteData>)RenderFound);
            // The Router uses NotFound when no component's route matches the URL.
            builder.AddAttribute(15, "NotFound", (RenderFragment)RenderNotFound);
            builder.CloseComponent();
        }

        private RenderFragment RenderFound(RouteData routeData) => builder =>
        {
            builder.OpenComponent<AuthorizeRouteView>(5);
            builder.AddAttribute(6, "RouteData", routeData);
            builder.AddAttribute(7, "DefaultLayout", typeof(MainLayout));
            // AuthorizeRouteView renders this fragment only when the matched page's authorization
            // check fails, and it passes in the current AuthenticationState.
            builder.AddAttribute(8, "NotAuthorized", (RenderFragment<AuthenticationState>)RenderNotAuthorized);
            builder.CloseComponent();

            // This component is a sibling of the route view. After each navigation it focuses the
            // first element that matches the selector.
            builder.OpenComponent<FocusOnNavigate>(12);
            builder.AddAttribute(13, "RouteData", routeData);
            builder.AddAttribute(14, "Selector", "h1");
            builder.CloseComponent();
        };

        private RenderFragment RenderNotAuthorized(AuthenticationState context) => builder =>
        {
            // Comparing with "!= true" treats a null Identity as signed out, so it also redirects.
            // Only an authenticated user who lacks permission reaches the alert.
            if (context.User.Identity?.IsAuthenticated != true)
            {
                builder.OpenComponent<RedirectToLogin>(9);
                builder.CloseComponent();
            }
            else
            {
                builder.AddMarkupContent(10, "<p role=\"alert\">You are not authorized to access this resource.</p>");
            }
        };

        private void RenderNotFound(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(16);
            builder.AddAttribute(17, "ChildContent", (RenderFragment)(title => title.AddContent(18, "Not found")));
            builder.CloseComponent();

            // With no route data to choose a layout, LayoutView applies MainLayout explicitly.
            builder.OpenComponent<LayoutView>(20);
            builder.AddAttribute(21, "Layout", typeof(MainLayout));
            builder.AddAttribute(22, "ChildContent", (RenderFragment)(content =>
                content.AddMarkupContent(23, "<p role=\"alert\">Sorry, there's nothing at this address.</p>")));
            builder.CloseComponent();
        }
    }
}

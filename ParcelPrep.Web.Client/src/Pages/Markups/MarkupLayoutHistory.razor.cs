/*
 * Renders the /markup/history page as a Markups heading above the shared ActiveGroupBase
 * component, configured with the MARKUPS group type, the markup route, the Markup display name and
 * the subclient option shown.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Pages.Core;

namespace ParcelPrep.Web.Client.Pages.Markups
{
    /// <summary>
    /// A user in either listed role can open this page.
    /// </summary>
    [Authorize(Roles = "System Administrator,Financial User")]
    [Route("/markup/history")]
    public class MarkupHistory : ComponentBase
    {
        [Inject]
        private SessionStorageAccessor _sessionStorageAccessor { get; set; }

        [Inject]
        private IAuthorizationService _authorizationService { get; set; }

        [Inject]
        private IAuthenticationManager _authenticationManager { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.AddMarkupContent(0, "<h3>Markups</h3>\r\n");
            __builder.OpenComponent<Pages.Core.ActiveGroupBase>(1);
            __builder.AddAttribute(2, "ActiveGroupType", "MARKUPS");
            __builder.AddAttribute(3, "ActiveGroupTypeRoute", "markup");
            __builder.AddAttribute(4, "ActiveGroupTypeDisplay", "Markup");
            __builder.AddAttribute(5, "ShowSubclientOption", true);
            __builder.CloseComponent();
        }
    }
}

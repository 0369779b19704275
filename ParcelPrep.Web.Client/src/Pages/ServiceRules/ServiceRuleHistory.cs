/*
 * Page at /service/history, open only to System Administrators, that renders a heading and hands
 * the rest of the page to ActiveGroupBase, set up for service rules.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Pages.Core;

namespace ParcelPrep.Web.Client.Pages.ServiceRules
{
    [Authorize(Roles = "System Administrator")]
    [Route("/service/history")]
    public class ServiceRuleHistory : ComponentBase
    {
        [Inject] private SessionStorageAccessor _sessionStorageAccessor { get; set; } = null!;
        [Inject] private IAuthorizationService _authorizationService { get; set; } = null!;
        [Inject] private IAuthenticationManager _authenticationManager { get; set; } = null!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals because Blazor's diffing uses them to match
            // render-tree frames between renders.
            builder.AddMarkupContent(0, "<h1>Service Rules</h1>\r\n\r\n");

            builder.OpenComponent<ActiveGroupBase>(1);
            // These values set the type key, route segment and display label that ActiveGroupBase
            // receives, and turn its subclient option on.
            builder.AddAttribute(2, "ActiveGroupType", "SERVICERULES");
            builder.AddAttribute(3, "ActiveGroupTypeRoute", "service");
            builder.AddAttribute(4, "ActiveGroupTypeDisplay", "Service");
            builder.AddAttribute(5, "ShowSubclientOption", true);
            builder.CloseComponent();
        }
    }
}

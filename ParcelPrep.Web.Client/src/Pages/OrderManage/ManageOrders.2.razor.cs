/*
 * Routed page at /order/management with a heading and the order-management component inside a div.
 * Access is limited by role, so only users who hold one of the listed roles reach it.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ParcelPrep.Web.Client.Managers;

namespace ParcelPrep.Web.Client.Pages.OrderManage
{
    /// <summary>
    /// Roles separated by commas are alternatives: holding any one of them is enough.
    /// </summary>
    [Authorize(Roles = "System Administrator,Financial User,Regular")]
    [Route("/order/management")]
    public class ManageOrders : ComponentBase
    {
        [Inject] SessionStorageAccessor _sessionStorageAccessor { get; set; }
        [Inject] IAuthorizationService _authorizationService { get; set; }
        [Inject] IAuthenticationManager _authenticationManager { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The heading is emitted as a single static markup block, which Blazor never diffs.
            builder.AddMarkupContent(0, "<h3>Manage Orders</h3>\r\n\r\n");
            builder.OpenElement(1, "div");
            builder.OpenComponent<ManageOrdersComponent>(2);
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}

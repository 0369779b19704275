/*
 * Renders the bin history page at /bins/history as a heading followed by an ActiveGroupBase
 * component, configured for bins and with the subclient option turned off.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Shared;
using System.Threading.Tasks;
using System.Text.Json;
using ParcelPrep.Web.Client.Pages.Core;

namespace ParcelPrep.Web.Client.Pages.BinManagement
{
    /// <summary>
    /// The page only renders for users in the System Administrator role.
    /// </summary>
    [Authorize(Roles = "System Administrator")]
    [Route("/bins/history")]
    public class BinHistory : ComponentBase
    {
        [Inject] SessionStorageAccessor _sessionStorageAccessor { get; set; }
        [Inject] IAuthorizationService _authorizationService { get; set; }
        [Inject] IAuthenticationManager _authenticationManager { get; set; }

        protected override async Task OnInitializedAsync()
        {
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The fixed sequence numbers 0 to 5 let Blazor's diffing match each frame between
            // renders, so they must stay constant and increasing.
            builder.AddMarkupContent(0, "<h1>Bins</h1>\r\n\r\n");
            builder.OpenComponent<ActiveGroupBase>(1);
            builder.AddAttribute(2, "ActiveGroupType", "BINS");
            builder.AddAttribute(3, "ActiveGroupTypeRoute", "bins");
            builder.AddAttribute(4, "ActiveGroupTypeDisplay", "Bin");
            // Passing false hides the subclient choice that ActiveGroupBase can otherwise offer.
            builder.AddAttribute(5, "ShowSubclientOption", false);
            builder.CloseComponent();
        }
    }
}

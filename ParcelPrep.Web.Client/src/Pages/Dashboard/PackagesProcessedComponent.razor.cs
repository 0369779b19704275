/*
 * Renders a tile with the number of processed packages in Data and, for users in the System
 * Administrator, Financial User or Regular roles, the summed postage cost and customer charge. The
 * three figures are recomputed from Data each time parameters are set and only drawn by
 * BuildRenderTree. The money lines sit inside an AuthorizeView, so other users see the count
 * alone.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Shared.Models;
using System.Collections.Generic;
using System.Linq;

namespace ParcelPrep.Web.Client.Pages.Dashboard
{
    public class PackagesProcessedComponent: ComponentBase
    {
        [Parameter]
        public List<PackageChartDataVM> Data { get; set; }

        /// <summary>
        /// Holds a whole count in a decimal, so it renders without a fraction.
        /// </summary>
        private decimal _dataset;
        private decimal _totalCost;
        private decimal _totalCharge;
        
        protected override void OnParametersSet()
        {
            RefreshData();
        }

        private void RefreshData()
        {
            // Counts only rows flagged processed, while cost and charge below sum over every row,
            // processed or not; an empty list gives zero for all three.
            _dataset = Data.Count(d => d.IsProcessed);
            _totalCost = Data.Sum(d => d.Cost);
            _totalCharge = Data.Sum(d => d.Charge);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "border rounded");
            builder.AddAttribute(2, "style", "height: 225px; width: 300px;");
            builder.AddMarkupContent(3, "<div class=\"d-flex flex-row justify-content-center p-2\" style=\"font-size: 1.5rem;\">Packages Processed</div>\r\n    ");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "d-flex flex-row justify-content-center text-nowrap");
            builder.AddAttribute(6, "style", "font-size: 4rem; font-weight: bolder;");
            builder.AddContent(7, _dataset);
            builder.CloseElement();
            builder.AddMarkupContent(8, "\r\n    ");
            builder.OpenComponent<AuthorizeView>(9);
            // AuthorizeView reads a comma-separated list and shows the Authorized content when the
            // user holds any one of these roles.
            builder.AddAttribute(10, "Roles", "System Administrator,Financial User,Regular");
            // The fragment receives the authentication state as context but builds its content
            // from this component's fields, using its own builder and sequence numbers.
            builder.AddAttribute(11, "Authorized", (RenderFragment<AuthenticationState>)(context => authorizedBuilder =>
            {
                authorizedBuilder.OpenElement(12, "div");
                authorizedBuilder.AddAttribute(13, "class", "d-flex flex-row justify-content-start ms-4 text-nowrap");
                authorizedBuilder.OpenElement(14, "div");
                authorizedBuilder.AddAttribute(15, "class", "font-weight-bold");
                // The C format uses the current culture's currency; for example, 1234.5 shows as
                // $1,234.50 under en-US.
                authorizedBuilder.AddContent(16, $"{_totalCost:C}");
                authorizedBuilder.CloseElement();
                authorizedBuilder.AddContent(17, "\u00A0");
                authorizedBuilder.AddMarkupContent(18, "<div>Total Postage Amount</div>");
                authorizedBuilder.CloseElement();
                authorizedBuilder.AddMarkupContent(19, "\r\n        ");
                authorizedBuilder.OpenElement(20, "div");
                authorizedBuilder.AddAttribute(21, "class", "d-flex flex-row justify-content-start ms-4 text-nowrap pb-4");
                authorizedBuilder.OpenElement(22, "div");
                authorizedBuilder.AddAttribute(23, "class", "font-weight-bold");
                // Formatted the same way as the postage total so both lines line up as currency.
                authorizedBuilder.AddContent(24, $"{_totalCharge:C}");
                authorizedBuilder.CloseElement();
                authorizedBuilder.AddContent(25, "\u00A0");
                authorizedBuilder.AddMarkupContent(26, "<div>Total Customer Charge</div>");
                authorizedBuilder.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        [Inject]
        private SessionStorageAccessor _sessionStorageAccessor { get; set; }
        [Inject]
        private IAuthorizationService _authorizationService { get; set; }
        [Inject]
        private IAuthenticationManager _authenticationManager { get; set; }
    }
}

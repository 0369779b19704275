/*
 * Renders a fixed-size tile showing the number of delivered packages in Data and, below it in red,
 * the number of packages without a stop-the-clock event. Both counts are recomputed from Data
 * whenever parameters are set and only drawn by BuildRenderTree, so the parent must supply a list;
 * an empty list shows zeros.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Shared.Models;
using System.Collections.Generic;
using System.Linq;

namespace ParcelPrep.Web.Client.Pages.Dashboard
{
    public class PackagesDeliveredComponent: ComponentBase
    {
        [Parameter]
        public List<PackageChartDataVM> Data { get; set; }

        /// <summary>
        /// Holds a whole count in a decimal, so it renders as a plain number such as 12.
        /// </summary>
        private decimal _dataset;
        private int _noStopTheClock;
        
        protected override void OnParametersSet()
        {
            RefreshData();
        }

        /// <summary>
        /// Two separate passes over Data, one per count; a package can be counted in both.
        /// </summary>
        private void RefreshData()
        {
            _dataset = Data.Count(d => d.IsDelivered);
            _noStopTheClock = Data.Count(d => !d.HasStopTheClock);
        }

        /// <summary>
        /// Sequence numbers are fixed constants so the renderer can match elements between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "border rounded");
            builder.AddAttribute(2, "style", "height: 225px; width: 300px;");
            builder.AddMarkupContent(3, "<div class=\"d-flex flex-row justify-content-center p-2\" style=\"font-size: 1.5rem;\">Packages Delivered</div>\r\n    ");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "d-flex flex-row justify-content-center text-nowrap");
            builder.AddAttribute(6, "style", "font-size: 4rem; font-weight: bolder;");
            builder.AddContent(7, _dataset);
            builder.CloseElement();
            builder.AddMarkupContent(8, "\r\n    ");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "d-flex flex-row justify-content-center text-nowrap pb-4");
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "text-danger");
            builder.AddContent(13, _noStopTheClock);
            builder.CloseElement();
            // A non-breaking space keeps the count and its label apart without letting them wrap.
            builder.AddContent(14, "\u00A0");
            builder.AddMarkupContent(15, "<div class=\"pl-2\">No Stop the Clock Event</div>");
            builder.CloseElement();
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

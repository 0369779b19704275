/*
 * Shows the shipments of an imported order in a read-only DevExpress grid. The parent passes the
 * rows in through Data, and each item feeds three columns: Description, job method and location.
 * The grid pages at the bottom and offers page sizes of 10, 20 or 100. Sorting is turned off on
 * every column.
 */
using DevExpress.Blazor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Domain.Models.OrderShipments;
using ParcelPrep.Web.Domain.Models.Orders;
using System.Collections.Generic;

namespace ParcelPrep.Web.Client.Pages.OrderImport
{
    public class ImportOrderDetails : ComponentBase
    {
        [Parameter]
        public OrderVM ImportOrderVM { get; set; }

        [Parameter]
        public List<OrderShipmentVM> Data { get; set; }

        [Inject] SessionStorageAccessor _sessionStorageAccessor { get; set; }
        [Inject] IAuthorizationService _authorizationService { get; set; }
        [Inject] IAuthenticationManager _authenticationManager { get; set; }

        /// <summary>
        /// Sequence numbers run 0 to 23 without a break, including inside the Columns fragment.
        /// They must stay fixed literals in source order, because Blazor diffs the render tree by
        /// them.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DxGrid>(0);
            // The grid shows the list exactly as the parent gives it. A new list from the parent
            // replaces the rows on the next render.
            builder.AddAttribute(1, "Data", Data);
            builder.AddAttribute(2, "PagerPosition", GridPagerPosition.Bottom);
            // With 10 in both pager settings, up to ten numbered page buttons show before the
            // pager switches to an input box.
            builder.AddAttribute(3, "PagerSwitchToInputBoxButtonCount", 10);
            builder.AddAttribute(4, "PagerVisibleNumericButtonCount", 10);
            builder.AddAttribute(5, "PageSizeSelectorVisible", true);
            // These are the choices in the page-size dropdown.
            builder.AddAttribute(6, "PageSizeSelectorItems", new[] { 10, 20, 100 });
            builder.AddAttribute(7, "TextWrapEnabled", false);
            // The grid matches each column's FieldName to a property of the row items. Renaming a
            // property of OrderShipmentVM therefore breaks that column's binding.
            builder.AddAttribute(8, "Columns", (RenderFragment)(columns =>
            {
                columns.OpenComponent<DxGridDataColumn>(9);
                columns.AddAttribute(10, "AllowSort", (bool?)false);
                columns.AddAttribute(11, "Caption", "Description");
                columns.AddAttribute(12, "FieldName", "Description");
                // Description gets a fixed width. The other two columns only set a minimum, so
                // they take up the remaining space.
                columns.AddAttribute(13, "Width", "300");
                columns.CloseComponent();
                columns.OpenComponent<DxGridDataColumn>(14);
                columns.AddAttribute(15, "AllowSort", (bool?)false);
                columns.AddAttribute(16, "Caption", "Job Method");
                // The caption reads "Job Method", but the value comes from the JobType property.
                columns.AddAttribute(17, "FieldName", "JobType");
                columns.AddAttribute(18, "MinWidth", 150);
                columns.CloseComponent();
                columns.OpenComponent<DxGridDataColumn>(19);
                columns.AddAttribute(20, "AllowSort", (bool?)false);
                columns.AddAttribute(21, "Caption", "Location");
                columns.AddAttribute(22, "FieldName", "Location");
                columns.AddAttribute(23, "MinWidth", 300);
                columns.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}

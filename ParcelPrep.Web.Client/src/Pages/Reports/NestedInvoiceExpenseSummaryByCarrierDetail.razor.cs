/*
 * Shows a paged DevExpress grid of package invoice expense rows for one carrier, built in code
 * with a RenderTreeBuilder instead of markup. On initialization it asks PackageManager for rows
 * using the sites, subclients, date range and carrier in the CarrierSummary parameter, and stores
 * them in Data. BuildRenderTree then emits two AuthorizeView blocks, each rendering the same grid
 * through AddGrid and AddColumns, differing only in whether the Total Cost column appears.
 * NoWrapText and TrackingNumberCell supply cell templates for the carrier, service type and
 * tracking number columns.
 */
using DevExpress.Blazor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Domain.Models.Package;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ParcelPrep.Web.Client.Pages.Reports
{
    public class NestedInvoiceExpenseSummaryByCarrierDetail : ComponentBase
    {
        [Inject]
        private SessionStorageAccessor _sessionStorageAccessor { get; set; }

        [Inject]
        private IAuthorizationService _authorizationService { get; set; }

        [Inject]
        private IAuthenticationManager _authenticationManager { get; set; }

        [Inject]
        protected PackageManager packageManager { get; set; }

        [Parameter]
        public bool KeyboardNavigationEnabled { get; set; }

        [Parameter]
        public NestedInvoiceExpenseSummaryByCarrierVM CarrierSummary { get; set; }

        /// <summary>
        /// Typed as object and passed unchanged to the grid's Data attribute, while the cell
        /// templates cast each row to PackageInvoiceExpenseSummaryVM.
        /// </summary>
        private object Data { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Runs once per component instance, and OnParametersSet is not overridden, so a later
            // change to CarrierSummary does not reload the rows.
            Data = packageManager.GetPackageInvoiceExpenseSummary(CarrierSummary.Sites, CarrierSummary.SubClients, CarrierSummary.StartDate, CarrierSummary.EndDate, CarrierSummary.Carrier);
        }

        /// <summary>
        /// This placeholder instance is replaced by the reference capture in AddGrid once a grid
        /// actually renders.
        /// </summary>
        private IGrid Grid { get; set; } = new DxGrid();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Nothing is rendered while Data is null.
            if (Data != null)
            {
                // Roles is a comma-separated list, and AuthorizeView shows its content to a user
                // in any one of them. A "Regular" user gets this grid with Total Cost, while a "No
                // Financial Info" user gets the second grid without it.
                AddAuthorizedGrid(builder, 0, "System Administrator,Financial User,Regular", true);
                AddAuthorizedGrid(builder, 1, "No Financial Info", false);
            }
        }

        private void AddAuthorizedGrid(RenderTreeBuilder builder, int region, string roles, bool showTotalCost)
        {
            // The region gives each AuthorizeView its own sequence-number space, so both calls can
            // reuse sequence numbers 0–2 without confusing the renderer's diffing.
            builder.OpenRegion(region);
            builder.OpenComponent<AuthorizeView>(0);
            builder.AddAttribute(1, "Roles", roles);
            // The authentication state passed in is ignored; only showTotalCost changes what the
            // grid contains.
            builder.AddAttribute(2, "Authorized", (RenderFragment<AuthenticationState>)(state => gridBuilder => AddGrid(gridBuilder, showTotalCost)));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        private void AddGrid(RenderTreeBuilder builder, bool showTotalCost)
        {
            builder.OpenComponent<DxGrid>(0);
            builder.AddAttribute(1, "Data", Data);
            builder.AddAttribute(2, "PagerPosition", GridPagerPosition.Bottom);
            builder.AddAttribute(3, "PagerSwitchToInputBoxButtonCount", 10);
            builder.AddAttribute(4, "PagerVisibleNumericButtonCount", 10);
            builder.AddAttribute(5, "PageSizeSelectorVisible", true);
            // These page sizes are offered in the pager's size selector at the bottom of the grid.
            builder.AddAttribute(6, "PageSizeSelectorItems", new[] { 10, 20, 100 });
            builder.AddAttribute(7, "TextWrapEnabled", false);
            // Columns is a RenderFragment, so AddColumns runs each time the grid renders its
            // column set.
            builder.AddAttribute(8, "Columns", (RenderFragment)(columns => AddColumns(columns, showTotalCost)));
            builder.AddComponentReferenceCapture(9, grid => Grid = (DxGrid)grid);
            builder.CloseComponent();
        }

        private static void AddColumns(RenderTreeBuilder builder, bool showTotalCost)
        {
            AddColumn(builder, 0, "ProcessedDate", "Processed Date", 130);
            AddColumn(builder, 1, "Carrier", "Carrier", 100, showFilterMenuButton: true,
                cellDisplayTemplate: context => NoWrapText(((PackageInvoiceExpenseSummaryVM)context.DataItem).CarrierDisplay));
            AddColumn(builder, 2, "ServiceType", "Service Type", 150, showFilterMenuButton: true,
                cellDisplayTemplate: context => NoWrapText(((PackageInvoiceExpenseSummaryVM)context.DataItem).ServiceTypeDisplay));
            AddColumn(builder, 3, "TrackingNumber", "Tracking Number", 260,
                cellDisplayTemplate: context => TrackingNumberCell((PackageInvoiceExpenseSummaryVM)context.DataItem));
            // With showTotalCost false, region 4 is skipped, so the grid gets 13 columns instead
            // of 14. The other columns keep their region numbers, so their identities stay stable.
            if (showTotalCost)
            {
                AddColumn(builder, 4, "TotalCost", "Total Cost", 100, displayFormat: "c", allowSort: false);
            }
            AddColumn(builder, 5, "TotalCharge", "Total Charge", 100, displayFormat: "c", allowSort: false);
            AddColumn(builder, 6, "ToName", "To Name", 150);
            AddColumn(builder, 7, "ToAddressLine1", "To Address Line 1", 200);
            AddColumn(builder, 8, "ToAddressLine2", "To Address Line 2", 150);
            AddColumn(builder, 9, "ToCity", "To City", 100, width: "100px");
            AddColumn(builder, 10, "ToState", "To State", 100, width: "100px");
            AddColumn(builder, 11, "ToZip5", "To Zip", 100, width: "100px");
            AddColumn(builder, 12, "CustomerReferenceNumber1", "Cust Ref 1", 150, showFilterMenuButton: true);
            AddColumn(builder, 13, "CustomerReferenceNumber2", "Cust Ref 2", 150, showFilterMenuButton: true);
        }

        private static void AddColumn(RenderTreeBuilder builder, int region, string fieldName, string caption, int minWidth,
            string width = null, string displayFormat = null, bool showFilterMenuButton = false, bool? allowSort = null,
            RenderFragment<GridDataColumnCellDisplayTemplateContext> cellDisplayTemplate = null)
        {
            // Each column sits in its own region so that the fixed sequence numbers 0–8 below can
            // repeat across columns.
            builder.OpenRegion(region);
            builder.OpenComponent<DxGridDataColumn>(0);
            // Optional attributes are added only when supplied, leaving the DevExpress defaults in
            // place otherwise. Each keeps a fixed sequence number whether or not it is emitted.
            if (showFilterMenuButton)
            {
                builder.AddAttribute(1, "FilterMenuButtonDisplayMode", GridFilterMenuButtonDisplayMode.Always);
            }
            if (displayFormat != null)
            {
                builder.AddAttribute(2, "DisplayFormat", displayFormat);
            }
            builder.AddAttribute(3, "FieldName", fieldName);
            builder.AddAttribute(4, "Caption", caption);
            if (allowSort.HasValue)
            {
                builder.AddAttribute(5, "AllowSort", allowSort);
            }
            builder.AddAttribute(6, "MinWidth", minWidth);
            if (width != null)
            {
                builder.AddAttribute(7, "Width", width);
            }
            if (cellDisplayTemplate != null)
            {
                builder.AddAttribute(8, "CellDisplayTemplate", cellDisplayTemplate);
            }
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// The text-nowrap class keeps carrier and service type text on a single line inside the
        /// cell.
        /// </summary>
        private static RenderFragment NoWrapText(object text) => builder =>
        {
            builder.OpenElement(0, "span");
            builder.AddAttribute(1, "class", "text-nowrap");
            builder.AddContent(2, text);
            builder.CloseElement();
        };

        private static RenderFragment TrackingNumberCell(PackageInvoiceExpenseSummaryVM item) => builder =>
        {
            // Any() on a string is true when it has at least one character. A URL makes the
            // tracking number a link that opens in a new tab, while an empty URL falls through to
            // plain text.
            if (item.TrackingNumberUrl.Any())
            {
                builder.OpenElement(0, "a");
                builder.AddAttribute(1, "href", item.TrackingNumberUrl);
                builder.AddAttribute(2, "target", "_blank");
                builder.AddContent(3, item.TrackingNumber);
                builder.CloseElement();
                return;
            }
            // Sequence numbers 4 and 5 differ from the anchor's, so the renderer treats the link
            // and the plain span as distinct elements.
            builder.OpenElement(4, "span");
            builder.AddContent(5, item.TrackingNumber);
            builder.CloseElement();
        };
    }
}

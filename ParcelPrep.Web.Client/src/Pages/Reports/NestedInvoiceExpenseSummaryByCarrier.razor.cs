/*
 * Loads a per-carrier invoice expense summary for the sites, subclients and date range in the
 * Summary parameter, then shows it in a paged DevExpress grid. Rendering waits until data has
 * arrived. The grid is wrapped in two role-based AuthorizeView blocks: financial roles see a cost
 * column, while "No Financial Info" users get the same grid without it. Expanding a grid row
 * renders a nested detail component for that carrier's row.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Authorization;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Domain.Models.Package;
using System.Threading.Tasks;
using DevExpress.Blazor;
using System.Collections.Generic;
using System.Linq;

namespace ParcelPrep.Web.Client.Pages.Reports
{
    public class NestedInvoiceExpenseSummaryByCarrier : ComponentBase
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
        public NestedInvoiceExpenseSummaryVM Summary { get; set; }

        /// <summary>
        /// Stays null until the fetch completes, and BuildRenderTree draws nothing while it is
        /// null.
        /// </summary>
        private List<NestedInvoiceExpenseSummaryByCarrierVM> Data { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Only the Data part of the manager's result is kept. When this await finishes, Blazor
            // renders again, and that render shows the grid.
            this.Data = (await this.packageManager.GetNestedInvoiceExpenseSummaryByCarrier(this.Summary.Sites, this.Summary.SubClients, this.Summary.StartDate, this.Summary.EndDate)).Data;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // This covers the first render before the fetch finishes, and also an empty result. In
            // both cases no grid or role check is drawn.
            if (this.Data == null || !this.Data.Any())
            {
                return;
            }

            builder.OpenComponent<AuthorizeView>(0);
            // AuthorizeView treats the comma-separated Roles value as a list, so a user in any one
            // of these roles sees the grid with costs.
            builder.AddAttribute(1, "Roles", "System Administrator,Financial User,Regular");
            builder.AddAttribute(2, "Authorized", (RenderFragment<AuthenticationState>)(adminGrid => gridBuilder => this.BuildGrid(gridBuilder, true)));
            builder.CloseComponent();

            builder.OpenComponent<AuthorizeView>(3);
            builder.AddAttribute(4, "Roles", "No Financial Info");
            // The same grid is built with showCost false, so the Total Cost column is left out.
            builder.AddAttribute(5, "Authorized", (RenderFragment<AuthenticationState>)(noCostGrid => gridBuilder => this.BuildGrid(gridBuilder, false)));
            builder.CloseComponent();
        }

        private void BuildGrid(RenderTreeBuilder builder, bool showCost)
        {
            builder.OpenComponent<DxGrid>(0);
            builder.AddAttribute(1, "Data", this.Data);
            builder.AddAttribute(2, "PagerPosition", GridPagerPosition.Bottom);
            builder.AddAttribute(3, "PagerSwitchToInputBoxButtonCount", 10);
            builder.AddAttribute(4, "PagerVisibleNumericButtonCount", 10);
            builder.AddAttribute(5, "PageSizeSelectorVisible", true);
            // These are the page sizes offered in the pager's size selector.
            builder.AddAttribute(6, "PageSizeSelectorItems", new int[] { 10, 20, 100 });
            builder.AddAttribute(7, "TextWrapEnabled", false);
            builder.AddAttribute(8, "Columns", (RenderFragment)(columns =>
            {
                columns.OpenComponent<DxGridDataColumn>(0);
                columns.AddAttribute(1, "FieldName", "Carrier");
                columns.AddAttribute(2, "Caption", "Carrier");
                columns.AddAttribute(3, "MinWidth", 130);
                columns.CloseComponent();

                // The cost column uses sequence numbers 4 to 9. Those numbers are simply absent
                // when it is skipped, and later columns keep fixed numbers, so Blazor's diffing
                // still matches them.
                if (showCost)
                {
                    columns.OpenComponent<DxGridDataColumn>(4);
                    // "c" is the .NET currency format string, applied to the displayed value.
                    columns.AddAttribute(5, "DisplayFormat", "c");
                    columns.AddAttribute(6, "FieldName", "TotalCost");
                    columns.AddAttribute(7, "Caption", "Total Cost");
                    columns.AddAttribute(8, "AllowSort", (bool?)false);
                    columns.AddAttribute(9, "MinWidth", 100);
                    columns.CloseComponent();
                }

                columns.OpenComponent<DxGridDataColumn>(10);
                columns.AddAttribute(11, "DisplayFormat", "c");
                columns.AddAttribute(12, "FieldName", "TotalCharge");
                columns.AddAttribute(13, "Caption", "Total Charge");
                columns.AddAttribute(14, "AllowSort", (bool?)false);
                columns.AddAttribute(15, "MinWidth", 100);
                columns.CloseComponent();

                columns.OpenComponent<DxGridDataColumn>(16);
                columns.AddAttribute(17, "FieldName", "Count");
                columns.AddAttribute(18, "Caption", "Package Count");
                columns.AddAttribute(19, "AllowSort", (bool?)false);
                columns.AddAttribute(20, "MinWidth", 100);
                columns.CloseComponent();
            }));
            builder.AddAttribute(9, "DetailRowTemplate", (RenderFragment<GridDetailRowTemplateContext>)(context => detail =>
            {
                detail.OpenComponent<NestedInvoiceExpenseSummaryByCarrierDetail>(0);
                // DataItem is the row's bound object, a NestedInvoiceExpenseSummaryByCarrierVM
                // from Data, and it is passed on whole to the detail component.
                detail.AddAttribute(1, "CarrierSummary", (NestedInvoiceExpenseSummaryByCarrierVM)context.DataItem);
                detail.CloseComponent();
            }));
            // Once the grid renders, its instance replaces the initial value of Grid.
            builder.AddComponentReferenceCapture(10, value => this.Grid = (DxGrid)value);
            builder.CloseComponent();
        }

        private IGrid Grid { get; set; } = new DxGrid();
    }
}

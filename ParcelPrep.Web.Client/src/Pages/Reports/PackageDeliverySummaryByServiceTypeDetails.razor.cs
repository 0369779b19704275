/*
 * Renders the shipment-level rows behind one service-type line of the delivery summary. It queries
 * the package manager with the site, sub-client, carrier, service type, date range and scan option
 * taken from Summary, and shows the result in a paged DevExpress grid with sorting turned off.
 * Tracking numbers render as links that open the row's tracking URL in a new browser tab, while
 * the other columns are built through AddColumn.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DevExpress.Blazor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Domain.Models.Package;
using ParcelPrep.Web.Shared.Models;
using static System.Net.Mime.MediaTypeNames;

namespace ParcelPrep.Web.Client.Pages.Reports
{
  public class PackageDeliverySummaryByServiceTypeDetails : ComponentBase
  {
    [Inject] protected PackageManager packageManager { get; set; }

    [Parameter] public bool KeyboardNavigationEnabled { get; set; }

    [Parameter] public PackageDeliverySummaryVM Summary { get; set; }

    private object Data { get; set; }

    [Inject] private SessionStorageAccessor _sessionStorageAccessor { get; set; }

    [Inject] private IAuthorizationService _authorizationService { get; set; }

    [Inject] private IAuthenticationManager _authenticationManager { get; set; }

    private IGrid Grid { get; set; } = new DxGrid();

    protected override async Task OnInitializedAsync()
    {
      // ServiceType narrows the query to the single service-type row that the parent grid
      // expanded, and a null Summary throws here.
      Data = packageManager.GetPackageDeliverySummaryDetailsByServiceType(Summary.Site, Summary.SubClient, ((ServiceTypeDisplayVM)Summary).Carrier, ((ServiceTypeDisplayVM)Summary).ServiceType, Summary.StartDate, Summary.EndDate, Summary.UseAcceptanceScan);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
      builder.OpenComponent<DxGrid>(0);
      builder.AddAttribute(1, "Data", Data);
      builder.AddAttribute(2, "PagerPosition", (object)GridPagerPosition.Bottom);
      builder.AddAttribute(3, "PagerSwitchToInputBoxButtonCount", (object)10);
      builder.AddAttribute(4, "PagerVisibleNumericButtonCount", (object)10);
      builder.AddAttribute(5, "PageSizeSelectorVisible", (object)true);
      // The page-size selector offers 10, 20 and 100 rows per page.
      builder.AddAttribute(6, "PageSizeSelectorItems", (object)(IReadOnlyList<int>)new[] { 10, 20, 100 });
      builder.AddAttribute(7, "TextWrapEnabled", (object)false);
      builder.AddAttribute(8, "Columns", (RenderFragment)(columns =>
      {
        AddColumn(columns, 0, "ProcessedDate", "Processed Date", "130px", "MM/dd/yyyy");

        // Tracking Number is built inline rather than through AddColumn because it needs a cell
        // template. It sets no FieldName, so the cell content comes only from that template.
        columns.OpenRegion(1);
        columns.OpenComponent<DxGridDataColumn>(0);
        columns.AddAttribute(1, "AllowSort", (object)false);
        columns.AddAttribute(2, "Caption", (object)"Tracking Number");
        columns.AddAttribute(3, "Width", (object)"300px");
        columns.AddAttribute(4, "CellDisplayTemplate", (RenderFragment<GridDataColumnCellDisplayTemplateContext>)(context => cell =>
        {
          // Each DataItem is cast to the detail row type, and the cell becomes an anchor whose
          // href is TrackingUrl and whose text is TrackingNumber.
          var item = (PackageDeliverySummaryDetailsVM)context.DataItem;
          cell.OpenElement(0, "a");
          cell.AddAttribute(1, "href", item.TrackingUrl);
          cell.AddAttribute(2, "target", "_blank");
          cell.AddContent(3, item.TrackingNumber);
          cell.CloseElement();
        }));
        columns.CloseComponent();
        columns.CloseRegion();

        // The hh and tt specifiers give a 12-hour clock, so 14:05 shows as 02:05 PM.
        AddColumn(columns, 2, "LastEventDate", "Last Tracking Date", "175px", "MM/dd/yyyy hh:mm tt");
        AddColumn(columns, 3, "LastEventDescription", "Last Tracking Event", "200px", null);
        AddColumn(columns, 4, "LastEventLocation", "Last Tracking Location", "200px", null);
      }));
      builder.AddComponentReferenceCapture(9, reference => Grid = (DxGrid)reference);
      builder.CloseComponent();
    }

    /// <summary>
    /// Every column this builds has sorting off and a fixed width string such as 130px. A null
    /// displayFormat skips attribute 2 and leaves the grid's default formatting, and the other
    /// sequence numbers stay unchanged.
    /// </summary>
    private static void AddColumn(RenderTreeBuilder builder, int sequence, string fieldName, string caption, string width, string displayFormat)
    {
      builder.OpenRegion(sequence);
      builder.OpenComponent<DxGridDataColumn>(0);
      builder.AddAttribute(1, "AllowSort", (object)false);
      if (displayFormat != null)
        builder.AddAttribute(2, "DisplayFormat", (object)displayFormat);
      builder.AddAttribute(3, "FieldName", (object)fieldName);
      builder.AddAttribute(4, "Caption", (object)caption);
      builder.AddAttribute(5, "Width", (object)width);
      builder.CloseComponent();
      builder.CloseRegion();
    }
  }
}

/*
 * Fetches per-carrier package delivery summary rows for the site, sub-client, date range and scan
 * option held in the Summary parameter, and shows them in a DevExpress grid built in code.
 * OnInitializedAsync loads the rows into Data, and BuildRenderTree renders the grid only once Data
 * has rows. Columns come from the static Columns table. Each row can expand into a
 * PackageDeliverySummaryByServiceType component that receives that row as its own Summary.
 */
namespace ParcelPrep.Web.Client.Pages.Reports;

using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ParcelPrep.Web.Domain.Models.Package;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using ParcelPrep.Web.Client.Managers;
using Microsoft.AspNetCore.Components.Web;
using DevExpress.Blazor;

public class PackageDeliverySummaryByCarrier : ComponentBase
{
    /// <summary>
    /// Settings for one grid column; a null DisplayFormat or AllowSort means that attribute is not
    /// set, so the grid's own default applies.
    /// </summary>
    private sealed record GridColumn(string FieldName, string Caption, string? DisplayFormat, bool? AllowSort, int MinWidth);

    /// <summary>
    /// Rendered in this order, left to right. "n2" shows two decimal places, and only Carrier
    /// leaves sorting at the grid default. The Day7 fields are captioned as seven or more days.
    /// </summary>
    private static readonly GridColumn[] Columns =
    {
        new("Carrier", "Carrier", null, null, 100),
        new("PackageCount", "Package Count", null, false, 100),
        new("Day1Pkgs", "Day 1 Pkgs", null, false, 80),
        new("Day1Pct", "Day 1 Pct", "n2", false, 70),
        new("Day2Pkgs", "Day 2 Pkgs", null, false, 80),
        new("Day2Pct", "Day 2 Pct", "n2", false, 70),
        new("Day3Pkgs", "Day 3 Pkgs", null, false, 80),
        new("Day3Pct", "Day 3 Pct", "n2", false, 70),
        new("Day4Pkgs", "Day 4 Pkgs", null, false, 80),
        new("Day4Pct", "Day 4 Pct", "n2", false, 70),
        new("Day5Pkgs", "Day 5 Pkgs", null, false, 80),
        new("Day5Pct", "Day 5 Pct", "n2", false, 70),
        new("Day6Pkgs", "Day 6 Pkgs", null, false, 80),
        new("Day6Pct", "Day 6 Pct", "n2", false, 70),
        new("Day7Pkgs", ">= 7 Days Pkgs", null, false, 100),
        new("Day7Pct", ">= 7 Days Pct", "n2", false, 90),
        new("DeliveredPkgs", "Delivered Pkgs", null, false, 100),
        new("DeliveredPct", "Delivered Pct", "n2", false, 90),
        new("AvgDays", "Avg Days", "n2", false, 70),
        new("NoSTCPkgs", "No STC Pkgs", null, false, 90),
        new("NoSTCPct", "No STC Pct", "n2", false, 80),
    };

    [Inject]
    protected PackageManager packageManager { get; set; } 

    [Inject]
    private SessionStorageAccessor _sessionStorageAccessor { get; set; }

    [Inject]
    private IAuthorizationService _authorizationService { get; set; }

    [Inject]
    private IAuthenticationManager _authenticationManager { get; set; }

    /// <summary>
    /// Gets or sets the flag indicating whether the User can navigate using the Keyboard.
    /// </summary>
    [Parameter]
    public bool KeyboardNavigationEnabled { get; set; }

    [Parameter]
    public PackageDeliverySummaryVM Summary { get; set; } = null!;

    /// <summary>
    /// Null until the load in OnInitializedAsync finishes, and null or empty if the response
    /// carries no rows.
    /// </summary>
    private List<PackageDeliverySummaryVM>? Data { get; set; } = null!;

    private IGrid Grid { get; set; } = new DxGrid();


    protected override async Task OnInitializedAsync()
    {
        // The parent must set Summary before this runs. Its site, sub-client, dates and
        // acceptance-scan flag choose the rows.
        var response = await packageManager.GetPackageDeliverySummaryByCarrier(Summary.Site, Summary.SubClient, Summary.StartDate, Summary.EndDate, Summary.UseAcceptanceScan);
        Data = response.Data;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Renders nothing while the load is pending or when no rows came back. Blazor renders
        // again after the awaited initialization completes, so the grid appears once Data is
        // filled.
        if (Data == null || !Data.Any())
            return;

        builder.OpenComponent<DxGrid>(0);
        builder.AddAttribute(1, "Data", Data);
        builder.AddAttribute(2, "TextWrapEnabled", false);
        builder.AddAttribute(3, "Columns", (RenderFragment)RenderColumns);
        builder.AddAttribute(4, "DetailRowTemplate", (RenderFragment<GridDetailRowTemplateContext>)RenderDetailRow);
        // Replaces the placeholder Grid instance with the grid that was actually rendered.
        builder.AddComponentReferenceCapture(5, value => Grid = (DxGrid)value);
        builder.CloseComponent();
    }

    private static void RenderColumns(RenderTreeBuilder builder)
    {
        foreach (var column in Columns)
        {
            builder.OpenComponent<DxGridDataColumn>(0);
            builder.AddAttribute(1, "FieldName", column.FieldName);
            builder.AddAttribute(2, "Caption", column.Caption);
            // Unset optional settings are skipped so the grid keeps its defaults.
            if (column.DisplayFormat != null)
                builder.AddAttribute(3, "DisplayFormat", column.DisplayFormat);
            if (column.AllowSort.HasValue)
                builder.AddAttribute(4, "AllowSort", column.AllowSort);
            builder.AddAttribute(5, "MinWidth", column.MinWidth);
            builder.CloseComponent();
        }
    }

    private static RenderFragment RenderDetailRow(GridDetailRowTemplateContext context) => builder =>
    {
        builder.OpenComponent<PackageDeliverySummaryByServiceType>(0);
        // The cast holds because every row in Data is a PackageDeliverySummaryVM, so the expanded
        // row gets that carrier's summary to break down by service type.
        builder.AddAttribute(1, "Summary", (PackageDeliverySummaryVM)context.DataItem);
        builder.CloseComponent();
    };

}

/*
 * Loads a per-service-type delivery summary for the site, sub-client, carrier, date range and scan
 * option held in Summary, then renders it as a DevExpress grid with one row per service type. The
 * grid columns are built in code through AddColumn. Each row's detail template renders
 * PackageDeliverySummaryByServiceTypeDetails with that row's item as its Summary, so expanding a
 * row starts a second, narrower query. Summary must be set before initialization, because
 * OnInitializedAsync reads it directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
  public class PackageDeliverySummaryByServiceType : ComponentBase
  {
    [Inject] protected PackageManager packageManager { get; set; }

    [Parameter] public bool KeyboardNavigationEnabled { get; set; }

    [Parameter] public PackageDeliverySummaryVM Summary { get; set; }

    private List<PackageDeliverySummaryVM> Data { get; set; }

    [Inject] private SessionStorageAccessor _sessionStorageAccessor { get; set; }

    [Inject] private IAuthorizationService _authorizationService { get; set; }

    [Inject] private IAuthenticationManager _authenticationManager { get; set; }

    /// <summary>
    /// Holds a placeholder DxGrid until the reference capture in BuildRenderTree replaces it with
    /// the rendered instance.
    /// </summary>
    private IGrid Grid { get; set; } = new DxGrid();

    protected override async Task OnInitializedAsync()
    {
      // The manager's result wrapper is unwrapped to its Data list. Carrier is read through the
      // ServiceTypeDisplayVM view of Summary, and a null Summary throws here.
      Data = (await packageManager.GetPackageDeliverySummaryByServiceType(Summary.Site, Summary.SubClient, ((ServiceTypeDisplayVM)Summary).Carrier, Summary.StartDate, Summary.EndDate, Summary.UseAcceptanceScan)).Data;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
      // Blazor renders once before the awaited load finishes, so this guard renders nothing while
      // Data is null. It also renders nothing when the query returned no rows, rather than an
      // empty grid.
      if (Data == null || !Data.Any())
        return;

      builder.OpenComponent<DxGrid>(0);
      builder.AddAttribute(1, "Data", (object)Data);
      builder.AddAttribute(2, "TextWrapEnabled", (object)false);
      builder.AddAttribute(3, "Columns", (RenderFragment)(columns =>
      {
        // Service type is the only column that passes null for allowSort, so it keeps the grid's
        // default sorting, while every other column turns sorting off. The Pct and AvgDays columns
        // use the n2 format, so 0.5 shows as 0.50.
        AddColumn(columns, 0, "ServiceTypeDisplay", "Service Type", 180, null, null);
        AddColumn(columns, 1, "PackageCount", "Package Count", 100, null, false);
        AddColumn(columns, 2, "Day1Pkgs", "Day 1 Pkgs", 80, null, false);
        AddColumn(columns, 3, "Day1Pct", "Day 1 Pct", 70, "n2", false);
        AddColumn(columns, 4, "Day2Pkgs", "Day 2 Pkgs", 80, null, false);
        AddColumn(columns, 5, "Day2Pct", "Day 2 Pct", 70, "n2", false);
        AddColumn(columns, 6, "Day3Pkgs", "Day 3 Pkgs", 80, null, false);
        AddColumn(columns, 7, "Day3Pct", "Day 3 Pct", 70, "n2", false);
        AddColumn(columns, 8, "Day4Pkgs", "Day 4 Pkgs", 80, null, false);
        AddColumn(columns, 9, "Day4Pct", "Day 4 Pct", 70, "n2", false);
        AddColumn(columns, 10, "Day5Pkgs", "Day 5 Pkgs", 80, null, false);
        AddColumn(columns, 11, "Day5Pct", "Day 5 Pct", 70, "n2", false);
        AddColumn(columns, 12, "Day6Pkgs", "Day 6 Pkgs", 80, null, false);
        AddColumn(columns, 13, "Day6Pct", "Day 6 Pct", 70, "n2", false);
        // The seventh bucket is captioned as seven or more days, not as day 7 alone.
        AddColumn(columns, 14, "Day7Pkgs", ">= 7 Days Pkgs", 100, null, false);
        AddColumn(columns, 15, "Day7Pct", ">= 7 Days Pct", 90, "n2", false);
        AddColumn(columns, 16, "DeliveredPkgs", "Delivered Pkgs", 100, null, false);
        AddColumn(columns, 17, "DeliveredPct", "Delivered Pct", 90, "n2", false);
        AddColumn(columns, 18, "AvgDays", "Avg Days", 70, "n2", false);
        AddColumn(columns, 19, "NoSTCPkgs", "No STC Pkgs", 90, null, false);
        AddColumn(columns, 20, "NoSTCPct", "No STC Pct", 80, "n2", false);
      }));
      builder.AddAttribute(4, "DetailRowTemplate", (RenderFragment<GridDetailRowTemplateContext>)(context => detail =>
      {
        detail.OpenComponent<PackageDeliverySummaryByServiceTypeDetails>(0);
        // The clicked row's DataItem becomes the nested component's Summary, which carries that
        // row's service type into the details query.
        detail.AddAttribute(1, "Summary", (object)(PackageDeliverySummaryVM)context.DataItem);
        detail.CloseComponent();
      }));
      builder.AddComponentReferenceCapture(5, reference => Grid = (DxGrid)reference);
      builder.CloseComponent();
    }

    private static void AddColumn(RenderTreeBuilder builder, int sequence, string fieldName, string caption, int minWidth, string displayFormat, bool? allowSort)
    {
      // The region gives each column its own sequence scope, so the fixed inner numbers 0 to 5 can
      // repeat across calls without clashing. Skipping an optional attribute leaves the other
      // numbers stable for diffing.
      builder.OpenRegion(sequence);
      builder.OpenComponent<DxGridDataColumn>(0);
      builder.AddAttribute(1, "FieldName", (object)fieldName);
      builder.AddAttribute(2, "Caption", (object)caption);
      if (displayFormat != null)
        builder.AddAttribute(3, "DisplayFormat", (object)displayFormat);
      if (allowSort.HasValue)
        builder.AddAttribute(4, "AllowSort", (object)allowSort.Value);
      builder.AddAttribute(5, "MinWidth", (object)minWidth);
      builder.CloseComponent();
      builder.CloseRegion();
    }
  }
}

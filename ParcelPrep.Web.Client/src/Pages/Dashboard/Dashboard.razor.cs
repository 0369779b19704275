/*
 * Shows package statistics for one site and subclient over a chosen date range, fetching chart
 * rows through PackageManager and handing them to the tile components it renders. The subclient
 * picker and the range selector are captured as child references. Picking a subclient or
 * submitting asks the selector to choose the month preset, and the selector reports ranges back
 * through DateRangeChanged. For presets other than Today and custom ranges, rows are cached per
 * site-subclient key together with the span they cover. A later range then fetches only the parts
 * outside that span plus its last day, and the rows are filtered down to the requested range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared.Models;
namespace ParcelPrep.Web.Client.Pages.Dashboard
{
    [Authorize]
    [Route("/dashboard")]
    public class Dashboard : ComponentBase
    {
        [Inject]
        private PackageManager _packageManager { get; set; }
        [Inject]
        private SessionStorageAccessor _sessionStorageAccessor { get; set; }
        /// <summary>
        /// Starts as a fresh instance so that Key, ShouldGenerateData and the first render have an
        /// object to read before the reference capture in BuildRenderTree swaps in the rendered
        /// picker.
        /// </summary>
        private SubClientComponent _subClientComponent = new SubClientComponent();
        /// <summary>
        /// Null until the first render captures the rendered selector.
        /// </summary>
        private SelectRangeComponent _selectRangeComponent;
        private DateRange _dateRange;
        /// <summary>
        /// Cache key into _chartData; for example, site "A" and subclient "B" give "A-B".
        /// </summary>
        protected string Key => _subClientComponent.Search.SiteName + "-" + _subClientComponent.Search.SubclientName;
        
        private List<PackageChartDataVM> _packagesChartData;
        /// <summary>
        /// Per-key cache holding the span already fetched and every row fetched for it, which can
        /// reach beyond the range currently shown.
        /// </summary>
        private Dictionary<string, (DateRange, List<PackageChartDataVM>)> _chartData;

        public Dashboard()
        {
            _dateRange = new DateRange();
           _packagesChartData = new List<PackageChartDataVM>();
           _chartData = new Dictionary<string, (DateRange, List<PackageChartDataVM>)>();
        }
        
        protected override async Task OnInitializedAsync()
        {
            await RefreshDashboard();
        }

        /// <summary>
        /// Both handlers are async void to match the Action&lt;T&gt; parameters of the picker, so
        /// the picker does not await the refresh.
        /// </summary>
        private async void OnSubClientChanged(string subclient)
        {
            await RefreshDashboard();
        }

        private async void OnValidSubmit(ActiveGroupSearch search)
        {
            await RefreshDashboard();
        }
        
        /// <summary>
        /// Receives each range from the selector; without a site and subclient the tiles get an
        /// empty list instead of a fetch.
        /// </summary>
        private async Task DateRangeChanged(DateRange dateRange)
        {
            _dateRange = dateRange;
            if (ShouldGenerateData())
            {
                await GenerateData();
            }
            else
            {
                _packagesChartData = new List<PackageChartDataVM>();
            }
        }

        protected async Task GenerateData()
        {
            var selectedDateRange = _selectRangeComponent.GetSelectedDateRange();
            // Today and custom ranges are fetched as they are and bypass the cache, leaving
            // _chartData untouched.
            if (selectedDateRange is SelectedDateRange.Today or SelectedDateRange.CustomRange)
            {
                _packagesChartData = await _packageManager.GetPackageChartData(_subClientComponent.Search.SiteName, _subClientComponent.Search.SubclientName, _dateRange.StartDate, _dateRange.EndDate);
                return;
            }
            // A cache hit widens the cached span; a miss fetches the whole range and caches it.
            if (_chartData.TryGetValue(Key, out var chartPackages))
            {
                await GenerateAdditionalData(chartPackages.Item1, chartPackages.Item2);
            }
            else
            {
                _chartData[Key] = (_dateRange, await _packageManager.GetPackageChartData(_subClientComponent.Search.SiteName, _subClientComponent.Search.SubclientName, _dateRange.StartDate, _dateRange.EndDate));
            }
            // The cache may hold more than the range asked for, so rows are cut to its bounds;
            // ToList hands the child components a new list each time.
            _packagesChartData = _chartData[Key].Item2.Where(cd => cd.CreateDate >= _dateRange.StartDate && cd.CreateDate <= _dateRange.EndDate).ToList();
        }

        /// <summary>
        /// dateRange and packagesChartData are the cached span and rows for Key, and _dateRange is
        /// the requested range. For example, with 1–31 Jan cached and 1 Dec–31 Jan requested (same
        /// end), it pulls 1 Dec up to one tick before 1 Jan. It then drops cached rows from 31 Jan
        /// on, pulls 31 Jan again and stores 1 Dec–31 Jan.
        /// </summary>
        protected async Task GenerateAdditionalData(DateRange dateRange, List<PackageChartDataVM> packagesChartData)
        {
            var datesToPull = new List<DateRange>();
            // The stored span becomes the union of both bounds; a request lying inside the cached
            // span pulls nothing unless the ends match.
            var startDate = _dateRange.StartDate < dateRange.StartDate ? _dateRange.StartDate : dateRange.StartDate;
            var endDate = _dateRange.EndDate > dateRange.EndDate ? _dateRange.EndDate : dateRange.EndDate;
            // The one-tick offsets here and below keep each pulled piece from overlapping the
            // cached span, so no row is fetched twice.
            if (_dateRange.StartDate < dateRange.StartDate)
            {
                datesToPull.Add(new DateRange{StartDate = _dateRange.StartDate, EndDate = dateRange.StartDate.AddTicks(-1)});
            }
            if (_dateRange.EndDate > dateRange.EndDate)
            {
                datesToPull.Add(new DateRange{StartDate = dateRange.EndDate.AddTicks(1), EndDate = _dateRange.EndDate});
            }
            // With equal ends the last day is fetched again; rows from that day are removed first
            // so the fresh pull does not duplicate them.
            if (_dateRange.EndDate == dateRange.EndDate)
            {
                packagesChartData = packagesChartData.Where(p => p.CreateDate < _dateRange.EndDate.Date).ToList();
                datesToPull.Add(new DateRange{StartDate = _dateRange.EndDate.Date, EndDate = _dateRange.EndDate});
            }
            // When no filtering happened above, this appends into the cached list itself.
            foreach (var dateRangeToPull in datesToPull)
            {
                packagesChartData.AddRange(await _packageManager.GetPackageChartData(_subClientComponent.Search.SiteName, _subClientComponent.Search.SubclientName, dateRangeToPull.StartDate, dateRangeToPull.EndDate));
            }

            _chartData[Key] =
                (new DateRange{StartDate = startDate, EndDate = endDate}, packagesChartData);
        }

        /// <summary>
        /// Fetching needs both a site name and a subclient name.
        /// </summary>
        private bool ShouldGenerateData()
        {
            return !string.IsNullOrEmpty(_subClientComponent.Search.SiteName) &&
                   !string.IsNullOrEmpty(_subClientComponent.Search.SubclientName);
        }

        private async Task RefreshDashboard()
        {
            if (ShouldGenerateData())
            {
                // Selecting the month preset is how a refresh reaches the data; this method
                // fetches nothing itself.
                await _selectRangeComponent.SelectRange(SelectedDateRange.Month);
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h3>Dashboard</h3>\r\n\r\n");
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "d-flex flex-row");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col-md-9 mb-3");
            builder.OpenComponent<SubClientComponent>(5);
            builder.AddAttribute(6, "SubclientChanged", new Action<string>(OnSubClientChanged));
            builder.AddAttribute(7, "PostSubmitionAction", new Action<ActiveGroupSearch>(OnValidSubmit));
            builder.AddAttribute(8, "ShowSubclientOption", true);
            builder.AddAttribute(9, "ShowSearch", false);
            // Replaces the placeholder picker created in the field initializer with the rendered
            // one.
            builder.AddComponentReferenceCapture(10, component => _subClientComponent = (SubClientComponent)component);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(11, "\r\n");

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "d-flex flex-row gap-2 mb-3");
            builder.OpenComponent<SelectRangeComponent>(14);
            // EventCallback re-renders this component after DateRangeChanged completes, so the
            // tiles pick up the new rows.
            builder.AddAttribute(15, "DateRangeChanged", EventCallback.Factory.Create<DateRange>(this, DateRangeChanged));
            builder.AddComponentReferenceCapture(16, component => _selectRangeComponent = (SelectRangeComponent)component);
            builder.CloseComponent();
            builder.AddMarkupContent(17, "\r\n    ");
            builder.OpenComponent<PackagesProcessedComponent>(18);
            // The same row list feeds all four data tiles below.
            builder.AddAttribute(19, "Data", _packagesChartData);
            builder.CloseComponent();
            builder.AddMarkupContent(20, "\r\n    ");
            builder.OpenComponent<PackagesDeliveredComponent>(21);
            builder.AddAttribute(22, "Data", _packagesChartData);
            builder.CloseComponent();
            builder.AddMarkupContent(23, " \r\n    ");
            builder.OpenComponent<AccountBalanceComponent>(24);
            builder.AddAttribute(25, "SubClientName", _subClientComponent.Search.SubclientName);
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(26, "\r\n ");

            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "d-flex flex-row flex-wrap gap-2 mb-3");
            builder.OpenComponent<TotalPackagesByTypeComponent>(29);
            builder.AddAttribute(30, "Data", _packagesChartData);
            builder.CloseComponent();
            builder.AddMarkupContent(31, "\r\n    ");
            builder.OpenComponent<TotalPackagesByDayComponent>(32);
            builder.AddAttribute(33, "DateRange", _dateRange);
            builder.AddAttribute(34, "Data", _packagesChartData);
            builder.CloseComponent();
            builder.CloseElement();
        }

        [Inject]
        private IAuthorizationService _authorizationService { get; set; }
        [Inject]
        private IAuthenticationManager _authenticationManager { get; set; }
    }
}

/*
 * Loads the container summary for one site through a data loader that calls a server endpoint, and
 * keeps the returned records for the page to render. Each time parameters are set while Active is
 * true and SiteName has a value, the start time is reset to the current UTC time and the list is
 * reloaded.
 */
using BlazorTable;
using BlazorTable.Components.ServerSide;
using BlazorTable.Interfaces;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Domain.Models;
using System.Globalization;
using System.Net.Http;
using DaldeZoCore.Common.Utilities;
using Microsoft.AspNetCore.Components.Routing;

namespace ParcelPrep.Web.Client.Pages.Container;

[Authorize(Roles = "System Administrator,Financial User,Regular")]
public partial class ContainerSummaryComponent : ComponentBase
{
    [Inject]
    private HttpClient _httpClient { get; set; } = null!;

    [Parameter]
    public string? SiteName { get; set; }

    [Parameter]
    public bool Active { get; set; }

    [Parameter]
    public string? Title { get; set; }

    private List<ContainerSummaryVM> _containerSummary;
    private IDataLoader<ContainerSummaryVM>? _containersLoader;
    /// <summary>
    /// Reset on every qualifying parameter set, so each reload uses the time of that call.
    /// </summary>
    private DateTime _startDateUtc;

    public ContainerSummaryComponent()
    {
        _containerSummary = new List<ContainerSummaryVM>();
    }

    protected override async Task OnParametersSetAsync()
    {
        // If inactive or the site name is empty, the records from the last load stay in place.
        if(Active && StringUtility.HasValue(SiteName))
        {
            _startDateUtc = DateTime.UtcNow;
            await RefreshGrid();
        }
    }

    private async Task RefreshGrid()
    {
        // startDateUtc is sent in the invariant sortable format, with no offset, and both values
        // are URL-escaped.
        string parameters = $"siteName={Uri.EscapeDataString(SiteName ?? string.Empty)}&startDateUtc={Uri.EscapeDataString(_startDateUtc.ToString("s", CultureInfo.InvariantCulture))}";
        // A new loader is built on each refresh, so it always carries the current query string.
        _containersLoader = new BaseDataLoader<ContainerSummaryVM>(nameof(Container), "GetContainersForSummary", parameters, _httpClient);

        // The loaded records replace the whole list rather than being added to it.
        _containerSummary = (await _containersLoader.LoadDataAsync(null)).Records.ToList();

        StateHasChanged();
    }
}

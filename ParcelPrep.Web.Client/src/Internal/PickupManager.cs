/*
 * Sends pickup requests to the server. Listing returns a DevExpress grid data source that does its
 * own loading from an absolute URL. Viewing, scheduling and cancelling deserialize the JSON
 * response as it arrives, without checking the HTTP status.
 */
using DevExpress.Blazor;
using Microsoft.AspNetCore.Components;
using ParcelPrep.Web.Domain.Models.Pickups;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using DaldeZoCore.Common.Models;
using ParcelPrep.Web.Domain.Models;

namespace ParcelPrep.Web.Client.Internal;

public class PickupManager
{
    private readonly HttpClient httpClient;
    protected readonly NavigationManager navigationManager;

    public PickupManager(HttpClient httpClient, NavigationManager navigationManager)
    {
        this.httpClient = httpClient;
        this.navigationManager = navigationManager;
    }

    /// <summary>
    /// Returns object so callers can bind it straight to a DevExpress grid. subClientName is
    /// URL encoded, so characters like &amp; or spaces stay part of the value.
    /// </summary>
    public object GetPickups(string subClientName)
    {
        // A null name is sent as an empty value, and escaping turns "A&B Co" into "A%26B%20Co", so
        // the ampersand is not read as a new query parameter.
        string query = $"subClientName={Uri.EscapeDataString(subClientName ?? string.Empty)}";
        // Resolves the relative path against the app's base address, so the data source is handed
        // an absolute URI.
        var uri = navigationManager.ToAbsoluteUri($"Pickup/GetPickups?{query}");

        return new GridDevExtremeDataSource<PickupGridItemVM>(httpClient, uri);
    }

    public async Task<IResult<PickupViewVM>> ViewPickup(int Id)
    {
        // Id is an int, so it needs no escaping in the query string.
        var response = await httpClient.GetAsync($"Pickup/ViewPickup?Id={Id}");
        return await response.Content.ReadFromJsonAsync<Result<PickupViewVM>>();
    }

    public async Task<SchedulePickupResponse> SchedulePickup(SchedulePickupRequest request)
    {
        // The request is posted as JSON, and the response is read as SchedulePickupResponse even
        // when the status code shows an error.
        var response = await httpClient.PostAsJsonAsync("Pickup/SchedulePickup", request);
        return await response.Content.ReadFromJsonAsync<SchedulePickupResponse>();
    }

    public async Task<CancelPickupResponse> CancelPickup(CancelPickupRequest request)
    {
        var response = await httpClient.PostAsJsonAsync("Pickup/CancelPickup", request);
        return await response.Content.ReadFromJsonAsync<CancelPickupResponse>();
    }
}

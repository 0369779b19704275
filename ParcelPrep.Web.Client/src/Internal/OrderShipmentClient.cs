/*
 * Lists an order's shipments, ships one shipment, and downloads a zip of shipment labels to the
 * browser through JavaScript interop. A failed ship call is logged and turned into a failed
 * Result. The download checks the HTTP status before streaming the body to the page.
 */
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using ParcelPrep.Web.Domain.Models.OrderShipmentPackages;
using ParcelPrep.Web.Domain.Models.OrderShipments;
using System.Net.Http.Json;

namespace ParcelPrep.Web.Client.Internal;

public class OrderShipmentClient
{
    private readonly HttpClient httpClient;
    private readonly ILogger<OrderShipmentClient> logger;
    private readonly Microsoft.JSInterop.IJSRuntime JS;

    public OrderShipmentClient(HttpClient httpClient, ILogger<OrderShipmentClient> logger, Microsoft.JSInterop.IJSRuntime jsRuntime)
    {
        this.httpClient = httpClient;
        this.logger = logger;
        this.JS = jsRuntime;
    }

    public async Task<Result<List<OrderShipmentVM>>> GetAllByOrderIdAsync(int orderId)
    {
        var response = await httpClient.GetAsync($"ordershipments/GetAllByOrderIdAsync?orderId={orderId}");
        var result = await response.Content.ReadFromJsonAsync<Result<List<OrderShipmentVM>>>();
        return result ?? new Result<List<OrderShipmentVM>>();
    }

    public async Task<Result<bool>> ShipOrderShipment(int orderShipmentId)
    {

        try
        {
            // The shipment id is posted as a bare JSON number body.
            var response = await httpClient.PostAsJsonAsync("ordershipments/ShipOrderShipment", orderShipmentId);
            return await response.Content.ReadFromJsonAsync<Result<bool>>() ?? Result<bool>.Fail("Unable to ship order shipment");
        }
        catch (Exception e)
        {
            // Any exception from sending or deserializing is logged with its message and inner
            // exception, then reported with the same message used for a null body.
            logger.LogError($"{nameof(ShipOrderShipment)} failed: Message {e.Message}, Inner Exception {e.InnerException}");
            return Result<bool>.Fail("Unable to ship order shipment");
        }
    }

    public async Task<IResult> DownloadOrderShipmentLabelsZip(string outputFileName)
    {

        var result = 
            await httpClient.PostAsJsonAsync($"ordershipments/GetOrderShipmentLabelsAsync", outputFileName);

        if (!result.IsSuccessStatusCode)
        {
            return Result.Fail();
        }

        // With leaveOpen false, disposing the reference also disposes the response stream. The
        // using declaration does that when the method returns, after the JS call has completed.
        using var streamRef = new DotNetStreamReference(result.Content.ReadAsStream(), false);
        // The page must provide a global downloadFileFromStream function that takes the file name
        // and the stream reference. A null name is sent as an empty string.
        await JS.InvokeVoidAsync("downloadFileFromStream", outputFileName ?? string.Empty, streamRef);
        return Result.Success();
    }

}

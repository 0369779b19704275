/*
 * Creates, updates, deletes and lists the packages of an order shipment, and create, update and
 * delete each POST the package model. Every method turns a null reply into a failed Result with
 * its own message, so callers can check Succeeded without a null test.
 */
using ParcelPrep.Web.Domain.Models.OrderShipmentPackages;
using System.Net.Http.Json;

namespace ParcelPrep.Web.Client.Internal;

public class OrderShipmentPackageClient
{
    private readonly HttpClient httpClient;
    public OrderShipmentPackageClient(HttpClient httpClient)
    {
        this.httpClient = httpClient;
    }
    public async Task<IResult<int>> CreateOrderShipmentPackage(OrderShipmentPackageVM package)
    {
        var response = await httpClient.PostAsJsonAsync($"OrderShipmentPackage/CreateOrderShipmentPackage", package);
        var result = await response.Content.ReadFromJsonAsync<Result<int>>();

        // For example, a JSON null body gives a failed Result carrying "Could not create order
        // shipment package" instead of null.
        return result ?? Result<int>.Fail("Could not create order shipment package");
    }
    public async Task<IResult> UpdateOrderShipmentPackage(OrderShipmentPackageVM package)
    {
        var response = await httpClient.PostAsJsonAsync($"OrderShipmentPackage/UpdateOrderShipmentPackage", package);
        var result = await response.Content.ReadFromJsonAsync<Result>();

        return result ?? Result.Fail("Could not update order shipment package");
    }

    public async Task<IResult> DeleteOrderShipmentPackage(OrderShipmentPackageVM package)
    {
        var response = await httpClient.PostAsJsonAsync($"OrderShipmentPackage/DeleteOrderShipmentPackage", package);
        var result = await response.Content.ReadFromJsonAsync<Result>();

        return result ?? Result.Fail("Could not delete order shipment package");
    }

    public async Task<IResult<IList<OrderShipmentPackageVM>>> GetOrderShipmentPackages(int orderShipmentId)
    {
        try
        {
            var response = await httpClient.GetAsync($"OrderShipmentPackage/GetOrderShipmentPackages?orderShipmentId={orderShipmentId}");
            var result = await response.Content.ReadFromJsonAsync<Result<List<OrderShipmentPackageVM>>>();

            // Only a successful server result is passed through. A failed reply is replaced, so
            // the caller sees this message and not the server's own messages.
            return result is not null && result.Succeeded ? result : Result<List<OrderShipmentPackageVM>>.Fail("Could not retrieve order shipment packages");
        }
        catch (Exception)
        {
            // Network errors and JSON errors end here with the same message as a failed reply, so
            // a thrown call and a rejected one look alike to the caller.
            return Result<List<OrderShipmentPackageVM>>.Fail("Could not retrieve order shipment packages");
        }
    }
}

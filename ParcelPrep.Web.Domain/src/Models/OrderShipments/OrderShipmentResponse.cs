/*
 * Reports the outcome of a shipment operation. Both shipment members start out empty rather than
 * null.
 */
namespace ParcelPrep.Web.Domain.Models.OrderShipments;

public class OrderShipmentResponse
{
    public string Message { get; set; }
    public bool IsSuccessful { get; set; }
    public OrderShipmentVM OrderShipment { get; set; } = new();
    public List<OrderShipmentVM> OrderShipments { get; set; } = new();
}

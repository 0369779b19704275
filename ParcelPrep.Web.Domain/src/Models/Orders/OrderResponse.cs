/*
 * Reports an order operation's outcome, with counts of the orders created and updated.
 */
namespace ParcelPrep.Web.Domain.Models.Orders;

public class OrderResponse
{
    public string Message { get; set; }
    public bool IsSuccessful { get; set; }
    public int Created { get; set; }
    public int Updated { get; set; }
    public OrderVM Order { get; set; } = new();
    public List<OrderVM> Orders { get; set; } = new();
}

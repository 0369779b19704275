/*
 * Carries a package status string.
 */
namespace ParcelPrep.Web.Domain.Models.OrderShipmentPackages;

public class OrderShipmentPackageEvent
{
    public string Status { get; set; }
}

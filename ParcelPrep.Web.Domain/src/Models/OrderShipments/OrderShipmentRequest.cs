/*
 * Holds a shipment request scoped by client, site and sub-client names. It carries either one
 * shipment or a list. Neither has an initializer, so either may be null.
 */
using ParcelPrep.Web.Domain.Models.OrderIntegrations;
using DaldeZoCore.ParcelPrepExtensions.Models;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

namespace ParcelPrep.Web.Domain.Models.OrderShipments;

public class OrderShipmentRequest
{
    public int? Id { get; set; }
    public int? OrderId { get; set; }
    public int? IntegrationRecordId { get; set; }
    public string? ClientName { get; set; }
    public string? SiteName { get; set; }
    public string? SubClientName { get; set; }
    public OrderShipmentVM OrderShipment { get; set; }
    public List<OrderShipmentVM> OrderShipments { get; set; }
}

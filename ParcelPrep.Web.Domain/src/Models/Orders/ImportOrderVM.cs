/*
 * Holds one order being imported, with sender address, references, cost and weight, and the list
 * of its shipments. It has no validation attributes, so length and required checks are not applied
 * to it through DataAnnotations. WeightInOunces and Cost are non-nullable and default to 0.
 * IntegrationType and MisIntegrationAssociationId are nullable, so imported orders may have no
 * integration set.
 */
using ParcelPrep.Web.Domain.Models.OrderShipments;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

namespace ParcelPrep.Web.Domain.Models.Orders;

public class ImportOrderVM
{
    public int Id { get; set; }
    public int? IntegrationRecordId { get; set; }
    public string? ClientName { get; set; }
    public string? SiteName { get; set; }
    public string? SubClientName { get; set; }
    public string OrderNumber { get; set; }
    public string Title { get; set; }
    public string OrderStatus { get; set; }
    public string Carrier { get; set; }
    public string ServiceType { get; set; }
    public string ServiceLevel { get; set; }
    public string FromName { get; set; }
    public string FromFirm { get; set; }
    public string FromAddressLine1 { get; set; }
    public string FromAddressLine2 { get; set; }
    public string FromCity { get; set; }
    public string FromState { get; set; }
    public string FromZip5 { get; set; }
    public string FromZip4 { get; set; }
    public string FromPhone { get; set; }
    public string CustomerReferenceNumber1 { get; set; }
    public string CustomerReferenceNumber2 { get; set; }
    public string CustomerReferenceNumber3 { get; set; }
    public string CustomerReferenceNumber4 { get; set; }
    public string OrderType { get; set; }
    /// <summary>
    /// Defaults to 0 when the source supplies no weight.
    /// </summary>
    public decimal WeightInOunces { get; set; }
    public decimal Cost { get; set; }
    public IntegrationType? IntegrationType { get; set; }
    public string AccountName { get; set; }
    public int SubClientId { get; set; }
    public int? MisIntegrationAssociationId { get; set; }

    /// <summary>
    /// Starts as an empty list, so iterating over an order with no shipments does not throw.
    /// </summary>
    public List<ImportOrderShipmentVM> OrderShipments { get; set; } = new List<ImportOrderShipmentVM>();
}

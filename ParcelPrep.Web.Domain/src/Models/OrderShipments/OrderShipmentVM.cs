/*
 * Holds a single order shipment for view and API use. StringLength caps every text field, and the
 * client, site and sub-client names are also required. StringLength passes null, so the other text
 * fields may be absent and still validate. The status defaults to "CREATED" and OutputFileName
 * defaults to empty, so new instances carry these values until they are overwritten. Money and
 * weight fields are nullable, except Cost, which is a plain decimal that defaults to 0.
 */
using System.ComponentModel.DataAnnotations;
using ParcelPrep.Web.Domain.Models.OrderIntegrations;
using DaldeZoCore.ParcelPrepExtensions.Models;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

namespace ParcelPrep.Web.Domain.Models.OrderShipments;

public class OrderShipmentVM
{
    public int? Id { get; set; }
    public int? OrderId { get; set; }
    public int? IntegrationParentId { get; set; }
    public int? IntegrationRecordId { get; set; }
    /// <summary>
    /// Required rejects null, empty and whitespace-only strings by default. StringLength then
    /// limits a present name to 50 characters.
    /// </summary>
    [StringLength(50)]
    [Required(ErrorMessage = "Client Name is required")]
    public string ClientName { get; set; }
    [StringLength(50)]
    [Required(ErrorMessage = "Site Name is required")]
    public string SiteName { get; set; }
    [StringLength(50)]
    [Required(ErrorMessage = "SubClient Name is required")]
    public string SubClientName { get; set; }
    [StringLength(120)]
    public string OrderShipmentNumber { get; set; }
    [StringLength(120)]
    public string FromName { get; set; }
    [StringLength(120)]
    public string FromFirm { get; set; }
    [StringLength(120)]
    public string FromAddressLine1 { get; set; }
    [StringLength(120)]
    public string FromAddressLine2 { get; set; }
    [StringLength(120)]
    public string FromCity { get; set; }
    /// <summary>
    /// The 2-character limit applies to both FromState and ToState.
    /// </summary>
    [StringLength(2)]
    public string FromState { get; set; }
    /// <summary>
    /// Zip5 and Zip4 are limited separately, to 5 and 4 characters, so a full nine-digit code is
    /// split across the two fields.
    /// </summary>
    [StringLength(5)]
    public string FromZip5 { get; set; }
    [StringLength(4)]
    public string FromZip4 { get; set; }
    [StringLength(24)]
    public string FromPhone { get; set; }
    [StringLength(120)]
    public string ToName { get; set; }
    [StringLength(120)]
    public string ToFirm { get; set; }
    [StringLength(120)]
    public string ToAddressLine1 { get; set; }
    [StringLength(120)]
    public string ToAddressLine2 { get; set; }
    [StringLength(120)]
    public string ToCity { get; set; }
    [StringLength(2)]
    public string ToState { get; set; }
    [StringLength(5)]
    public string ToZip5 { get; set; }
    [StringLength(4)]
    public string ToZip4 { get; set; }
    [StringLength(24)]
    public string ToPhone { get; set; }
    [StringLength(50)]
    public string CustomerReferenceNumber1 { get; set; }
    [StringLength(50)]
    public string CustomerReferenceNumber2 { get; set; }
    [StringLength(50)]
    public string CustomerReferenceNumber3 { get; set; }
    [StringLength(50)]
    public string CustomerReferenceNumber4 { get; set; }

    /// <summary>
    /// A new shipment reports "CREATED" unless a caller sets another status.
    /// </summary>
    [StringLength(50)]
    public string OrderShipmentStatus { get; set; } = "CREATED";

    /// <summary>
    /// Cost cannot be null, so an unset cost reads as 0, while the charge and system amounts read
    /// as null.
    /// </summary>
    public decimal Cost { get; set; }
    public decimal? TotalCharge { get; set; }
    public decimal? SystemCost { get; set; }
    public decimal? SystemCharge { get; set; }
    public decimal? WeightInOunces { get; set; }
    public decimal? WeightInPounds { get; set; }
    public decimal? BillingWeight { get; set; }
    public DateTime? ShipDateUtc { get; set; }
    public DateTime? OrderShipmentCreateDateUtc { get; set; }

    [StringLength(50)]
    public string Carrier { get; set; }
    [StringLength(50)]
    public string ServiceType { get; set; }
    [StringLength(50)]
    public string ServiceLevel { get; set; }
    /// <summary>
    /// Starts as an empty string rather than null, so string operations on it do not throw before a
    /// name is assigned.
    /// </summary>
    [StringLength(50)]
    public string OutputFileName { get; set; } = string.Empty;
    [StringLength(120)]
    public string Description { get; set; }
    public int Quantity { get; set; }
    public IntegrationType? IntegrationType { get; set; }
    public string? AccountName { get; set; }

    public string? JobType { get; set; }
    public string? Location { get; set; }
}

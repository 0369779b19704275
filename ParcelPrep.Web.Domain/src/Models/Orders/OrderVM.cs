/*
 * Holds an order for view and editing. It has lengths limited by StringLength, monetary and weight
 * fields annotated for EF Core column precision, flags for the actions allowed, and the child
 * shipments. OrderNumber and Title are checked against each other by RequiredIfOtherEmpty. The
 * other address and reference fields are limited only in length. New instances start with
 * OrderStatus "CREATED", OrderType "TEC" and an empty shipment list.
 */
using ParcelPrep.Web.Shared.Attributes;
using ParcelPrep.Web.Domain.Models.OrderIntegrations;
using ParcelPrep.Web.Domain.Models.OrderShipments;
using DaldeZoCore.ParcelPrepExtensions.Models;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Web.Domain.Models.Orders;

public class OrderVM
{
    public int Id { get; set; }
    public int? IntegrationRecordId { get; set; }
    public bool IsExistingOrder { get; set; }

    /// <summary>
    /// ClientName, SiteName and SubClientName are limited in length but not required here, unlike
    /// OrderShipmentVM, where they are required.
    /// </summary>
    [StringLength(50)]
    public string ClientName { get; set; }

    [StringLength(50)]
    public string SiteName { get; set; }

    [StringLength(50)]
    public string SubClientName { get; set; }

    /// <summary>
    /// OrderNumber and Title each name the other through nameof in RequiredIfOtherEmpty.
    /// Renaming either property updates both rules together.
    /// </summary>
    [RequiredIfOtherEmpty(nameof(Title))]
    [DisplayName("Order Number")]
    [StringLength(120)]
    public string OrderNumber { get; set; }

    /// <summary>
    /// DisplayName "Description" is the label used in validation messages, so errors on Title read
    /// as "Description".
    /// </summary>
    [RequiredIfOtherEmpty(nameof(OrderNumber))]
    [DisplayName("Description")]
    [StringLength(120)]
    public string Title { get; set; }
    /// <summary>
    /// OrderStatus has no StringLength limit, unlike the shipment status.
    /// </summary>
    public string OrderStatus { get; set; } = "CREATED";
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
    [StringLength(2)]
    public string FromState { get; set; }
    [StringLength(5)]
    public string FromZip5 { get; set; }
    [StringLength(4)]
    public string FromZip4 { get; set; }
    [StringLength(24)]
    public string FromPhone { get; set; }
    [StringLength(50)]
    public string CustomerReferenceNumber1 { get; set; }
    [StringLength(50)]
    public string CustomerReferenceNumber2 { get; set; }
    [StringLength(50)]
    public string CustomerReferenceNumber3 { get; set; }
    [StringLength(50)]
    public string CustomerReferenceNumber4 { get; set; }
    public string OrderType { get; set; } = "TEC";
    /// <summary>
    /// Precision(18, 2) configures the column as 18 digits with 2 after the point when Entity
    /// Framework Core maps this type. It does not round the value in memory, so 1.005 stays 1.005
    /// until it is stored.
    /// </summary>
    [Precision(18, 2)]
    public decimal Cost { get; set; }
    [Precision(18, 2)]
    public decimal Charge { get; set; }
    [Precision(18, 2)]
    public decimal SystemCost { get; set; }
    [Precision(18, 2)]
    public decimal SystemCharge { get; set; }
    [Precision(18, 2)]
    public decimal WeightInOunces { get; set; }
    [Precision(18, 2)]
    public decimal WeightInPounds { get; set; }
    [Precision(18, 2)]
    public decimal BillingWeight { get; set; }
    public DateTime OrderCreateDateUtc { get; set; }
    public DateTime ExternalCreateDate { get; set; }
    /// <summary>
    /// TotalWeight is not annotated with Precision, unlike the other weight fields.
    /// </summary>
    public decimal TotalWeight { get; set; }
    public ImportOrderDetailsVM ImportOrderDetails { get; set; }
    [StringLength(50)]
    public string Carrier { get; set; }
    [StringLength(50)]
    public string ServiceType { get; set; }
    [StringLength(50)]
    public string ServiceLevel { get; set; }
    public bool IsActive { get; set; }
    /// <summary>
    /// CanShip and CanDelete are plain flags set by whoever builds the model. Nothing in this class
    /// computes them.
    /// </summary>
    public bool CanShip { get; set; }
    public bool CanDelete { get; set; }
    public IntegrationType? IntegrationType { get; set; }
    public string? AccountName { get; set; }
    public bool SyncBackErrorOccurred { get; set; }
    public int SubClientId { get; set; }
    public int? MisIntegrationAssociationId { get; set; }

    /// <summary>
    /// Starts as an empty list, so an order with no shipments never yields a null list.
    /// </summary>
    public List<OrderShipmentVM> OrderShipments { get; set; } = new List<OrderShipmentVM>();
}

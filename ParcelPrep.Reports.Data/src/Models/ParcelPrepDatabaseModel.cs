/*
 * Entity Framework Core model classes for a reporting database covering packages, their events and
 * customs details, pickups, records synced from an external source named Psv, carrier rates, and
 * rate-estimate groups. Each relationship is written as a scalar Fk…Id property next to an
 * Fk-prefixed navigation, and EF Core pairs the two by name. Data annotations shape the columns:
 * StringLength sets the maximum text width, and Precision(18, 2) sets decimal scale. The classes
 * hold no logic; they are plain property bags whose rows are read and written through a context.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;

namespace ParcelPrep.Reports.Data.Models;

/// <summary>
/// One shipping label's worth of data: identity, rating results, dimensions, sender and recipient
/// addresses, label images, and links to the rows it was rated, binned and containerized against.
/// </summary>
public class Package : Entity
{
    /// <summary>
    /// Same 36-character width as PackageEvent.PackageIdCosmos, so events can be matched to a
    /// package by this text as well as by key.
    /// </summary>
    [StringLength(36)]
    public string? PackageIdCosmos { get; set; }

    [StringLength(50)]
    public string? ClientName { get; set; }

    [StringLength(50)]
    public string? SiteName { get; set; }

    [StringLength(50)]
    public string? SubClientName { get; set; }

    [StringLength(50)]
    public string? TrackingNumber { get; set; }

    [StringLength(50)]
    public string? HumanReadableTrackingNumber { get; set; }

    [StringLength(50)]
    public string? Carrier { get; set; }

    [StringLength(50)]
    public string? ServiceType { get; set; }

    [StringLength(24)]
    public string? ServiceTypeCode { get; set; }

    /// <summary>
    /// Precision(18, 2) keeps two decimal places and sixteen integer digits. A computed 4.567 is
    /// stored with two decimals, as 4.57 or 4.56 depending on the provider's rounding. A value
    /// above sixteen integer digits cannot be saved.
    /// </summary>
    [Precision(18, 2)]
    public decimal Cost { get; set; }

    [Precision(18, 2)]
    public decimal Charge { get; set; }

    [Precision(18, 2)]
    public decimal SystemCost { get; set; }

    [Precision(18, 2)]
    public decimal SystemCharge { get; set; }

    public int Sequence { get; set; }

    [Precision(18, 2)]
    public decimal Width { get; set; }

    [Precision(18, 2)]
    public decimal Length { get; set; }

    [Precision(18, 2)]
    public decimal Height { get; set; }

    [Precision(18, 2)]
    public decimal Girth { get; set; }

    /// <summary>
    /// Ounces and pounds are stored as separate columns. Nothing here keeps WeightInPounds equal to
    /// WeightInOunces divided by 16, so code that changes one must also set the other.
    /// </summary>
    [Precision(18, 2)]
    public decimal WeightInOunces { get; set; }

    [Precision(18, 2)]
    public decimal WeightInPounds { get; set; }

    [Precision(18, 2)]
    public decimal TotalDimensions { get; set; }

    [Precision(18, 2)]
    public decimal BillingWeight { get; set; }

    /// <summary>
    /// Nullable unlike the other measurements, so a package can be saved with no cubic value at all
    /// rather than zero.
    /// </summary>
    [Precision(18, 2)]
    public decimal? USPSCubicFt { get; set; }

    [StringLength(50)]
    public string? RateType { get; set; }

    /// <summary>
    /// Rate carries separate cost and charge columns for zones 1 through 9 and three named zones.
    /// No mapping from this int to those columns is defined in these classes.
    /// </summary>
    public int Zone { get; set; }

    [StringLength(50)]
    public string? BusinessRuleType { get; set; }

    public bool IsCertifiedMail { get; set; }

    public int LabelTypeId { get; set; }

    [StringLength(2)]
    public string? ProcessingCategory { get; set; }

    [StringLength(24)]
    public string? OutputLabelType { get; set; }

    [StringLength(50)]
    public string? BinDestinationType { get; set; }

    [StringLength(10)]
    public string? BinEntryZip { get; set; }

    [StringLength(50)]
    public string? PackageContainerType { get; set; }

    [StringLength(120)]
    public string? ToName { get; set; }

    [StringLength(120)]
    public string? ToFirm { get; set; }

    [StringLength(120)]
    public string? ToAddressLine1 { get; set; }

    [StringLength(120)]
    public string? ToAddressLine2 { get; set; }

    [StringLength(120)]
    public string? ToCity { get; set; }

    [StringLength(2)]
    public string? ToState { get; set; }

    /// <summary>
    /// The ZIP is split across a five-character and a four-character column, so a full ZIP+4 such
    /// as 12345-6789 fits only as 12345 and 6789, with no room for the hyphen.
    /// </summary>
    [StringLength(5)]
    public string? ToZip5 { get; set; }

    [StringLength(4)]
    public string? ToZip4 { get; set; }

    [StringLength(24)]
    public string? ToPhone { get; set; }

    [StringLength(80)]
    public string? ToEmailAddress { get; set; }

    [StringLength(120)]
    public string? FromName { get; set; }

    [StringLength(120)]
    public string? FromFirm { get; set; }

    [StringLength(120)]
    public string? FromAddressLine1 { get; set; }

    [StringLength(120)]
    public string? FromAddressLine2 { get; set; }

    [StringLength(120)]
    public string? FromCity { get; set; }

    [StringLength(2)]
    public string? FromState { get; set; }

    [StringLength(5)]
    public string? FromZip5 { get; set; }

    [StringLength(4)]
    public string? FromZip4 { get; set; }

    [StringLength(24)]
    public string? FromPhone { get; set; }

    public bool IsServiceRuleOverride { get; set; }

    public bool IsSystemRateEnabled { get; set; }

    public bool ToIsResidential { get; set; }

    public bool IsPoBox { get; set; }

    public bool IsOrmd { get; set; }

    public bool IsBinMatch { get; set; }

    /// <summary>
    /// Zpl, Base64Label and Base64ImpbBarcode carry no length attribute, so each maps to the
    /// provider's unbounded string type. EF Core itself does not check StringLength on save; the
    /// column width set by the database is what limits the other fields.
    /// </summary>
    public string? Zpl { get; set; }

    public string? Base64Label { get; set; }

    public string? Base64ImpbBarcode { get; set; }

    [StringLength(50)]
    public string? Machinable { get; set; }

    [StringLength(50)]
    public string? PriceOptions { get; set; }

    [StringLength(50)]
    public string? InsuredAmount { get; set; }

    [StringLength(50)]
    public string? AddressServiceRequested { get; set; }

    [StringLength(50)]
    public string? ShipDate { get; set; }

    [StringLength(180)]
    public string? ErrorLabelMessage { get; set; }

    [StringLength(50)]
    public string? CustomerReferenceNumber { get; set; }

    [StringLength(50)]
    public string? CustomerReferenceNumber2 { get; set; }

    [StringLength(50)]
    public string? CustomerReferenceNumber3 { get; set; }

    [StringLength(50)]
    public string? CustomerReferenceNumber4 { get; set; }

    [StringLength(50)]
    public string? AddressHygieneType { get; set; }

    [StringLength(50)]
    public string? ApiRevision { get; set; }

    /// <summary>
    /// Non-nullable DateTime with no initializer, so an instance whose creation dates are never
    /// assigned is saved with DateTime.MinValue.
    /// </summary>
    public DateTime LocalCreateDateCosmos { get; set; }

    public DateTime CreateDateUtcCosmos { get; set; }

    [StringLength(50)]
    public int? FkOrderShipmentId { get; set; }

    [StringLength(50)]
    public string? UspsContainerId { get; set; }

    /// <summary>
    /// Each nullable Fk…Id below pairs by name with the navigation of the same name minus Id.
    /// Because the key is nullable, every one of these links is optional, and a package can exist
    /// without a container, bin, rate and so on.
    /// </summary>
    public int? FkLatestTrackPackageEventId { get; set; }

    public int? FkContainerId { get; set; }

    public int? FkSubClientId { get; set; }

    public int? FkBinId { get; set; }

    public int? FkBinMapId { get; set; }

    public int? FkServiceRuleId { get; set; }

    public int? FkRateId { get; set; }

    public int? FkSystemRateId { get; set; }

    public int? FkImportPackageGroupId { get; set; }

    /// <summary>
    /// New instances start as "INTERNAL" and are inserted with that value unless the caller
    /// overwrites it. Rows loaded from the database get their stored value instead.
    /// </summary>
    [StringLength(50)]
    public string? PackageSource { get; set; } = "INTERNAL";

    /// <summary>
    /// Null when no acceptance scan time has been recorded for the package.
    /// </summary>
    public DateTime? LocalAcceptanceScan { get; set; }

    public string? OriginalToAddress { get; set; }

    public string? SuggestedToAddress { get; set; }

    [StringLength(50)]
    public string? Suggested_Error_Stat { get; set; }

    [StringLength(50)]
    public string? AddressCorrectionAppliedRule { get; set; }

    /// <summary>
    /// Collections start as empty HashSets, so items can be added to a new package without a null
    /// check before anything is loaded.
    /// </summary>
    public virtual ICollection<TrackPackage> FkTrackPackages { get; set; } = new HashSet<TrackPackage>();

    public virtual TrackPackage? FkLatestTrackPackageEvent { get; set; }

    public virtual OrderShipment? FkOrderShipment { get; set; }

    public virtual Container? FkContainer { get; set; }

    public virtual SubClient? FkSubClient { get; set; }

    public virtual Bin? FkBin { get; set; }

    public virtual BinMap? FkBinMap { get; set; }

    /// <summary>
    /// Two navigations point at Rate. Each pairs with its own key, FkRateId and FkSystemRateId, so
    /// they are independent links, and a package can reference two different rate rows.
    /// </summary>
    public virtual Rate? FkRate { get; set; }

    public virtual Rate? FkSystemRate { get; set; }

    public virtual ServiceRule? FkServiceRule { get; set; }

    public virtual ImportPackageGroup? FkImportPackageGroup { get; set; }

    public virtual ICollection<PackageEvent> FkPackageEvents { get; set; } = new HashSet<PackageEvent>();

    /// <summary>
    /// Unlike the sibling navigations this one is not virtual. The required FkPackageId lives on
    /// the customs-details side, making that class the dependent end of the link.
    /// </summary>
    public PackageUspsCustomsDetails? FkPackageUspsCustomsDetails { get; set; }

    public bool SignatureRequired { get; set; }

    public bool ManifestPackage { get; set; }

    public bool UseUspsRestApi { get; set; }

    public virtual ICollection<ExtraServiceCode> FkExtraServiceCodes { get; set; } = new HashSet<ExtraServiceCode>();
}

/// <summary>
/// Lookup rows for container types per carrier and service, ordered by SortOrder.
/// Package.PackageContainerType is a plain string, not a key into this table, so the model does not
/// tie the two together.
/// </summary>
public class PackageContainerType : Entity
{
    public bool IsEnabled { get; set; }

    [StringLength(50)]
    public string? Carrier { get; set; }

    [StringLength(50)]
    public string? ServiceType { get; set; }

    [StringLength(50)]
    public string? Type { get; set; }

    [StringLength(80)]
    public string? Description { get; set; }

    public int SortOrder { get; set; }
}

/// <summary>
/// History entry for a package. It can reference the package by the nullable FkPackageId, by
/// PackageIdCosmos text, or both, and can also point at a web job event.
/// </summary>
public class PackageEvent : Entity
{
    public int? FkPackageId { get; set; }

    public int? FkWebJobEventId { get; set; }

    [StringLength(36)]
    public string? PackageIdCosmos { get; set; }

    [StringLength(50)]
    public string? Type { get; set; }

    [StringLength(50)]
    public string? Status { get; set; }

    [StringLength(50)]
    public string? Source { get; set; }

    [StringLength(100)]
    public string? Description { get; set; }

    public virtual Package? FkPackage { get; set; }

    public virtual WebJobEvent? FkWebJobEvent { get; set; }
}

/// <summary>
/// Customs data attached to one package. FkPackageId is a non-nullable int, so a details row always
/// names a package.
/// </summary>
public class PackageUspsCustomsDetails : Entity
{
    public virtual Package FkPackage { get; set; }

    public int FkPackageId { get; set; }

    [Precision(18, 2)]
    public decimal MonetaryValue { get; set; }

    [StringLength(120)]
    public string? Description { get; set; }

    /// <summary>
    /// Declared non-nullable with no initializer. Under EF Core's nullable-reference convention the
    /// column is required, and a save with it left null is rejected by the database.
    /// </summary>
    [StringLength(10)]
    public string CountryCode { get; set; }
}

/// <summary>
/// Pickup request for a sub-client. FkSubClientId is a non-nullable int, so every pickup must
/// belong to a sub-client.
/// </summary>
public class Pickup : Entity
{
    public int FkSubClientId { get; set; }

    [StringLength(50)]
    public string? PickupIdCosmos { get; set; }

    [StringLength(50)]
    public string? Carrier { get; set; }

    [StringLength(50)]
    public string? CompanyName { get; set; }

    [StringLength(50)]
    public string? ContactName { get; set; }

    [StringLength(50)]
    public string? FirstName { get; set; }

    [StringLength(50)]
    public string? LastName { get; set; }

    [StringLength(50)]
    public string? Address1 { get; set; }

    [StringLength(50)]
    public string? Room { get; set; }

    [StringLength(50)]
    public string? City { get; set; }

    [StringLength(50)]
    public string? State { get; set; }

    [StringLength(5)]
    public string? Zip5 { get; set; }

    [StringLength(50)]
    public string? Urbanization { get; set; }

    [StringLength(50)]
    public string? PickupRequestNumber { get; set; }

    [StringLength(50)]
    public string? PickupPoint { get; set; }

    [Precision(18, 2)]
    public decimal TotalWeightInPounds { get; set; }

    [Precision(18, 2)]
    public decimal Cost { get; set; }

    [Precision(18, 2)]
    public decimal Charge { get; set; }

    /// <summary>
    /// Cost and Charge are required, but the system-side amounts are nullable, so a pickup can be
    /// saved without them.
    /// </summary>
    [Precision(18, 2)]
    public decimal? SystemCost { get; set; }

    [Precision(18, 2)]
    public decimal? SystemCharge { get; set; }

    /// <summary>
    /// Each time is stored twice, once in UTC and once as local time. Nothing here derives one from
    /// the other, so writers must fill both.
    /// </summary>
    public DateTime PickupDateUtc { get; set; }

    public DateTime LocalPickupDate { get; set; }

    public DateTime PickupReadyUtcDate { get; set; }

    public DateTime LocalPickupReadyDate { get; set; }

    public DateTime PickupCloseUtcDate { get; set; }

    public DateTime LocalPickupCloseDate { get; set; }

    /// <summary>
    /// The cancel times are the only nullable timestamps on a pickup, so an uncancelled pickup can
    /// leave them empty.
    /// </summary>
    public DateTime? CancelDateUtc { get; set; }

    public DateTime? LocalCancelDate { get; set; }

    public virtual SubClient FkSubClient { get; set; }

    public virtual ICollection<PickupEvent> FkPickupEvents { get; set; } = new HashSet<PickupEvent>();
}

public class PickupEvent : Entity
{
    public int? FkPickupId { get; set; }

    [StringLength(50)]
    public string? Status { get; set; }

    [StringLength(100)]
    public string? Description { get; set; }

    public virtual Pickup? FkPickup { get; set; }
}

/// <summary>
/// Record synced from the Psv source for a sub-client. Strings default to empty and dates to
/// DateTime.MinValue, so a new instance never holds null in these required columns.
/// </summary>
public class PsvAccountSync : Entity
{
    /// <summary>
    /// External identifier kept beside the entity's own key. No uniqueness is declared for it in
    /// this class.
    /// </summary>
    public int AccountId { get; set; }

    public virtual SubClient? FkSubClient { get; set; }

    public int FkSubClientId { get; set; }

    [StringLength(120)]
    public string AccountName { get; set; } = string.Empty;

    public DateTime Created { get; set; } = DateTime.MinValue;

    public DateTime Modified { get; set; } = DateTime.MinValue;

    [StringLength(50)]
    public string AccountStatus { get; set; } = string.Empty;

    public bool IsDeleted { get; set; }

    public bool WalkIn { get; set; }

    public bool Prospect { get; set; }
}

/// <summary>
/// Synced invoice with full bill-to and ship-to addresses. Every string defaults to empty, so
/// missing source fields land as empty text rather than null.
/// </summary>
public class PsvInvoiceSync : Entity
{
    public int InvoiceId { get; set; }

    public virtual SubClient? FkSubClient { get; set; }

    public int FkSubClientId { get; set; }

    [StringLength(120)]
    public string InvoiceNumber { get; set; } = string.Empty;

    public DateTime Created { get; set; } = DateTime.MinValue;

    public DateTime Modified { get; set; } = DateTime.MinValue;

    [StringLength(120)]
    public string Title { get; set; } = string.Empty;

    [StringLength(120)]
    public string AccountName { get; set; } = string.Empty;

    [StringLength(120)]
    public string ShippingMethodName { get; set; } = string.Empty;

    [StringLength(120)]
    public string BillToName { get; set; } = string.Empty;

    [StringLength(120)]
    public string BillToCompany { get; set; } = string.Empty;

    [StringLength(120)]
    public string BillToStreet1 { get; set; } = string.Empty;

    [StringLength(120)]
    public string BillToStreet2 { get; set; } = string.Empty;

    [StringLength(120)]
    public string BillToStreet3 { get; set; } = string.Empty;

    [StringLength(120)]
    public string BillToCity { get; set; } = string.Empty;

    [StringLength(2)]
    public string BillToState { get; set; } = string.Empty;

    [StringLength(5)]
    public string BillToZip { get; set; } = string.Empty;

    [StringLength(80)]
    public string BillToEmail { get; set; } = string.Empty;

    [StringLength(24)]
    public string BillToPhone { get; set; } = string.Empty;

    [StringLength(120)]
    public string ShipToName { get; set; } = string.Empty;

    [StringLength(120)]
    public string ShipToCompany { get; set; } = string.Empty;

    [StringLength(120)]
    public string ShipToStreet1 { get; set; } = string.Empty;

    [StringLength(120)]
    public string ShipToStreet2 { get; set; } = string.Empty;

    [StringLength(120)]
    public string ShipToStreet3 { get; set; } = string.Empty;

    [StringLength(120)]
    public string ShipToCity { get; set; } = string.Empty;

    [StringLength(2)]
    public string ShipToState { get; set; } = string.Empty;

    [StringLength(5)]
    public string ShipToZip { get; set; } = string.Empty;

    [StringLength(80)]
    public string ShipToEmail { get; set; } = string.Empty;

    [StringLength(24)]
    public string ShipToPhone { get; set; } = string.Empty;

    [Precision(18, 2)]
    public decimal ShipPrice { get; set; }

    [StringLength(50)]
    public string SpecialInstructions { get; set; } = string.Empty;

    [StringLength(50)]
    public string CustomerPO { get; set; } = string.Empty;

    [StringLength(50)]
    public string ResaleId { get; set; } = string.Empty;

    public bool IsDeleted { get; set; }

    public bool Voided { get; set; }

    public bool Completed { get; set; }

    /// <summary>
    /// Inverse of PsvJobSync.FkPsvInvoiceSync. Both ends name each other's types, so EF Core treats
    /// them as one one-to-many relationship.
    /// </summary>
    public virtual ICollection<PsvJobSync> FkPsvJobSyncs { get; set; } = new HashSet<PsvJobSync>();
}

public class PsvJobSync : Entity
{
    public int JobId { get; set; }

    [StringLength(100)]
    public string JobType { get; set; } = string.Empty;

    public int JobIndex { get; set; }

    [StringLength(120)]
    public string Description { get; set; } = string.Empty;

    [StringLength(100)]
    public string ProductionLocationName { get; set; } = string.Empty;

    public int QuantityOrdered { get; set; }

    /// <summary>
    /// Non-nullable key, so a job row cannot be saved without an owning invoice.
    /// </summary>
    public int FkPsvInvoiceSyncId { get; set; }

    public virtual PsvInvoiceSync FkPsvInvoiceSync { get; set; }
}

/// <summary>
/// Progress record for a sync run per sub-client. TotalRecords and ProcessedRecords are independent
/// ints, and nothing here keeps the processed count at or below the total.
/// </summary>
public class PsvSyncStatus : Entity
{
    [StringLength(50)]
    public string? SyncType { get; set; }

    [StringLength(50)]
    public string? Status { get; set; }

    public int TotalRecords { get; set; }

    public int ProcessedRecords { get; set; }

    /// <summary>
    /// Null until a run time has been recorded.
    /// </summary>
    public DateTime? LastRunDateTime { get; set; }

    public bool ManualSyncRequested { get; set; }

    public virtual SubClient? FkSubClient { get; set; }

    public int FkSubClientId { get; set; }
}

/// <summary>
/// Price table row for one carrier, service, container and rate type. It holds cost and charge per
/// zone side by side, and any zone column may be left null.
/// </summary>
public class Rate : Entity
{
    public int FkActiveGroupId { get; set; }

    [StringLength(50)]
    public string? Carrier { get; set; }

    [StringLength(50)]
    public string? ServiceType { get; set; }

    [StringLength(50)]
    public string? ContainerType { get; set; }

    [StringLength(50)]
    public string? RateType { get; set; }

    /// <summary>
    /// Both bounds are nullable, so a row may be keyed by weight, by cubic size, or by neither.
    /// </summary>
    [Precision(18, 2)]
    public decimal? WeightNotOverOz { get; set; }

    [Precision(18, 2)]
    public decimal? CubicFtNotOver { get; set; }

    [Precision(18, 2)]
    public decimal? CostZone1 { get; set; }

    [Precision(18, 2)]
    public decimal? CostZone2 { get; set; }

    [Precision(18, 2)]
    public decimal? CostZone3 { get; set; }

    [Precision(18, 2)]
    public decimal? CostZone4 { get; set; }

    [Precision(18, 2)]
    public decimal? CostZone5 { get; set; }

    [Precision(18, 2)]
    public decimal? CostZone6 { get; set; }

    [Precision(18, 2)]
    public decimal? CostZone7 { get; set; }

    [Precision(18, 2)]
    public decimal? CostZone8 { get; set; }

    [Precision(18, 2)]
    public decimal? CostZone9 { get; set; }

    [Precision(18, 2)]
    public decimal? CostZoneDdu { get; set; }

    [Precision(18, 2)]
    public decimal? CostZoneScf { get; set; }

    [Precision(18, 2)]
    public decimal? CostZoneNdc { get; set; }

    [Precision(18, 2)]
    public decimal? ChargeZone1 { get; set; }

    [Precision(18, 2)]
    public decimal? ChargeZone2 { get; set; }

    [Precision(18, 2)]
    public decimal? ChargeZone3 { get; set; }

    [Precision(18, 2)]
    public decimal? ChargeZone4 { get; set; }

    [Precision(18, 2)]
    public decimal? ChargeZone5 { get; set; }

    [Precision(18, 2)]
    public decimal? ChargeZone6 { get; set; }

    [Precision(18, 2)]
    public decimal? ChargeZone7 { get; set; }

    [Precision(18, 2)]
    public decimal? ChargeZone8 { get; set; }

    [Precision(18, 2)]
    public decimal? ChargeZone9 { get; set; }

    [Precision(18, 2)]
    public decimal? ChargeZoneDdu { get; set; }

    [Precision(18, 2)]
    public decimal? ChargeZoneScf { get; set; }

    [Precision(18, 2)]
    public decimal? ChargeZoneNdc { get; set; }

    /// <summary>
    /// The navigation is nullable but FkActiveGroupId is a non-nullable int, so every rate still
    /// needs a group key when saved.
    /// </summary>
    public virtual ActiveGroup? FkActiveGroup { get; set; }
}

/// <summary>
/// Summary of an estimate batch for a sub-client. TotalEstimateCount and TotalEstimateCost are
/// stored values, not computed here, so whoever adds estimates must also update them.
/// </summary>
public class RateEstimateGroup : Entity
{
    public int FkSubClientId { get; set; }

    [StringLength(100)]
    public string? Description { get; set; }

    [StringLength(50)]
    public string? Carrier { get; set; }

    [StringLength(50)]
    public string? ServiceType { get; set; }

    [StringLength(50)]
    public string? ServiceLevel { get; set; }

    [StringLength(50)]
    public string? PackageContainerType { get; set; }

    [StringLength(50)]
    public string? OutputFileName { get; set; }

    public int TotalEstimateCount { get; set; }

    [Precision(18, 2)]
    public decimal TotalEstimateCost { get; set; }

    public virtual SubClient? FkSubClient { get; set; }
}

/// <summary>
/// Status message tied to an estimate group. FkRateEstimateGroupId is a non-nullable int, so each
/// event must name its group.
/// </summary>
public class RateEstimateGroupEvent : Entity
{
    [StringLength(200)]
    public string? Message { get; set; }

    [StringLength(100)]
    public string? Status { get; set; }

    public int FkRateEstimateGroupId { get; set; }

    public virtual RateEstimateGroup? FkRateEstimateGroup { get; set; }
}

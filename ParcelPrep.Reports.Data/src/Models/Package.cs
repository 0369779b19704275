/*
 * Entity for the Packages table, one row per package. It holds sender and recipient address
 * fields, dimensions and weights, charge and cost figures, label data, and seven optional links:
 * to Bin, BinMap, ImportPackageGroup, two Rates, ServiceRule and SubClient. Two collections,
 * starting empty, hold its PackageEvents and TrackPackages.
 */
using System.Xml.Serialization;
using System;
using System.Collections.Generic;

namespace ParcelPrep.Reports.Data.Models;

public partial class Package
{
	public int Id { get; set; }

	public string AddressHygieneType { get; set; }

	public string AddressServiceRequested { get; set; }

	public string ApiRevision { get; set; }

	/// <summary>
	/// Base64Label and Zpl are the only unbounded text columns of this entity.
	/// </summary>
	public string Base64Label { get; set; }

	public decimal BillingWeight { get; set; }

	public string BinDestinationType { get; set; }

	public string BinEntryZip { get; set; }

	public string BusinessRuleType { get; set; }

	public string Carrier { get; set; }

	public decimal Charge { get; set; }

	public string ClientName { get; set; }

	public decimal Cost { get; set; }

	public DateTime CreateDateUtc { get; set; }

	/// <summary>
	/// Both Cosmos-suffixed dates are non-nullable, so an unset value is saved as DateTime.MinValue
	/// rather than NULL.
	/// </summary>
	public DateTime CreateDateUtcCosmos { get; set; }

	public string CustomerReferenceNumber { get; set; }

	public string CustomerReferenceNumber2 { get; set; }

	public string ErrorLabelMessage { get; set; }

	public int? FkBinId { get; set; }

	public int? FkBinMapId { get; set; }

	public int? FkImportPackageGroupId { get; set; }

	/// <summary>
	/// FkRateId and FkSystemRateId both refer to Rates, through FkRate and FkSystemRate
	/// respectively.
	/// </summary>
	public int? FkRateId { get; set; }

	public int? FkServiceRuleId { get; set; }

	public int? FkSubClientId { get; set; }

	public int? FkSystemRateId { get; set; }

	public string FromAddressLine1 { get; set; }

	public string FromAddressLine2 { get; set; }

	public string FromCity { get; set; }

	public string FromFirm { get; set; }

	public string FromName { get; set; }

	public string FromPhone { get; set; }

	public string FromState { get; set; }

	public string FromZip4 { get; set; }

	public string FromZip5 { get; set; }

	public decimal Girth { get; set; }

	public decimal Height { get; set; }

	/// <summary>
	/// Text rather than decimal, so no numeric rules apply to it in the database.
	/// </summary>
	public string InsuredAmount { get; set; }

	public bool IsBinMatch { get; set; }

	public bool IsOrmd { get; set; }

	public bool IsPoBox { get; set; }

	public bool IsServiceRuleOverride { get; set; }

	public bool IsSystemRateEnabled { get; set; }

	public int LabelTypeId { get; set; }

	public decimal Length { get; set; }

	public DateTime LocalCreateDateCosmos { get; set; }

	public string Machinable { get; set; }

	public string OutputLabelType { get; set; }

	public string PackageContainerType { get; set; }

	/// <summary>
	/// Required and limited to 36 characters; a null value fails on save.
	/// </summary>
	public string PackageIdCosmos { get; set; }

	public string PriceOptions { get; set; }

	/// <summary>
	/// At most one character in the database.
	/// </summary>
	public string ProcessingCategory { get; set; }

	public int Sequence { get; set; }

	public string ServiceType { get; set; }

	public string ServiceTypeCode { get; set; }

	/// <summary>
	/// A string of up to 50 characters, not a DateTime, so no date parsing happens here.
	/// </summary>
	public string ShipDate { get; set; }

	public string SiteName { get; set; }

	public string SubClientName { get; set; }

	public decimal SystemCharge { get; set; }

	public decimal SystemCost { get; set; }

	public string ToAddressLine1 { get; set; }

	public string ToAddressLine2 { get; set; }

	public string ToCity { get; set; }

	public string ToFirm { get; set; }

	public string ToName { get; set; }

	public string ToPhone { get; set; }

	public string ToState { get; set; }

	public string ToZip4 { get; set; }

	public string ToZip5 { get; set; }

	public decimal TotalDimensions { get; set; }

	public string TrackingNumber { get; set; }

	public decimal WeightInOunces { get; set; }

	public decimal WeightInPounds { get; set; }

	public decimal Width { get; set; }

	/// <summary>
	/// Defaults to 0 when unset, since the column is non-nullable.
	/// </summary>
	public int Zone { get; set; }

	public string Zpl { get; set; }

	public virtual Bin FkBin { get; set; }

	public virtual BinMap FkBinMap { get; set; }

	public virtual ImportPackageGroup FkImportPackageGroup { get; set; }

	public virtual Rate FkRate { get; set; }

	public virtual ServiceRule FkServiceRule { get; set; }

	public virtual SubClient FkSubClient { get; set; }

	public virtual Rate FkSystemRate { get; set; }

	/// <summary>
	/// Deleting this Package deletes its TrackPackages. Its PackageEvents only have their key set
	/// to null when EF Core is tracking them; otherwise the delete fails.
	/// </summary>
	public virtual ICollection<PackageEvent> FkPackageEvents { get; set; } = new List<PackageEvent>();

	public virtual ICollection<TrackPackage> FkTrackPackages { get; set; } = new List<TrackPackage>();
}

/*
 * Holds the full detail of one package found by search, with its label data, the recipient
 * address, references and the list of tracking events. It also holds the last known event fields.
 * The tracking URL is computed from Carrier, which is inherited from ServiceTypeDisplayVM, and
 * from TrackingNumber. Zone is an int and ShipDate is a string here, unlike the DateTime date
 * fields, so callers format ShipDate before assigning it.
 */
using ParcelPrep.Web.Shared;
using ParcelPrep.Web.Shared.Models;
namespace ParcelPrep.Web.Domain.Models.Package;

public class PackageSearchResultVM : ServiceTypeDisplayVM
{
    public int Id { get; set; }
    public string TrackingNumber { get; set; }
    public string PackageSource { get; set; }
    public string PackageIdCosmos { get; set; }
    public string SubClientName { get; set; }
    public string SubClientConstant { get; set; }
    /// <summary>
    /// Has no setter and is recomputed on each read, so it always reflects the current Carrier and
    /// TrackingNumber.
    /// </summary>
    public string TrackingUrl { get => DisplayModelUtility.GetTrackingUrl(Carrier, TrackingNumber); }
    public string PackageContainerType { get; set; }
    public string UspsContainerId { get; set; }
    /// <summary>
    /// Starts as an empty list, so a package with no events gives an empty list rather than null.
    /// </summary>
    public List<PackageSearchEventsVM> Events { get; set; } = new();
    public string ClientName { get; set; }
    public string SiteName { get; set; }
    public string Zpl { get; set; }
    public string Base64Label { get; set; }
    public int Zone { get; set; }
    public decimal Weight { get; set; }
    public string Bincode { get; set; }
    public bool IsCertifiedMail { get; set; }
    public bool IsPoBox { get; set; }
    public bool IsORMD { get; set; }
    public string OutputLabelType { get; set; }
    public string ShipDate { get; set; }
    public string CustomerReferenceNumber { get; set; }
    public string CustomerReferenceNumber2 { get; set; }
    public string CustomerReferenceNumber3 { get; set; }
    public string CustomerReferenceNumber4 { get; set; }
    public string Status { get; set; }
    public DateTime LocalCreateDateCosmos { get; set; }
    public DateTime? ProcessedDate { get; set; }
    /// <summary>
    /// The LastKnownEvent fields are a separate flat copy, not read from Events, so the two can
    /// differ if only one is filled.
    /// </summary>
    public DateTime? LastKnownEventDate { get; set; }
    public string? LastKnownEventDescription { get; set; }
    public string? LastKnownEventLocation { get; set; }
    public string? LastKnownEventZip { get; set; }
    public int? IntegrationRecordId { get; set; }
    public int? IntegrationParentId { get; set; }
    public string? ToFirm { get; set; }
    public string? ToName { get; set; }
    public string? ToAddressLine1 { get; set; }
    public string? ToAddressLine2 { get; set; }
    public string? ToCity { get; set; }
    public string? ToState { get; set; }
    public string? ToZip5 { get; set; }
    public bool UseUspsRestApi { get; set; }
}

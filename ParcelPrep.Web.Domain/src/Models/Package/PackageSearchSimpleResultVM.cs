/*
 * Holds a compact row for package search. It carries its own Id with LastId and SearchCount
 * alongside. Most of the text fields are nullable, while both dates are required DateTime values.
 */
namespace ParcelPrep.Web.Domain.Models.Package;

public class PackageSearchSimpleResultVM
{
    public int Id { get; set; }
    public int LastId { get; set; }
    public int SearchCount { get; set; }
    public string? TrackingNumber { get; set; }
    public string? ClientName { get; set; }
    public string? SiteName { get; set; }
    public string? SubClientName { get; set; }
    public string? ServiceType { get; set; }
    public string? Carrier { get; set; }
    public string? PackageIdCosmos { get; set; }
    public string? ToFirm { get; set; }
    public string? ToName { get; set; }
    public string? AddressFormat { get; set; }
    public DateTime CreateDateUtc { get; set; }
    public DateTime LocalCreateDateCosmos { get; set; }
}

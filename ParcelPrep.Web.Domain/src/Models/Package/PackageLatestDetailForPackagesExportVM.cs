/*
 * Holds one package row for the latest-detail export. LastTrackingDate is nullable, so a package
 * with no tracking yet keeps it empty.
 */
namespace ParcelPrep.Web.Domain.Models.Package;

public class PackageLatestDetailForPackagesExportVM
{
    public string? SubClientName { get; set; }
    public DateTime ProcessedDate { get; set; }
    public string Carrier { get; set; }
    public string ServiceType { get; set; }
    public string Zone { get; set; }
    public decimal WeightInOunces { get; set; }
    public string TrackingNumber { get; set; }
    public DateTime? LastTrackingDate { get; set; }
    public string LastTrackingEvent { get; set; }
    public string LastTrackingLocation { get; set; }
}

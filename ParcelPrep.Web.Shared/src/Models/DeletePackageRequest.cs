/*
 * Identifies a package to delete by facility, tracking number, package id string or integer Id.
 */
namespace ParcelPrep.Web.Shared.Models
{
    public class DeletePackageRequest
    {
        public string? ClientConsolidationFacility { get; set; }
        public string? TrackingNumber { get; set; }
        public string? PackageId { get; set; }
        public int Id { get; set; }
    }
}

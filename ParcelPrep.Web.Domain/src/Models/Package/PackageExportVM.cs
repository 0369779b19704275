/*
 * Flat export row of strings and one decimal, keeping only the recipient's name, first address
 * line, city, state and zip5.
 */
namespace ParcelPrep.Web.Domain.Models.Package
{
    /// <summary>
    /// A package row of the unmanifested packages export.
    /// </summary>
    public class PackageExportVM
    {
        public string TrackingNumber { get; set; }
        public string Carrier { get; set; }
        public string ServiceType { get; set; }
        public string TypeOfPackaging { get; set; }
        public string Description { get; set; }
        public string ToName { get; set; }
        public string ToAddressLine1 { get; set; }
        public string ToCity { get; set; }
        public string ToState { get; set; }
        public string ToZip5 { get; set; }
        public decimal WeightInOunces { get; set; }
        /// <summary>
        /// ProcessedDate is a string, so the date's format is fixed by whoever fills the row, not
        /// here.
        /// </summary>
        public string ProcessedDate { get; set; }
    }
}

/*
 * Flat package row with identity, carrier service, label output, size, weight, cost, charge and
 * dates, plus the label both as Base64 and as ZPL.
 */
namespace ParcelPrep.Web.Domain.Models
{
    /// <summary>
    /// A package row of the package lists and exports.
    /// </summary>
    public class PackageVM
    {
        public int Id { get; set; }
        public string PackageIdCosmos { get; set; }
        public string TrackingNumber { get; set; }
        public string Carrier { get; set; }
        public string ServiceType { get; set; }
        public string PackageContainerType { get; set; }
        public string OutputLabelType { get; set; }
        public string Description { get; set; }
        public decimal WeightInOunces { get; set; }
        public decimal Length { get; set; }
        public decimal Width { get; set; }
        public decimal Height { get; set; }
        public decimal Cost { get; set; }
        public decimal Charge { get; set; }
        public string ShipDate { get; set; }
        /// <summary>
        /// Nullable, so a package not tied to an import package group holds null.
        /// </summary>
        public int? FkImportPackageGroupId { get; set; }
        /// <summary>
        /// LocalCreateDateCosmos is nullable here but not in the package detail model.
        /// </summary>
        public DateTime? LocalCreateDateCosmos { get; set; }
        public string Base64Label { get; set; }
        public string Zpl { get; set; }
    }
}

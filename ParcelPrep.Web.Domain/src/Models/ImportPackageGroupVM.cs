/*
 * Gathers the whole import in one model: identity, package defaults, label output, progress
 * counters and dates, plus the uploaded file, its transform request, address validation data and
 * the sender address.
 */
using ParcelPrep.Web.Domain.Models.VerifyAndConfirm;
using ParcelPrep.Web.Shared.Models;
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Web.Domain.Models
{
    /// <summary>
    /// A file of packages imported together, with the package settings shared by its rows.
    /// </summary>
    public class ImportPackageGroupVM
    {
        public int Id { get; set; }
        public string GroupName { get; set; }
        public string Description { get; set; }
        public string SubClientName { get; set; }
        public string AccountId { get; set; }
        public string Carrier { get; set; }
        public string ServiceType { get; set; }
        public string ServiceTypeDisplay { get; set; }
        public string ServiceLevel { get; set; }
        public string PackageContainerType { get; set; }
        public string PackageContainerTypeDisplay { get; set; }
        /// <summary>
        /// Weight and the three dimensions are nullable, so a group can leave them unset.
        /// </summary>
        public decimal? Weight { get; set; }
        public decimal? Length { get; set; }
        public decimal? Width { get; set; }
        public decimal? Height { get; set; }
        public bool? IsPounds { get; set; }
        public int ProcessingCategory { get; set; }
        public string OutputLabelType { get; set; }
        public string OutputFileName { get; set; }
        public string Status { get; set; }
        public bool SignatureRequired { get; set; }
        public DateTime? ShipDate { get; set; }
        /// <summary>
        /// TotalImportPackages is a plain int that defaults to 0, while FailedImportedPackages,
        /// LastPackageId and RuleId are nullable.
        /// </summary>
        public int TotalImportPackages { get; set; }
        public int? FailedImportedPackages { get; set; }
        public int? LastPackageId { get; set; }
        public int? RuleId { get; set; }
        public decimal? PostageAmount { get; set; }
        public bool CanDelete { get; set; }
        /// <summary>
        /// CreateDateUTC is a DateTime, while LocalCreatedDate is already a string, with Timezone
        /// beside it.
        /// </summary>
        public DateTime CreateDateUTC { get; set; }
        public string LocalCreatedDate { get; set; }
        public string Timezone { get; set; }
        /// <summary>
        /// The last four members hold nested objects: validation results, the upload, its transform
        /// request and the sender address.
        /// </summary>
        public List<AddressValidationResponseVM> AddressData { get; set; }
        public UploadRequest FileToProcess { get; set; }
        public TransformUploadRequest Request { get; set; }
        public FromShippingAddress FromShippingAddress { get; set; }
    }
}

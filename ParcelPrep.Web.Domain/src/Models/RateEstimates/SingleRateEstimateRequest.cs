/*
 * Describes one package to rate: facility and site, dimensions, weight in ounces, packaging,
 * origin state and zip, destination zip, and flags for ORMD, origin bin, signature, PO box and
 * residential delivery. The numeric fields are nullable, so an empty entry fails Required instead
 * of holding 0. Range bounds each value.
 */
using System.ComponentModel.DataAnnotations;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;
namespace ParcelPrep.Web.Domain.Models.RateEstimates
{
    public class SingleRateEstimateRequest
    {
        [Required]
        public string ClientConsolidationFacility { get; set; }
        /// <summary>
        /// Carries no validation attribute, so it may be left empty.
        /// </summary>
        public string UserAssignedSubClient{ get; set; }
        [Required]
        public string SiteName { get; set; }
        [Range(0d, 999d, ErrorMessage = "Please enter a number between 0.01 and 999")]
        [Required(ErrorMessage = "Please enter a valid height")]
        public decimal? Height { get; set; }
        [Range(0.01, 999, ErrorMessage = "Please enter a number between 0.01 and 999")]
        [Required(ErrorMessage = "Please enter a valid width")]
        public decimal? Width { get; set; }
        [Range(0.01, 999, ErrorMessage = "Please enter a number between 0.01 and 999")]
        [Required(ErrorMessage = "Please enter a valid length")]
        public decimal? Length { get; set; }
        /// <summary>
        /// Weight is taken in ounces, so the upper bound of 160000 ounces is 10000 pounds.
        /// </summary>
        [Range(0.01, 160000, ErrorMessage = "Please enter a number between 0.01 and 160000")]
        [Required(ErrorMessage = "Please enter a valid weight")]
        public decimal? WeightInOunces { get; set; }
        [Required(ErrorMessage = "Please select a valid type of packaging")]
        public string PackageContainerType { get; set; }
        [Required(ErrorMessage = "Please provide a valid state")]
        public string FromState { get; set; }
        /// <summary>
        /// Origin and destination zips share one pattern: five digits, but not 00000. For example,
        /// 90210 passes, while 9021 and 00000 fail.
        /// </summary>
        [RegularExpression(@"^(?!00000)[0-9]{5,5}$", ErrorMessage = "Please provide a valid zipcode")]
        [Required(ErrorMessage = "Please provide a valid zipcode")]
        public string FromZip5 { get; set; }
        [RegularExpression(@"^(?!00000)[0-9]{5,5}$", ErrorMessage = "Please provide a valid zipcode")]
        [Required(ErrorMessage = "Please provide a valid zipcode")]
        public string ToZip5 { get; set; }
        public bool IsOrmd { get; set; }
        public bool UseOriginBin { get; set; }
        public bool SignatureRequired { get; set; }
        public bool ToIsPoBox { get; set; }
        /// <summary>
        /// The destination counts as residential unless a caller sets this to false.
        /// </summary>
        public bool ToIsResidential { get; set; } = true;
        /// <summary>
        /// Nullable, so no integration type is chosen when left unset.
        /// </summary>
        public IntegrationType? IntegrationType { get; set; }
        public string AccountName { get; set; }
    }
 
}

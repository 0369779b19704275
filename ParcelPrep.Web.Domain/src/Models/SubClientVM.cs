/*
 * Edits one sub client: its site, USPS identifiers and permits, time zone, fee and markup
 * settings, carrier account flags and publishing state. Fee and markup amounts are nullable, so an
 * unset value stays distinct from zero.
 */
using ParcelPrep.Web.Shared;
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Web.Domain.Models
{
    public class SubClientVM
    {
        public int? Id { get; set; }

        public int FkSiteId { get; set; }

        public string CosmosId { get; set; }

        public string SiteDescription { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string UspsImpbMid { get; set; }
        public string TimeZone { get; set; }
        /// <summary>
        /// Recomputed on each read from TimeZone through DisplayModelUtility, so it follows any
        /// change to TimeZone.
        /// </summary>
        public string TimeZoneDisplay => DisplayModelUtility.GetTimezoneDisplayValue(TimeZone);

        /// <summary>
        /// MaxLength caps the prefix at three characters, and Required rejects null, empty or
        /// whitespace-only text.
        /// </summary>
        [MaxLength(3, ErrorMessage = "Please enter zip prefix that is three numbers long")]
        [Required]
        public string ThreeDigitZipPrefix { get; set; }
        public string UspsMailOwnerMid { get; set; }
        public string UspsMailOwnerCrid { get; set; }
        public string UspsPermitNumber { get; set; }
        public string UspsPermitNumberZip { get; set; }
        public string UspsPaymentMethod { get; set; }
        public string UspsPostageType { get; set; }
        public string UspsCsscNumber { get; set; }
        public string CompanyPermitImprint { get; set; }
        public string UspsCsscProductNumber { get; set; }
        public string RecurlyAccountId { get; set; }
        public bool IsInternalPercentageFee { get; set; }
        public decimal? ProcessingFlatFee { get; set; }
        public decimal? ProcessingPercentage { get; set; }
        public bool IsSubClientUsingPercentage { get; set; }
        public bool UseUspsRestApi { get; set; }
        public decimal? SubClientMarkupFlatFee { get; set; }
        public decimal? SubClientMarkupPercentage { get; set; }
        public decimal? CertifiedMailProcessingFlatFee { get; set; }
        public decimal? CertifiedMailERRProcessingFlatFee { get; set; }
        public bool IsSystemRateEnabled { get; set; }
        public bool IsUsingCommercialRates { get; set; }
        public bool GetRecentTrackingEvents { get; set; }
        public bool IsPublished { get; set; }
        public bool UseMasterUpsAccount { get; set; }
        public bool UseMasterFedExAccount { get; set; }
        /// <summary>
        /// The UTC and local dates are separate properties, and nothing here converts one into the
        /// other.
        /// </summary>
        public DateTime? StartDateUTC { get; set; }
        public DateTime? PublishedDateUtc { get; set; }
        public DateTime? LocalPublishedDate { get; set; }
        public DateTime? LocalStartDate { get; set; }
        public string PublishedBy { get; set; }
    }
}

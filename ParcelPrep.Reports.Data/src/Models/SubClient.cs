/*
 * Models a subclient under a Site: USPS permit and identity data, Recurly billing identifiers,
 * optional fee and markup amounts, carrier account flags and publishing state. Its required link
 * is FkSiteId to FkSite. The email server and track notification configurations are optional
 * because their keys are nullable. It is also the parent of ActiveGroups, integration connections
 * and Recurly subscription add-ons, and those collections start empty.
 */
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Reports.Data.Models
{
	public class SubClient : Entity
	{
        public int FkSiteId { get; set; }

        [StringLength(36)]
        public string CosmosId { get; set; }

        [StringLength(50)]
		public string Name { get; set; }

        [StringLength(100)]
        public string Description { get; set; }

        [StringLength(24)]
        public string CompanyPermitImprint { get; set; }

        [StringLength(24)]
        public string UspsImpbMid { get; set; }

        [StringLength(50)]
        public string TimeZone { get; set; }

        /// <summary>
        /// Holds at most three characters, such as the first three of a five-digit ZIP.
        /// </summary>
        [StringLength(3)]
        public string ThreeDigitZipPrefix { get; set; }

        [StringLength(24)]
        public string UspsMailOwnerMid { get; set; }

        [StringLength(24)]
        public string UspsMailOwnerCrid { get; set; }

        [StringLength(24)]
        public string UspsPermitNumber { get; set; }

        [StringLength(10)]
        public string UspsPermitNumberZip { get; set; }

        [StringLength(24)]
        public string UspsPaymentMethod { get; set; }

        [StringLength(24)]
        public string UspsPostageType { get; set; }

        [StringLength(24)]
        public string UspsCsscNumber { get; set; }

        [StringLength(24)]
        public string UspsCsscProductNumber { get; set; }

        [StringLength(50)]
        public string RecurlyAccountId { get; set; }

        /// <summary>
        /// This amount and the fee and markup amounts below are nullable decimal(18,2) columns. An
        /// unset amount is stored as NULL and reads back as null, which is distinct from an
        /// explicit 0.00.
        /// </summary>
        [Precision(18, 2)]
        public decimal? RecurlyUnitAmount { get; set; }

        [Precision(18, 2)]
        public decimal? ProcessingFlatFee { get; set; }

        [Precision(18, 2)]
        public decimal? ProcessingPercentage { get; set; }
        
        [Precision(18, 2)]
		public decimal? CertifiedMailProcessingFlatFee { get; set; }
		
		[Precision(18, 2)]
		public decimal? CertifiedMailERRProcessingFlatFee { get; set; }

        [Precision(18, 2)]
        public decimal? SubClientMarkupFlatFee { get; set; }

        [Precision(18, 2)]
        public decimal? SubClientMarkupPercentage { get; set; }

        public bool IsUsingCommercialRates { get; set; }

        /// <summary>
        /// This single add-on ID and the subscription ID below are stored separately from the rows
        /// in FkRecurlySubscriptionAddOns, and the model keeps the two independently.
        /// </summary>
        [StringLength(100)]
        public string RecurlyAddOnId { get; set; }

        [StringLength(100)]
        public string RecurlySubscriptionId { get; set; }

        public bool UseUspsRestApi { get; set; }

        public bool IsPublished { get; set; }

        /// <summary>
        /// Non-nullable, so an unpublished subclient still holds DateTime.MinValue unless it is
        /// set.
        /// </summary>
        public DateTime PublishedDateUtc { get; set; }

        public DateTime StartDateUtc { get; set; }

        public bool GetRecentTrackingEvents { get; set; }

        /// <summary>True master UPS</summary>
        public bool UseMasterUpsAccount { get; set; }

        /// <summary>True master fedex</summary>
        public bool UseMasterFedExAccount { get; set; }

        [StringLength(100)]
        public string PublishedBy { get; set; }

		public bool IsSystemRateEnabled { get; set; }

        public virtual Site FkSite { get; set; } = null!;

        /// <summary>
        /// Nullable key, so the email server configuration is optional. EF Core pairs it with the
        /// navigation below by the name FkEmailServerConfiguration + Id.
        /// </summary>
        public virtual int? FkEmailServerConfigurationId { get; set; } = null!;

		public virtual EmailServerConfiguration? FkEmailServerConfiguration { get; set; }

		public virtual int? FkTrackNotificationConfigurationId { get; set; } = null!;

		public virtual TrackNotificationConfiguration? FkTrackNotificationConfiguration { get; set; }

		public virtual ICollection<ActiveGroup> FkActiveGroups { get; set; } = new List<ActiveGroup>();

        public virtual ICollection<IntegrationConnection> FkIntegrationConnections { get; set; } = new List<IntegrationConnection>();

        /// <summary>
        /// Unlike the List collections above, this is a HashSet, so adding the same object twice
        /// keeps one entry. Each stored add-on row is also bound by the unique index on
        /// RecurlySubscriptionAddOn.
        /// </summary>
        public virtual ICollection<RecurlySubscriptionAddOn> FkRecurlySubscriptionAddOns { get; set; } = new HashSet<RecurlySubscriptionAddOn>();
    }
}

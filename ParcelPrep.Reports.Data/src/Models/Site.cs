/*
 * Models a client's site: its address, time zone, mail-producer and USPS permit identifiers, and
 * publishing state. Each Site belongs to one Client through FkClientId and is the parent of
 * SubClients and ActiveGroups. Their collections start empty, so callers can add to them before
 * anything is loaded. EF Core pairs FkClient with FkClientId by the navigation-name-plus-Id
 * convention (FkClient + Id).
 */
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Reports.Data.Models
{
	public class Site : Entity
	{
        public int FkClientId { get; set; }

        /// <summary>
        /// Thirty-six characters is the length of a GUID written in its standard hyphenated form.
        /// </summary>
        [StringLength(36)]
        public string CosmosId { get; set; }

        [StringLength(50)]
        public string Name { get; set; }

        [StringLength(100)]
        public string Description { get; set; }

        [StringLength(200)]
        public string FullAddress { get; set; }

        [StringLength(100)]
        public string AddressLineOne { get; set; }

        [StringLength(100)]
        public string AddressLineTwo { get; set; }

        [StringLength(5)]
        public string FiveDigitZip { get; set; }

        /// <summary>
        /// Ten characters fits a ZIP+4 with its hyphen, such as 12345-6789, while FiveDigitZip
        /// takes only the first five.
        /// </summary>
        [StringLength(10)]
        public string FullZip { get; set; }

        [StringLength(100)]
        public string City { get; set; }

        [StringLength(2)]
        public string State { get; set; }

        [StringLength(50)]
        public string TimeZone { get; set; }

        [StringLength(24)]
        public string MailProducerMid { get; set; }

        [StringLength(24)]
        public string MailProducerCrid { get; set; }

        [StringLength(24)]
        public string PalletMailerId { get; set; }

        [StringLength(24)]
        public string SackMailerId { get; set; }

        [StringLength(24)]
        public string PmodPalletPermitNumber { get; set; }

        [StringLength(24)]
        public string PmodBagPermitNumber { get; set; }

        [StringLength(24)]
        public string UspsPermitNoZip { get; set; }

        [StringLength(24)]
        public string UspsCsscNo { get; set; }

        [StringLength(24)]
        public string UspsCsscProductNo { get; set; }

        [StringLength(24)]
        public string UspsPostageType { get; set; }

        [StringLength(24)]
        public string UspsPaymentMethod { get; set; }

        public DateTime StartDateUtc { get; set; }

        public bool IsPublished { get; set; }

        /// <summary>
        /// Non-nullable, so an unpublished site still carries a value, DateTime.MinValue unless it
        /// is set.
        /// </summary>
        public DateTime PublishedDateUtc { get; set; }

        [StringLength(100)]
        public string PublishedBy { get; set; }

        /// <summary>
        /// Nullable, so a site without a manifest time stores NULL rather than midnight.
        /// </summary>
        public TimeSpan? ManifestExecutionTime { get; set; }

        public virtual Client FkClient { get; set; } = null!;

        /// <summary>
        /// Virtual navigations let EF Core lazy-loading proxies fill these on first access when
        /// that feature is enabled. Otherwise they stay empty until Include or explicit loading
        /// fills them.
        /// </summary>
        public virtual ICollection<ActiveGroup> FkActiveGroups { get; set; } = new List<ActiveGroup>();

        public virtual ICollection<SubClient> FkSubClients { get; set; } = new List<SubClient>();
    }
}

/*
 * Carries one site of a client between a form or grid and the code that saves it: its identity,
 * address, the mailing identifiers under the mail producer and mailer names, and its publish
 * state. StartDateUtc and PublishedDateUtc are required values, while LocalStartDate and
 * LocalPublishedDate are nullable.
 */
namespace ParcelPrep.Web.Domain.Models
{
    /// <summary>
    /// Form and grid model of a site. The Local dates are display values of the UTC ones in TimeZone.
    /// </summary>
    public class SiteVM
    {
        public int? Id { get; set; }
        public int FkClientId { get; set; }
        public string CosmosId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string FullAddress { get; set; }
        public string AddressLineOne { get; set; }
        public string AddressLineTwo { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string FiveDigitZip { get; set; }
        public string FullZip { get; set; }
        public string TimeZone { get; set; }
        public string MailProducerMid { get; set; }
        public string MailProducerCrid { get; set; }
        public string PalletMailerId { get; set; }
        public string SackMailerId { get; set; }
        /// <summary>
        /// IsPublished, PublishedBy and PublishedDateUtc together record whether the site was
        /// published, by whom and when.
        /// </summary>
        public bool IsPublished { get; set; }
        public string PublishedBy { get; set; }
        public DateTime StartDateUtc { get; set; }
        public DateTime PublishedDateUtc { get; set; }
        public DateTime? LocalStartDate { get; set; }
        public DateTime? LocalPublishedDate { get; set; }
    }
}

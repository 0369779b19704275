/*
 * Describes one package's delivery for the delivery summary: site and sub client, tracking number
 * and link, last tracking event, and days to delivery. DeliveryDays is null unless both dates are
 * set. Otherwise it rounds the gap to whole days, halves away from zero, with a floor of 0. For
 * example, processed at 10:00 and delivered at 22:00 two days later is 2.5 days, which becomes 3.
 */
using ParcelPrep.Web.Shared.Models;

namespace ParcelPrep.Web.Domain.Models.Package
{
    public class PackageDeliverySummaryDetailsVM : ServiceTypeDisplayVM
    {
        public int Id { get; set; }
        public string SiteName { get; set; }
        public string SubClientName { get; set; }
        public string SubClientDescription { get; set; }
        public string TrackingNumber { get; set; }
        /// <summary>
        /// Built on each read from the inherited Carrier and the tracking number.
        /// </summary>
        public string TrackingUrl => ParcelPrep.Web.Shared.DisplayModelUtility.GetTrackingUrl(Carrier, TrackingNumber);
        public DateTime? ProcessedDate { get; set; }
        public DateTime? DeliveryDate { get; set; }
        /// <summary>
        /// 0 indicates the package was on the truck after its pickup date and was delivered on day 1
        /// </summary>
        public int? DeliveryDays { get => DeliveryDate.HasValue && ProcessedDate.HasValue ? Math.Max(0, (int)Math.Round((DeliveryDate.Value - ProcessedDate.Value).TotalDays, 0, MidpointRounding.AwayFromZero)) : (int?)null; }
        public DateTime? LastEventDate { get; set; }       
        public string LastEventDescription { get; set; }
        public string LastEventLocation { get; set; }
       
    }
}

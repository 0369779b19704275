/*
 * Holds one package of the detail report: identity, service and label fields, recipient, size and
 * weight, zone, cost and charge, ship and create dates, the fields of one event, and the full list
 * of its events.
 */
namespace ParcelPrep.Web.Domain.Models
{
    /// <summary>
    /// A package of the package detail report with its latest tracking event.
    /// </summary>
    public class PackageDetailVM
    {
        public int Id { get; set; }
        public string PackageIdCosmos { get; set; }
        public string SiteName { get; set; }
        public string SubClientName { get; set; }
        public string TrackingNumber { get; set; }
        public string Carrier { get; set; }
        public string ServiceType { get; set; }
        /// <summary>
        /// ServiceTypeDisplay is set alongside ServiceType and is not derived from it here.
        /// </summary>
        public string ServiceTypeDisplay { get; set; }
        public string PackageContainerType { get; set; }
        public string OutputLabelType { get; set; }
        public string ToName { get; set; }
        public string ToFirm { get; set; }
        public string ToAddressLine1 { get; set; }
        public string ToAddressLine2 { get; set; }
        public string ToCity { get; set; }
        public string ToState { get; set; }
        public string ToZip5 { get; set; }
        public decimal WeightInOunces { get; set; }
        public decimal Length { get; set; }
        public decimal Width { get; set; }
        public decimal Height { get; set; }
        public int Zone { get; set; }
        public decimal Cost { get; set; }
        public decimal Charge { get; set; }
        /// <summary>
        /// ShipDate is kept as text, unlike the DateTime LocalCreateDateCosmos.
        /// </summary>
        public string ShipDate { get; set; }
        public DateTime LocalCreateDateCosmos { get; set; }
        /// <summary>
        /// EventDate is nullable, so it can stay null when no event has been filled in.
        /// </summary>
        public DateTime? EventDate { get; set; }
        public string EventDescription { get; set; }
        public string EventLocation { get; set; }
        public string Base64Label { get; set; }
        /// <summary>
        /// Starts as an empty list, so a package with no events yields an empty list, not null,
        /// unless something assigns null.
        /// </summary>
        public List<PackageDetailEventsVM> PackageDetailEventsVM { get; set; } = new List<PackageDetailEventsVM>();
    }
}

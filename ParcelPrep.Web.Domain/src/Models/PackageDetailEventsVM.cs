namespace ParcelPrep.Web.Domain.Models
{
    /// <summary>
    /// One tracking or processing event of a package, with its time in the site's zone.
    /// </summary>
    public class PackageDetailEventsVM
    {
        public string EventCode { get; set; }
        public DateTime? EventDate { get; set; }
        public DateTime? LocalEventDate { get; set; }
        public string EventDescription { get; set; }
        public string EventLocation { get; set; }
        public PackageDetailEventType EventType { get; set; }
        public string Status { get; set; }
    }
}

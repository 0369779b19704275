namespace ParcelPrep.Web.Domain.Models.Package
{
    /// <summary>
    /// A USPS label that was printed but never scanned.
    /// </summary>
    public class UspsUnusedLabelExportVM
    {
        public string TrackingNumber { get; set; }
        public string ServiceType { get; set; }
        public string SubClientName { get; set; }
        public string ToName { get; set; }
        public string ToZip5 { get; set; }
        public DateTime ProcessedDate { get; set; }
    }
}

namespace ParcelPrep.Web.Domain.Models.Package
{
    /// <summary>
    /// Export row for one package's delivery time.
    /// </summary>
    public class PackageDeliverySummaryExportVM
    {
        public string SubClientName { get; set; }
        public string Carrier { get; set; }
        public string ServiceType { get; set; }
        public string TrackingNumber { get; set; }
        public DateTime? ProcessedDate { get; set; }
        public DateTime? DeliveryDate { get; set; }
        /// <summary>
        /// 0 indicates the package was on the truck after its pickup date and was delivered on day 1
        /// </summary>
        public int? DeliveryDays { get => DeliveryDate.HasValue && ProcessedDate.HasValue ? Math.Max(0, (int)Math.Round((DeliveryDate.Value - ProcessedDate.Value).TotalDays, 0, MidpointRounding.AwayFromZero)) : (int?)null; }
        /// <summary>
        /// Null when there is no tracking event.
        /// </summary>
        public DateTime? LastEventDate { get; set; }
        public string LastEventDescription { get; set; }
        public string LastEventLocation { get; set; }
    }
}

namespace ParcelPrep.Web.Domain.Models
{
    /// <summary>
    /// Publishes a client from a start date, optionally turning on package imports and publishing.
    /// </summary>
    public class ClientPublishRequest
    {
        public int ClientId { get; set; }
        public bool EnablePackageImports { get; set; }
        public bool EnablePublishing { get; set; }
        public DateTime LocalStartDate { get; set; }
        public string PublishedBy { get; set; }
    }
}

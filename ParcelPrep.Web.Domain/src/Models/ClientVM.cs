namespace ParcelPrep.Web.Domain.Models
{
    /// <summary>
    /// Form and grid model for a client. The Local dates are display values of the UTC ones.
    /// </summary>
    public class ClientVM
    {
        public int? Id { get; set; }
        public string CosmosId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool? IsPublished { get; set; }
        public string PublishedBy { get; set; }
        public DateTime StartDateUTC { get; set; }
        public DateTime PublishedDateUtc { get; set; }
        public DateTime? LocalStartDate { get; set; }
        public DateTime? LocalPublishedDate { get; set; }
    }
}

namespace ParcelPrep.Web.Domain.Models.Orders
{
    /// <summary>
    /// Asks for, creates or updates orders of a client, site and sub client in a date range.
    /// </summary>
    public class OrderRequest
    {
        public int? Id { get; set; }
        public string ClientName { get; set; }
        public string SiteName { get; set; }
        public string SubClientName { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public OrderVM Order { get; set; }
        public List<OrderVM> Orders { get; set; } = new List<OrderVM>();
    }
}

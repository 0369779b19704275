namespace ParcelPrep.Web.Domain.Models.OrderIntegrations
{
    /// <summary>
    /// A job of an invoice read from the order system.
    /// </summary>
    public class PsvJobSyncVM
    {
        public int Id { get; set; }
        public int JobId { get; set; }
        public string JobType { get; set; }
        public int JobIndex { get; set; }
        public string Description { get; set; }
        public string ProductionLocationName { get; set; }
        public int QuantityOrdered { get; set; }
    }
}

namespace ParcelPrep.Web.Domain.Models
{
    /// <summary>
    /// One event of a rate estimate group.
    /// </summary>
    public class RateEstimateEventsVM
    {
        public int Id { get; set; }
        public string Message { get; set; }
        public string Status { get; set; }
        public DateTime CreateDateUtc { get; set; }
        public DateTime LocalCreatedDate { get; set; }
    }
}

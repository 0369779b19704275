namespace ParcelPrep.Web.Domain.Models
{
    /// <summary>
    /// Asks for the results file of a rate estimate group.
    /// </summary>
    public class RateEstimateDownloadRequest
    {
        public int RateEstimateGroupId { get; set; }
    }
}

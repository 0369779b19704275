namespace ParcelPrep.Web.Domain.Models
{
    /// <summary>
    /// The rates offered for one package.
    /// </summary>
    public class SingleRateResponse
    {
        public List<RateEstimateResponse> RateEstimates { get; set; } = new List<RateEstimateResponse>();
    }
}

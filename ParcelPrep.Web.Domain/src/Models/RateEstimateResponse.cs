/*
 * Plain row for one rate offer: carrier, service and its description, container and rate type,
 * cost, charge, zone, an optional USPS cubic tier and delivery estimate, and cheapest and fastest
 * flags.
 */
namespace ParcelPrep.Web.Domain.Models
{
    /// <summary>
    /// One rate offered for a package by a carrier service.
    /// </summary>
    public class RateEstimateResponse
    {
        public string Carrier { get; set; }
        public string ServiceType { get; set; }
        public string ServiceTypeDescription { get; set; }
        public string PackageContainerType { get; set; }
        public string RateType { get; set; }
        public decimal Cost { get; set; }
        public decimal Charge { get; set; }
        public int Zone { get; set; }
        public decimal? UspsCubicTier { get; set; }
        public DateTime? EstimatedDelivery { get; set; }
        public bool IsCheapest { get; set; }
        public bool IsFastest { get; set; }
    }
}

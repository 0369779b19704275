using ParcelPrep.Web.Shared.Models;

namespace ParcelPrep.Web.Domain.Models
{
    /// <summary>
    /// A rate estimate group row of the rate estimate grid.
    /// </summary>
    public class RateEstimateManagementGridVM : ServiceTypeDisplayVM
    {
        public int Id { get; set; }
        public string Description { get; set; }
        public string ServiceLevel { get; set; }
        /// <summary>
        /// The service level when one was chosen, otherwise the service type's display name.
        /// </summary>
        public string Service => string.IsNullOrEmpty(ServiceLevel) ? ServiceTypeDisplay : ServiceLevel;
        public string PackageContainerType { get; set; }
        public string PackageContainerTypeDisplay { get; set; }
        public string OutputFileName { get; set; }
        public int TotalEstimateCount { get; set; }
        public decimal TotalEstimateCost { get; set; }
        public DateTime CreateDateUtc { get; set; }
        public DateTime LocalCreateDate { get; set; }
    }
}

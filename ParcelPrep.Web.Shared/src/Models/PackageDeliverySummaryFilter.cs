/*
 * Date range filter with an acceptance-scan switch and a changed flag; Validate defers to the
 * range's start-not-after-end check.
 */
namespace ParcelPrep.Web.Shared.Models
{
    public class PackageDeliverySummaryFilter
    {
        public DateRange dateRange { get; set; } = new();
        public bool UseAcceptanceScan { get; set; } = false;
        public bool filterChanged { get; set; } = false;
        public (bool isValid, string message) Validate()
        {
            return dateRange.ValidateDaysRange();
        }
    }
}

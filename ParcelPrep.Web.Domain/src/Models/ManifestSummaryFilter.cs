/*
 * Holds a manifest summary date range together with a flag for a changed filter.
 */
using ParcelPrep.Web.Shared.Models;

namespace ParcelPrep.Web.Domain.Models
{
    public class ManifestSummaryFilter
    {
        public bool filterChanged { get; set; }
        public DateRange dateRange { get; set; } = new DateRange();

        public (bool, string) Validate()
        {
            // Delegates to the date range; if dateRange has been set to null, this throws.
            return dateRange.ValidateDaysRange();
        }
    }
}

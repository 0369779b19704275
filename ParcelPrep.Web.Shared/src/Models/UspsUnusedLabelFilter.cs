/*
 * Date range filter with a changed flag; Validate returns the range's start-not-after-end check.
 */
namespace ParcelPrep.Web.Shared.Models
{
    public class UspsUnusedLabelFilter
    {
        public DateRange dateRange { get; set; } = new();
        public bool filterChanged { get; set; } = false;

        public (bool isValid, string message) Validate()
        {
            return dateRange.ValidateDaysRange();
        }
    }

}

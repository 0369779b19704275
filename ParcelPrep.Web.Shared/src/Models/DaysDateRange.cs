/*
 * Date range that ends at the last tick of today in local time and starts DaysRange days before
 * today's midnight; DaysRange defaults to 14.
 */
namespace ParcelPrep.Web.Shared.Models
{
    public class DaysDateRange : DateRange
    {
        public int DaysRange { get; set; }

        public DaysDateRange()
            : this(14) { }

        public DaysDateRange(int daysRange)
        {
            DaysRange = daysRange;
            
            this.EndDate = DateTime.Now.Date.AddDays(1).AddTicks(-1);
            this.StartDate = EndDate.Date.AddDays(-DaysRange);
        }
    }
}

using System;

namespace ParcelPrep.Web.Domain.Models
{
    /// <summary>
    /// Extra validation logic to date range selections to ensure
    /// the dates do not exceed a specified amount (DaysRange)
    /// </summary>
    public class LimitedDateRange
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }

        /// <summary>
        /// Defaults to 1, so only ranges of at most one day pass unless a caller widens it.
        /// </summary>
        public int DaysRange { get; set; } = 1;

        /// <summary>
        /// Returns (true, empty string) when the range is valid, otherwise false and a message for
        /// the user.
        /// </summary>
        public (bool, string) ValidateDaysRange()
        {
            var result = true;
            var message = string.Empty;

            // An equal start and end passes, giving a zero-day range.
            if (StartDate > EndDate)
            {
                result = false;
                message = "The start date needs to be on or before end date.";
            }
            else if (EndDate.Subtract(StartDate).TotalDays > DaysRange)
            {
                result = false;
                message = $"The date range is limited to {DaysRange} days.";
            }

            return (result, message);
        }
    }
}

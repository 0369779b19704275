/*
 * Holds a start and end date and checks that the start is not after the end.
 */
namespace ParcelPrep.Web.Shared.Models
{
    public class DateRange
    {
        /// <summary>
        /// Initializers run in order, so StartDate is read first and the default pair passes
        /// validation.
        /// </summary>
        public DateTime StartDate { get; set; } = DateTime.UtcNow;
        public DateTime EndDate { get; set; } = DateTime.UtcNow;

        public (bool isValid, string message) ValidateDaysRange()
        {
            var isValid = true;
            var message = string.Empty;

            // Strict comparison, so equal dates pass.
            if (StartDate > EndDate)
            {
                isValid = false;
                message = "The start date needs to be on or before end date.";
            }

            return (isValid, message);
        }
    }
}

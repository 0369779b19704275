/*
 * Carries the recipient fields shown for each row, an IsFailure flag beside Status and Message,
 * and the event list.
 */
namespace ParcelPrep.Web.Domain.Models
{
    /// <summary>
    /// One package of an import, with its latest status and events.
    /// </summary>
    public class ImportPackageResultVM
    {
        /// <summary>
        /// Id is the integer key; PackageIdCosmos is kept as a separate string.
        /// </summary>
        public int Id { get; set; }
        public string PackageIdCosmos { get; set; }
        public string TrackingNumber { get; set; }
        public string ToName { get; set; }
        public string ToAddressLine1 { get; set; }
        public string ToCity { get; set; }
        public string ToState { get; set; }
        public string ToZip5 { get; set; }
        public string Status { get; set; }
        public string Message { get; set; }
        public bool IsFailure { get; set; }
        public string LocalCreatedDate { get; set; }
        /// <summary>
        /// Events starts as an empty list, so callers can iterate or add without a null check.
        /// </summary>
        public List<ImportPackageEventsVM> Events { get; set; } = new List<ImportPackageEventsVM>();
    }
}

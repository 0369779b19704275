/*
 * Carries one pickup event's status and description, with its UTC creation time and a separately
 * set local date.
 */
namespace ParcelPrep.Web.Domain.Models
{
    /// <summary>
    /// One event of a pickup.
    /// </summary>
    public class PickupViewEventVM
    {
        public int Id { get; set; }
        public string Status { get; set; }
        public string Description { get; set; }
        public DateTime CreateDateUtc { get; set; }
        /// <summary>
        /// Nothing in this class derives this from CreateDateUtc.
        /// </summary>
        public DateTime LocalEventDate { get; set; }
    }
}

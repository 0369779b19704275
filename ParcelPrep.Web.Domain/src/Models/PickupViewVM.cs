/*
 * Holds one pickup for display: carrier and contact, the pickup address, request number and point,
 * total weight, cost and charge, the local dates, the sub client's zone name and the events.
 */
namespace ParcelPrep.Web.Domain.Models
{
    /// <summary>
    /// A scheduled pickup with its events, times shown in the sub client's zone.
    /// </summary>
    public class PickupViewVM
    {
        public int Id { get; set; }
        public string PickupIdCosmos { get; set; }
        public string Carrier { get; set; }
        public string CompanyName { get; set; }
        public string ContactName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Address1 { get; set; }
        public string Room { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip5 { get; set; }
        public string Urbanization { get; set; }
        public string PickupRequestNumber { get; set; }
        public string PickupPoint { get; set; }
        public decimal TotalWeightInPounds { get; set; }
        public decimal Cost { get; set; }
        public decimal Charge { get; set; }
        /// <summary>
        /// DateTime carries no offset here, so these Local dates make sense only together with
        /// SubClientTimeZone.
        /// </summary>
        public DateTime LocalPickupDate { get; set; }
        public DateTime LocalPickupReadyDate { get; set; }
        public DateTime LocalPickupCloseDate { get; set; }
        /// <summary>
        /// Nullable, so a pickup that was never cancelled holds null.
        /// </summary>
        public DateTime? LocalCancelDate { get; set; }
        public string SubClientTimeZone { get; set; }
        /// <summary>
        /// Starts empty rather than null.
        /// </summary>
        public List<PickupViewEventVM> Events { get; set; } = new List<PickupViewEventVM>();
    }
}

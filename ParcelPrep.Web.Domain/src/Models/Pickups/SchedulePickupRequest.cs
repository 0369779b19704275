/*
 * Collects what a pickup scheduling form submits: carrier and facility, pickup address and
 * contact, total weight, package counts per service, and the pickup date with its ready and close
 * times. The error messages on the required fields are the texts shown when validation fails.
 * Packages and PickupDateInfo start as new empty objects, so a new request never holds null for
 * either.
 */
using System.ComponentModel.DataAnnotations;
namespace ParcelPrep.Web.Domain.Models.Pickups
{
    public class SchedulePickupRequest
    {
        /// <summary>
        /// Unlike Carrier, the facility carries no validation attribute.
        /// </summary>
        public string ClientConsolidationFacility { get; set; }
        [Required(ErrorMessage = "Please select a valid carrier")]
        public string Carrier { get; set; }
        #region ***From Information**
        public string CompanyName { get; set; }
        [Required(ErrorMessage = "Please enter a valid first name")]
        public string FirstName { get; set; }
        [Required(ErrorMessage = "Please enter a valid last name")]
        public string LastName { get; set; }
        [Required(ErrorMessage = "Please enter a valid address 1")]
        public string AddressLine { get; set; }
        public string Room { get; set; }
        public string Floor { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Urbanization { get; set; }
        public string Zip5 { get; set; }
        public string CountryCode { get; set; }
        public bool ResidentialIndicator { get; set; }
        [Required(ErrorMessage = "Please select a valid pickup point")]
        public string PickupPoint { get; set; }
        [Required(ErrorMessage = "Please enter a valid phone number")]
        public string Phone { get; set; }
        public string PhoneExt { get; set; }
        public string Email { get; set; }
        #endregion

        #region ***Package Information***
        /// <summary>
        /// Nullable, so a missing weight stays null and fails Required instead of holding 0.
        /// </summary>
        [Required(ErrorMessage = "Please enter a valid weight")]
        [Range(0, 99999, ErrorMessage = "Please enter a number between 0 and 100000")]
        public decimal? TotalWeightInPounds { get; set; }
        public List<SchedulePickupPackage> Packages { get; set; } = new List<SchedulePickupPackage>();
        #endregion ***End Package Information***
        public SchedulePickupDateInfo PickupDateInfo { get; set; } = new SchedulePickupDateInfo();
    }
    /// <summary>
    /// The ready and close times are required strings. The ready and close dates beside them are
    /// optional and not validated.
    /// </summary>
    public class SchedulePickupDateInfo
    {
        [Required(ErrorMessage = "Please enter a valid pickup date")]
        public DateTime? PickupDate { get; set; }
        [Required(ErrorMessage = "Please enter a pickup ready time")]
        public string PickupReadyTime { get; set; }
        public DateTime? PickupReadyDate { get; set; }
        [Required(ErrorMessage = "Please enter a pickup close time")]
        public string PickupCloseTime { get; set; }
        public DateTime? PickupCloseDate { get; set; }
    }
    public class SchedulePickupPackage
    {
        public string ServiceType { get; set; }
        public string ServiceTypeDisplay { get; set; }
        /// <summary>
        /// Nullable with no validation, so a package line may arrive without a quantity.
        /// </summary>
        public int? Quantity { get; set; }

    }
}

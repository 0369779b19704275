using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Web.Shared.Models
{
    public class PickupAddressVM
    {
        /// <summary>
        /// Required treats empty and whitespace-only text as missing, so the null! default fails
        /// until a name is entered.
        /// </summary>
        [Required(ErrorMessage = "First Name is required")]
        public string FirstName { get; set; } = null!;

        [Required(ErrorMessage = "Last Name is required")]
        public string LastName { get; set; } = null!;
        public bool IsResidential { get; set; }
        /// <summary>
        /// Email and Room carry no annotations, so any value, including none, passes.
        /// </summary>
        public string? Email { get; set; }
        public string? Room { get; set; }

        /// <summary>
        /// From Contact name
        /// </summary> 
        [Required(ErrorMessage = "From Name is required")]
        [StringLength(120)]
        public string? FromName { get; set; }

        /// <summary>
        /// From Company name
        /// </summary> 
        [StringLength(120)]
        public string? FromFirm { get; set; }

        /// <summary>
        /// From address line1
        /// </summary> 
        [Required(ErrorMessage = "From Address Line 1 is required")]
        [StringLength(120)]
        public string? FromAddressLine1 { get; set; }

        /// <summary>
        /// From Address Line2
        /// </summary> 
        [StringLength(120)]
        public string? FromAddressLine2 { get; set; }

        /// <summary>
        /// From City 
        /// </summary> 
        [Required(ErrorMessage = "From City is required")]
        [StringLength(120)]
        public string? FromCity { get; set; }

        /// <summary>
        /// From States
        /// </summary> 
        [Required(ErrorMessage = "From State is required")]
        [StringLength(2)]
        public string? FromState { get; set; }

        /// <summary>
        /// From Zip5
        /// </summary> 
        [Required(ErrorMessage = "From Zip 5 is required")]
        [StringLength(5)]
        public string? FromZip5 { get; set; }

        /// <summary>
        /// From Zip4
        /// </summary> 
        [StringLength(4)]
        public string? FromZip4 { get; set; }

        /// <summary>
        /// From Phone
        /// </summary> 
        [StringLength(24)]
        [Required(ErrorMessage = "Phone number is required")]
        public string? FromPhone { get; set; }


        /// <summary>
        /// Plain flag with no validation; false unless set.
        /// </summary>
        public bool IsDefault { get; set; }
    }
}

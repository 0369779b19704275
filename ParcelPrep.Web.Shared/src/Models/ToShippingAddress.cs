/*
 * Recipient address form model with a length limit on each field. Name and firm can each stand in
 * for the other: RequiredIfOtherEmpty on both fails only when both are empty, and then it flags
 * each of the two fields.
 */
using ParcelPrep.Web.Shared.Attributes;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Web.Shared.Models
{
    /// <summary>
    /// To shpping address model
    /// </summary>
    public class ToShippingAddress
    {
        /// <summary>
        /// The ErrorMessage here is replaced by the attribute's own text built from the DisplayName
        /// values. When both are empty, this field gets "To Name requires a value when To Firm is
        /// missing".
        /// </summary>
        [RequiredIfOtherEmpty(nameof(ToFirm), ErrorMessage = "To Firm is required when to name is not used")]
        [StringLength(120)]
        [DisplayName("To Name")]
        public string? ToName { get; set; }

        [StringLength(120)]
        [RequiredIfOtherEmpty(nameof(ToName), ErrorMessage = "Name is required when to firm is not used")]
        [DisplayName("To Firm")]
        public string? ToFirm { get; set; }

        [Required(ErrorMessage = "To Address Line 1 is required")]
        [StringLength(120)]
        public string? ToAddressLine1 { get; set; }

        [StringLength(120)]
        public string? ToAddressLine2 { get; set; }

        [Required(ErrorMessage = "To City is required")]
        [StringLength(120)]
        public string? ToCity { get; set; }

        [Required(ErrorMessage = "To State is required")]
        [StringLength(2)]
        public string? ToState { get; set; }

        [Required(ErrorMessage = "To Zip 5 is required")]
        [StringLength(5)]
        public string? ToZip5 { get; set; }

        [StringLength(4)]
        public string? ToZip4 { get; set; }

        [StringLength(24)]
        public string? ToPhone { get; set; }

        /// <summary>
        /// Email is optional but capped at 80 characters.
        /// </summary>
        [StringLength(80)]
        public string? ToEmailAddress { get; set; }

        public bool ToIsResidential { get; set; }
        public bool ToIsPoBox { get; set; }
        public bool ToIsOrmd { get; set; }

    }
}

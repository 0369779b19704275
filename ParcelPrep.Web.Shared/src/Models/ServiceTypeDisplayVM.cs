/*
 * Carrier and service type with display strings. CarrierDisplay is recomputed from Carrier by
 * DisplayModelUtility on each read, while ServiceTypeDisplay is set separately.
 */
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Web.Shared.Models
{
    public class ServiceTypeDisplayVM
    {
        [Required(ErrorMessage = "Please provide a valid carrier")]
        public string? Carrier { get; set; }

        public string? CarrierDisplay { get { return DisplayModelUtility.GetCarrierDisplayValue(Carrier); } }

        [Required(ErrorMessage = "Please select a valid service type")]
        public string ServiceType { get; set; } = null!;

        public string? ServiceTypeDisplay { get; set; }
    }
}

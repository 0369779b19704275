/*
 * Identifies a scheduled pickup to cancel by facility, carrier, confirmation number and date.
 * Every field except SqlId is marked required.
 */
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Web.Domain.Models.Pickups
{
    public class CancelPickupRequest
    {
        public int SqlId { get; set; }
        [Required]
        public string ClientConsolidationFacility { get; set; }
        [Required]
        public string Carrier { get; set; }
        [Required]
        public string PickupConfirmationNumber { get; set; }
        [Required]
        public DateTime PickupDate { get; set; }
    }
}

/*
 * One row of a pickup grid: status, sub client, carrier, request number, pickup point, and the
 * pickup, ready and close dates.
 */
namespace ParcelPrep.Web.Domain.Models.Pickups
{
    public class PickupGridItemVM
    {
        public int Id { get; set; }
        public string Status { get; set; }
        public string SubClientDescription { get; set; }
        public string Carrier { get; set; }

        public string PickupRequestNumber { get; set; }
        public string PickupPoint { get; set; }
        public DateTime PickupDate { get; set; }
        public DateTime PickupReadyDate { get; set; }
        public DateTime PickupCloseDate { get; set; }

    }
}

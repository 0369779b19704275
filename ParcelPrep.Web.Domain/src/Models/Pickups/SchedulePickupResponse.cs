using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Models.Pickups
{
    /// <summary>
    /// Result of scheduling a pickup, with the carrier's request number.
    /// </summary>
    public class SchedulePickupResponse : BaseResponse
    {
        public string PickupRequestNumber { get; set; }
    }
}

/*
 * Adds the pickup request number to the fields of BaseResponse.
 */
using DaldeZoCore.Common.Models;
namespace ParcelPrep.Web.Domain.Models.Pickups
{
    public class CancelPickupResponse : BaseResponse
    {
        public string PickupRequestNumber { get; set; }
    }
}

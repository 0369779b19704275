/*
 * Declares scheduling and cancelling pickups with their own response types, an IQueryable pickup
 * grid per sub client over a caller-supplied ReportsDbContext, and viewing one pickup by id, sub
 * client and site.
 */
using ParcelPrep.Reports.Data;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.Pickups;
using System.Linq;
using System.Threading.Tasks;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Interfaces
{
    public interface IPickupProcessor
    {
        Task<CancelPickupResponse> CancelPickup(CancelPickupRequest request);
        Task<SchedulePickupResponse> SchedulePickup(SchedulePickupRequest request);
        Task<IQueryable<PickupGridItemVM>> GetPickups(ReportsDbContext ctx, string subClientName);
        Task<IResult<PickupViewVM>> ViewPickup(int Id, string subClientName, string siteName);
    }
}

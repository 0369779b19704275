/*
 * Declares service type reads and writes; every read takes isContainerType first, and the writes
 * return a bare Task with no result to check.
 */
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared.Models;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Interfaces
{
    /// <summary>
    /// Carrier service types and their display names.
    /// </summary>
    public interface IServiceTypeProcessor
    {
        /// <summary>
        /// carrier defaults to null, so callers may omit it; the lookup maps strings to strings.
        /// </summary>
        Task<IResult<Dictionary<string, string>>> GetServiceTypeLookup(bool isContainerType, string carrier = null);
        Task<IResult<IEnumerable<ServiceTypeVM>>> GetServiceTypes(bool isContainerType);
        Task<IResult<ServiceTypeVM>> GetServiceType(bool isContainerType, string carrier, string serviceType);
        Task UpdateServiceTypeDisplay(ServiceTypeDisplayVM serviceTypeDisplayVM);
        Task UpdateServiceType(List<Package> packages);
        Task UpdateServiceTypeDisplayForDashboard(IEnumerable<ServiceTypeDisplayVM> serviceTypeDisplayVMs);
        /// <summary>
        /// UpdateServiceTypeDisplay has one overload for a single view model and one for a
        /// sequence.
        /// </summary>
        Task UpdateServiceTypeDisplay(IEnumerable<ServiceTypeDisplayVM> serviceTypeDisplayVMs);
    }
}

/*
 * Adds ServiceType reads split by an isContainerType flag, with one narrowed by carrier and
 * service type strings, plus a parameterless USPS read.
 */
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface IServiceTypeRepository : IBaseRepository<ServiceType>
    {
        Task<IEnumerable<ServiceType>> GetServiceTypes(bool isContainerType);
        Task<ServiceType> GetServiceType(bool isContainerType, string carrier, string serviceType);
        Task<IEnumerable<ServiceType>> GetEnabledUspsServiceTypes();
    }
}

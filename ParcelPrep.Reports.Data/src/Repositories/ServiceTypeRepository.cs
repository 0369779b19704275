/*
 * Looks up service types through the base QueryAsync by container flag, by container flag plus
 * carrier and type, or as the enabled USPS entries.
 */
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Reports.Data.Interfaces;

namespace ParcelPrep.Reports.Data.Repositories;

public class ServiceTypeRepository : BaseRepository<ServiceType>, IServiceTypeRepository
{
    public ServiceTypeRepository(IReportsDbContextFactory factory, ILogger<ServiceTypeRepository> logger) : base(factory, logger)
    {
    }

    public async Task<IEnumerable<ServiceType>> GetServiceTypes(bool isContainerType)
    {
        return await QueryAsync(x => x.IsContainerType == isContainerType);
    }

    public async Task<ServiceType> GetServiceType(bool isContainerType, string carrier, string serviceType)
    {
        // Loads every type for the flag and matches carrier and type in memory. Returns an empty
        // new ServiceType instead of null when none match, and the first one when several match.
        return (await GetServiceTypes(isContainerType)).FirstOrDefault(s => s.Carrier == carrier && s.Type == serviceType)
            ?? new ServiceType();
    }

    public async Task<IEnumerable<ServiceType>> GetEnabledUspsServiceTypes()
    {
        return await QueryAsync(x => x.IsEnabled == true && x.Carrier == "USPS");
    }
}

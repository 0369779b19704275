/*
 * Looks up a subclient's field mappings for one integration type. It uses the explicit constructor
 * to pass the factory and logger to BaseRepository.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

namespace ParcelPrep.Reports.Data.Repositories;

public class IntegrationFieldMappingRepository : BaseRepository<IntegrationFieldMapping>, IIntegrationFieldMappingRepository
{
    public IntegrationFieldMappingRepository(IReportsDbContextFactory factory, ILogger<IntegrationFieldMappingRepository> logger) : base(factory, logger)
    {
    }

    public async Task<List<IntegrationFieldMapping>> GetIntegrationFieldMappingsBySubclientIdAndIntegrationType(int subClientId, IntegrationType integrationType)
    {
        using var context = factory.CreateDbContext();
        // Both the subclient id and the integration type must match. A pair with no mappings
        // returns an empty list.
        return await context.IntegrationFieldMappings.Where(i => i.FkSubClientId == subClientId && i.IntegrationType == integrationType).ToListAsync() ?? new();
    }
}

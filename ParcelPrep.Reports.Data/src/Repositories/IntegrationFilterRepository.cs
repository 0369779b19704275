/*
 * Loads the integration filters for one subclient and integration type, each with its filter
 * values eager-loaded, using a context that is created and disposed within the call.
 */
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

namespace ParcelPrep.Reports.Data.Repositories
{
    public class IntegrationFilterRepository : BaseRepository<IntegrationFilter>, IIntegrationFilterRepository
    {
        public IntegrationFilterRepository(IReportsDbContextFactory factory, ILogger<IntegrationFilterRepository> logger)
            : base(factory, logger) { }
        public async Task<List<IntegrationFilter>> GetIntegrationFiltersBySubclientIdAndIntegrationType(int subClientId, IntegrationType integrationType)
        {
            using var context = factory.CreateDbContext();
            // Both enum sides are cast to int so the match is made on the numeric value; when no
            // filter matches, the result is an empty list.
            return await context.IntegrationFilters.Include(i => i.FkIntegrationFilterValues).Where(i => i.FkSubClientId == subClientId && (int)i.IntegrationType == (int)integrationType).ToListAsync() ?? new();
        }
    }
}

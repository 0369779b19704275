/*
 * Reads integration settings for a subclient and integration type, with their setting values
 * eager-loaded, either as one named setting or as the whole set; each method opens and disposes
 * its own context.
 */
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

namespace ParcelPrep.Reports.Data.Repositories
{
    public class IntegrationSettingRepository : BaseRepository<IntegrationSetting>, IIntegrationSettingRepository
    {
        public IntegrationSettingRepository(IReportsDbContextFactory factory, ILogger<IntegrationSettingRepository> logger)
            : base(factory, logger) { }
        public async Task<IntegrationSetting> GetIntegrationSettingBySubclientIdAndIntegrationType(int subClientId, IntegrationType integrationType, string setting)
        {
            using var context = factory.CreateDbContext();
            // Matches on subclient, integration type (compared as int) and the exact setting name;
            // with no match a new empty IntegrationSetting is returned instead of null, so a
            // missing setting shows only in its contents.
            return await context.IntegrationSettings.Include(i => i.FkIntegrationSettingValues).Where(i => i.FkSubClientId == subClientId && (int)i.IntegrationType == (int)integrationType && i.Setting == setting).FirstOrDefaultAsync() ?? new();
        }

        public async Task<List<IntegrationSetting>?> GetIntegrationSettingsBySubclientIdAndIntegrationType(int subClientId, IntegrationType integrationType)
        {
            using var context = factory.CreateDbContext();
            // When nothing matches, the result is an empty list.
            return await context.IntegrationSettings.Include(i => i.FkIntegrationSettingValues).Where(i => i.FkSubClientId == subClientId && (int)i.IntegrationType == (int)integrationType).ToListAsync() ?? new();
        }
    }
}

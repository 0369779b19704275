/*
 * Reads and writes the sync status row kept for each pair of sub-client and sync type. A lookup
 * that finds no row returns a new unsaved status preset with that pair, so callers always get an
 * object back. The setters hand statuses to the inherited UpdateAsync.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ParcelPrep.Reports.Data.Repositories
{
    public class PsvSyncStatusRepository : BaseRepository<PsvSyncStatus>, IPsvSyncStatusRepository
    {
        private readonly ILogger<PsvSyncStatusRepository> logger;
        public PsvSyncStatusRepository(IReportsDbContextFactory factory, ILogger<PsvSyncStatusRepository> logger) : base(factory, logger)
        {
            this.logger = logger;
        }

        public async Task<PsvSyncStatus> GetSyncStatusForSubClientAndType(int subClientId, string type)
        {
            using (ReportsDbContext context = factory.CreateDbContext())
            {
                var result = await context.PsvSyncStatuses.Where(x => x.FkSubClientId == subClientId && x.SyncType == type).FirstOrDefaultAsync();

                // The new object has default values for every field except SyncType and
                // FkSubClientId.
                if(result == null)
                {
                    result = new PsvSyncStatus();
                    result.SyncType = type;
                    result.FkSubClientId = subClientId;
                }

                return result;
            }
        }

        public async Task<PsvSyncStatus> SetSyncStatus(PsvSyncStatus psvSyncStatus)
        {
            return await this.UpdateAsync(psvSyncStatus);
        }

        public async Task<PsvSyncStatus> SetManualSyncRequested(int subClientId, string type)
        {
            // The flag is set on whatever the lookup returned, a stored row or a freshly created
            // one, before it goes to UpdateAsync.
            var entity = await this.GetSyncStatusForSubClientAndType(subClientId, type);
            entity.ManualSyncRequested = true;
            return await this.UpdateAsync(entity);
        }
    }
}

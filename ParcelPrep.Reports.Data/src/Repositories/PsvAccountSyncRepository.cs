/*
 * Stores and reads account sync rows for a sub-client, using a short-lived ReportsDbContext from
 * the factory for each call. Saving takes a batch: rows with a nonzero Id are loaded and
 * overwritten field by field, rows with Id 0 are added as new, and one SaveChangesAsync commits
 * the whole batch. Reads return only rows for one sub-client that are not deleted, not walk-ins
 * and not prospects.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ParcelPrep.Reports.Data.Repositories
{
    public class PsvAccountSyncRepository : BaseRepository<PsvAccountSync>, IPsvAccountSyncRepository
    {
        private readonly ILogger<PsvAccountSyncRepository> logger;

        public PsvAccountSyncRepository(IReportsDbContextFactory factory, ILogger<PsvAccountSyncRepository> logger) : base(factory, logger)
        {
            this.logger = logger;
        }

        public async Task<bool> SavePsvAccountSyncs(List<PsvAccountSync> psvAccountSyncs)
        {

            try
            {

                using (ReportsDbContext context = factory.CreateDbContext())
                {
                    foreach (var psvAccountSync in psvAccountSyncs)
                    {
                        // A nonzero Id marks a row that is already stored, so its tracked copy is
                        // fetched and the incoming values land on that loaded entity instead of
                        // the caller's object being attached.
                        if (psvAccountSync.Id != 0)
                        {
                            var dbPsvAccountSync = context.PsvAccountSyncs.Where(x => x.Id == psvAccountSync.Id).FirstOrDefault();

                            CopyToPsvAccountSync(dbPsvAccountSync, psvAccountSync);

                            context.PsvAccountSyncs.Update(dbPsvAccountSync);
                        }
                        else
                        {
                            context.PsvAccountSyncs.Add(psvAccountSync);
                        }

                    }

                    // Every add and update in the batch goes to the database in this one call, so
                    // if the save fails none of them are written.
                    await context.SaveChangesAsync();

                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and reported to the caller as false, including the one
                // the copy throws when no stored row has the given Id.
                logger.LogError(ex, $"{nameof(SavePsvAccountSyncs)} failed: Message: {ex.Message} | Inner Exception: {ex.InnerException}");
                return false;
            }

        }

        public async Task<List<PsvAccountSync>> GetAllPsvAccountSyncsForSubClient(int subClientId)
        {
            using (ReportsDbContext context = factory.CreateDbContext())
            {
                return await context.PsvAccountSyncs.Where(x => x.FkSubClientId == subClientId && x.IsDeleted == false && x.WalkIn == false && x.Prospect == false).ToListAsync();
            }
        }

        /// <summary>
        /// Copies every field except Id, so the destination keeps its key.
        /// </summary>
        private void CopyToPsvAccountSync(PsvAccountSync destination, PsvAccountSync source)
        {
            destination.AccountId = source.AccountId;
            destination.IsDeleted = source.IsDeleted;
            destination.Created = source.Created;
            destination.Modified = source.Modified;
            destination.WalkIn = source.WalkIn;
            destination.Prospect = source.Prospect;
            destination.AccountStatus = source.AccountStatus;
            destination.FkSubClientId = source.FkSubClientId;
        }

    }
}

/*
 * Reads pickups for reports: one lookup loads a pickup with its events and subclient, filtered by
 * subclient and site names, and two aggregates share a query builder to count past pickups or sum
 * their system charges. Each public method opens and disposes its own context, so the builder's
 * query must run before that method returns.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Threading.Tasks;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Repositories
{
    public class PickupRepository : BaseRepository<Pickup>, IPickupRepository
    {
        public PickupRepository(IReportsDbContextFactory factory, ILogger<PickupRepository> logger) : base(factory, logger)
        {
        }

        /// <summary>
        /// Returns an empty Pickup, not null, when nothing matches; passing "ALL" for either name
        /// turns off that name's filter.
        /// </summary>
        public async Task<Pickup> GetPickupWithEvents(int Id, string subClientName, string siteName)
        {
            using var context = factory.CreateDbContext();
            //Add a where clause for SubClient and Site Name as it would get super slow if they query big tables
            return await context.Pickups.Include(x => x.FkPickupEvents).Include(x => x.FkSubClient).Where(x => x.Id == Id && (x.FkSubClient.Name == subClientName || subClientName == "ALL") && (x.FkSubClient.FkSite.Name == siteName || siteName == "ALL")).FirstOrDefaultAsync() ?? new Pickup();
        }

        public async Task<decimal> GetPickupSystemCharge(int subClientId, string carrier, DateTime lookbackDateUtc)
        {
            using var context = factory.CreateDbContext();
            // Null charges count as zero, though the shared filter already keeps only charges
            // above zero.
            return await GetPastPickups(context, subClientId, carrier, lookbackDateUtc).SumAsync(x => x.SystemCharge ?? 0);
        }

        public async Task<int> GetPastPickupsCount(int subClientId, string carrier, DateTime lookbackDateUtc)
        {
            using var context = factory.CreateDbContext();
            return await GetPastPickups(context, subClientId, carrier, lookbackDateUtc).CountAsync();
        }

        /// <summary>
        /// Keeps a pickup only if its pickup date has passed, it was created after lookbackDateUtc
        /// and none of its events is CANCELLED.
        /// </summary>
        private IQueryable<Pickup> GetPastPickups(ReportsDbContext context, int subClientId, string carrier, DateTime lookbackDateUtc)
        {
            return context.Pickups
                .Where(x => x.FkSubClientId == subClientId && x.Carrier == carrier
                            && x.SystemCharge > 0
                            && !x.FkPickupEvents.Any(y => y.Status == "CANCELLED")
                            && x.PickupDateUtc < DateTime.UtcNow
                            && x.CreateDateUtc > lookbackDateUtc);
        }
    }
}

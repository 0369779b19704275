/*
 * Reads the bins of an active group, including the group's origin bin, through the base query or
 * its own context.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Repositories
{
    public class BinRepository : BaseRepository<Bin>, IBinRepository
    {
        public BinRepository(IReportsDbContextFactory factory, ILogger<BinRepository> logger) : base(factory, logger)
        {
        }

        public async Task<List<Bin>> GetAll(int activeGroupId)
        {
            return await QueryAsync(x => x.FkActiveGroupId == activeGroupId);
        }

        /// <summary>
        /// Picks the most recently created bin in the group whose DestinationType is "ORIGIN", or
        /// null when there is none; exceptions reach the caller.
        /// </summary>
        public async Task<Bin> GetOriginBin(int activeGroupId)
        {
            using var context = factory.CreateDbContext();

            return await context.Bins.Where(x => x.DestinationType == "ORIGIN" && x.FkActiveGroupId == activeGroupId).Select(x => x).OrderByDescending(x => x.CreateDateUtc).FirstOrDefaultAsync();
        }
    }
}

/*
 * Reads bin-to-zip-code mappings scoped to an active group, reusing the base query for lists and
 * its own context for single zip lookups.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Repositories
{
    public class BinMapRepository : BaseRepository<BinMap>, IBinMapRepository
    {
        public BinMapRepository(IReportsDbContextFactory factory, ILogger<BinMapRepository> logger) : base(factory, logger)
        {
        }

        public async Task<List<BinMap>> GetAll(int activeGroupId)
        {
            return await QueryAsync(x => x.FkActiveGroupId == activeGroupId);
        }

        /// <summary>
        /// Returns the zip code of the first bin with this code in the group, or an empty string
        /// when none matches or its ZipCode is null; exceptions are not caught here.
        /// </summary>
        public async Task<string> GetZipCodeByBinCode(int activeGroupId, string binCode)
        {
            using var context = factory.CreateDbContext();

            return (context.BinMaps.Where(c => c.FkActiveGroupId == activeGroupId && c.BinCode == binCode).Select(x => x.ZipCode).FirstOrDefault()) ?? string.Empty;
        }
    }
}

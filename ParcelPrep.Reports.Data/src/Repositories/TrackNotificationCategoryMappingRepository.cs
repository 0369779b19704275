/*
 * Reads and deletes the rows that link a track notification configuration to its categories, keyed
 * by configuration id. Each method opens its own context from the factory and disposes it before
 * returning.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ParcelPrep.Reports.Data.Repositories
{
    public class TrackNotificationCategoryMappingRepository : BaseRepository<TrackNotificationCategoryMapping>, ITrackNotificationCategoryMappingRepository
    {
        public TrackNotificationCategoryMappingRepository(IReportsDbContextFactory factory, ILogger<TrackNotificationCategoryMappingRepository> logger)
            : base(factory, logger)
        {
        }

        public async Task<List<TrackNotificationCategoryMapping>> GetByConfigurationId(int configurationId)
        {
            using (var context = factory.CreateDbContext())
            {
                // Each mapping is loaded with its configuration and its category; an unknown
                // configuration id gives an empty list.
                var mappings = await context.TrackNotificationCategoryMappings
                    .Include(x => x.FkTrackNotificationConfiguration)
                    .Include(x => x.FkTrackNotificationCategory)
                    .Where(x => x.FkTrackNotificationConfigurationId == configurationId)
                    .ToListAsync();

                return mappings ?? new List<TrackNotificationCategoryMapping>();
            }
        }

        public async Task DeleteByConfigurationId(int configurationId)
        {
            using (var context = factory.CreateDbContext())
            {
                // The query is not run here. RemoveRange enumerates it, loading the matching rows
                // into this context and marking each one deleted, and the save then issues the
                // deletes. When nothing matches, the save has nothing to write.
                var mappingsToDelete = context.TrackNotificationCategoryMappings
                    .Where(x => x.FkTrackNotificationConfigurationId == configurationId);

                context.TrackNotificationCategoryMappings.RemoveRange(mappingsToDelete);
                await context.SaveChangesAsync();
            }
        }
    }
}

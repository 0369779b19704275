/*
 * Reads track notification configurations together with their related data. Each method opens its
 * own context from the factory and disposes it when the query finishes, so the returned entities
 * are detached from any context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Repositories
{
    public class TrackNotificationConfigurationRepository : BaseRepository<TrackNotificationConfiguration>, ITrackNotificationConfigurationRepository
    {
        public TrackNotificationConfigurationRepository(IReportsDbContextFactory factory, Microsoft.Extensions.Logging.ILogger<TrackNotificationConfigurationRepository> logger) : base(factory, logger)
        {
        }

        /// <summary>
        /// Loads every configuration with its client and its event-code mappings, and each mapping
        /// carries its notification category.
        /// </summary>
        public async Task<List<TrackNotificationConfiguration>> GetAll()
        {
            using var context = factory.CreateDbContext();
            return await context.TrackNotificationConfigurations
                .Include(x => x.FkClient)
                .Include(x => x.FkCarrierEventCodeMappings)
                .ThenInclude(x => x.FkTrackNotificationCategory)
                .ToListAsync() ?? new List<TrackNotificationConfiguration>();
        }

        /// <summary>
        /// When no configuration has this id, the method returns a new empty instance rather than
        /// null, so a null check alone cannot detect a missing row.
        /// </summary>
        public async Task<TrackNotificationConfiguration> GetById(int id)
        {
            using var context = factory.CreateDbContext();
            // The chain goes from each mapping to its category, back to all of that category's
            // mappings, and then to each of those mappings' carrier event codes. As a result, a
            // category's mapping list is not filtered to this configuration.
            return await context.TrackNotificationConfigurations
                .Include(x => x.FkCarrierEventCodeMappings)
                .ThenInclude(x => x.FkTrackNotificationCategory)
                .ThenInclude(x => x.FkCarrierEventCodeMappings)
                .ThenInclude(x => x.FkCarrierEventCode)
                .FirstOrDefaultAsync(x => x.Id == id) ?? new TrackNotificationConfiguration();
        }
    }
}

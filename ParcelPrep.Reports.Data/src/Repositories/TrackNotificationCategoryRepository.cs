/*
 * Reads track notification categories. GetAll returns the whole table from a context of its own,
 * and GetByName passes an exact name match to the base query helper.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ParcelPrep.Reports.Data.Repositories
{
    public class TrackNotificationCategoryRepository : BaseRepository<TrackNotificationCategory>, ITrackNotificationCategoryRepository
    {
        public TrackNotificationCategoryRepository(IReportsDbContextFactory factory, ILogger<TrackNotificationCategoryRepository> logger)
            : base(factory, logger)
        {

        }

        public async Task<List<TrackNotificationCategory>> GetAll()
        {
            using (var context = factory.CreateDbContext())
            {
                // Loads every category with no filter or sort, so callers get no guaranteed order.
                // The context is disposed once the list is materialised.
                var categories = await context.TrackNotificationCategories.ToListAsync();

                return categories ?? new List<TrackNotificationCategory>();
            }
        }

        public async Task<TrackNotificationCategory> GetByName(string trackNotificationCategoryName)
        {
            return await QueryFirstOrDefaultAsync(x => x.Name == trackNotificationCategoryName);
        }
    }
}

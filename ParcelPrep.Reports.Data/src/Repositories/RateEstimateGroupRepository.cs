/*
 * Reads rate estimate groups and their events, adds events, and looks up a group's time zone
 * through its sub-client. Each method opens its own ReportsDbContext. Except for the lookup by Id,
 * which uses the inherited query helper, the methods catch any exception, log its message and
 * return a fallback instead: an empty list, 0 or the string CENTRAL.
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
    public class RateEstimateGroupRepository : BaseRepository<RateEstimateGroup>, IRateEstimateGroupRepository
    {
        private readonly ILogger<RateEstimateGroupRepository> logger;

        public RateEstimateGroupRepository(IReportsDbContextFactory factory, ILogger<RateEstimateGroupRepository> logger) : base(factory, logger)
        {
            this.logger = logger;
        }

        public async Task<RateEstimateGroup> GetRateEstimateGroupByIdAsync(int id)
        {
            return await QueryFirstOrDefaultAsync(x => x.Id == id);
        }

        public async Task<List<RateEstimateGroup>> GetRateEstimateGroupByNameAsync(string name)
        {
            try
            {
                using (var context = factory.CreateDbContext())
                {
                    // Groups are matched by the name of their sub-client, not by a name of their
                    // own, and come back newest first by CreateDateUtc.
                    return context.RateEstimateGroup.Include(x => x.FkSubClient).Where(x => x.FkSubClient.Name == name).OrderByDescending(x => x.CreateDateUtc).ToList() ?? new List<RateEstimateGroup>();
                }
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message);
                return new List<RateEstimateGroup>();
            }
        }

        public async Task<List<RateEstimateGroupEvent>> ViewRateEstimateGroupEvents(int fkRateEstimateGroupId)
        {
            try
            {
                using (var context = factory.CreateDbContext())
                {
                    // Events for the group are sorted newest first by CreateDateUtc, and a group
                    // with no events gives an empty list.
                    return context.RateEstimateGroupEvent.Where(x => x.FkRateEstimateGroupId == fkRateEstimateGroupId).OrderByDescending(x => x.CreateDateUtc).ToList();
                }
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message);
                return new List<RateEstimateGroupEvent>();
            }
        }

        public async Task<int> InsertRateEstimateGroupEvent(RateEstimateGroupEvent estimateGroupEvent)
        {
            try
            {
                using (var context = factory.CreateDbContext())
                {
                    var entity = await context.RateEstimateGroupEvent.AddAsync(estimateGroupEvent);
                    await context.SaveChangesAsync();

                    // The Id is read from the tracked entry only after SaveChangesAsync has run; a
                    // return of 0 stands for a failed insert.
                    return entity.Entity.Id;
                }
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message);
                return 0;
            }
        }
        
        public async Task<string> GetRateEstimateGroupTimeZone(int fkRateEstimateGroupId)
        {
            try
            {
                using (var context = factory.CreateDbContext())
                {
                    // CENTRAL is returned when no group has this Id, when its sub-client has no
                    // time zone, and on any exception.
                    return context.RateEstimateGroup.Where(x => x.Id == fkRateEstimateGroupId).Select(x => x.FkSubClient.TimeZone).FirstOrDefault() ?? "CENTRAL";
                }
            } catch (Exception ex)
            {
                logger.LogError(ex.Message);
                return "CENTRAL";
            }
        }
    }
}

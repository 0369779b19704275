/*
 * Looks up web job rows and the timing of their events. Lookups by type, or by group name and
 * type, match enabled jobs only. The site-name overload of the EVS manifest query finds the job
 * through GetWebJob with type "EVS" and then calls the id overload. Each event query projects the
 * job into a new WebJob holding only the matching events, then picks the latest CreateDateUtc in
 * memory.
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
    public class WebJobRepository : BaseRepository<WebJob>, IWebJobRepository
    {
        public WebJobRepository(IReportsDbContextFactory factory, Microsoft.Extensions.Logging.ILogger<WebJobRepository> logger) : base(factory, logger)
        {
        }

        /// <summary>
        /// Disabled jobs are excluded. If nothing matches, the result is whatever QueryAsync
        /// returns.
        /// </summary>
        public async Task<List<WebJob>> GetByJobType(string jobType)
        {
            return await QueryAsync(x=>x.JobType == jobType && x.IsEnabled == true);
        }

        public async Task<WebJob> GetWebJob(string jobGroupName, string jobType)
        {
            // If more than one enabled job shares this group name and type, only the first row the
            // query returns is used.
            return await QueryFirstOrDefaultAsync(x => x.JobGroupName == jobGroupName && x.JobType == jobType && x.IsEnabled == true);
        }

        public async Task<DateTime> GetLastCreateDateForCompletedEvsManifest(int webJobId)
        {
            using var context = factory.CreateDbContext();
            // The projection loads only events with status COMPLETED whose message contains
            // ".manifest". When no job has this id, an empty placeholder lets the code below reach
            // DateTime.MinValue.
            var webJob = await context.WebJobs.Include(x => x.FkWebJobEventId).Where(wj => wj.Id == webJobId)
                .Select(wj => new WebJob { FkWebJobEventId = wj.FkWebJobEventId.Where(wje => wje.Status == "COMPLETED" && wje.Message.Contains(".manifest")).ToList() })
                .FirstOrDefaultAsync() ?? new WebJob() { FkWebJobEventId = new List<WebJobEvent>() };

            // For example, manifest events created at 08:00 and 09:30 give 09:30. With no such
            // event, DateTime.MinValue is returned.
            return webJob.FkWebJobEventId.OrderByDescending(wje => wje.CreateDateUtc).FirstOrDefault()?.CreateDateUtc ?? DateTime.MinValue;
        }

        public async Task<DateTime> GetLastCreateDateForCompletedEvsManifest(string siteName)
        {
            using var context = factory.CreateDbContext();
            // The site name is used as the job group name. A missing or disabled EVS job returns
            // DateTime.MinValue without querying any events.
            var wj = await GetWebJob(siteName, "EVS");
            return wj != null ? await GetLastCreateDateForCompletedEvsManifest(wj.Id) : DateTime.MinValue;
        }

        public async Task<DateTime?> GetLastWebJobEventCreateDateByStatus(int webJobId, string status)
        {
            using var context = factory.CreateDbContext();
            var webJob = await context.WebJobs.Include(x => x.FkWebJobEventId).Where(wj => wj.Id == webJobId)
                .Select(wj => new WebJob { FkWebJobEventId = wj.FkWebJobEventId.Where(wje => wje.Status == status).ToList() })
                .FirstOrDefaultAsync() ?? new WebJob() { FkWebJobEventId = new List<WebJobEvent>() };

            // Unlike the manifest query, this returns null, not DateTime.MinValue, when the job
            // does not exist or has no event with this status.
            return webJob?.FkWebJobEventId.OrderByDescending(wje => wje.CreateDateUtc).FirstOrDefault()?.CreateDateUtc;
        }

        public async Task<WebJob> GetOrAddWebJob(WebJob webJob)
        {
            // The match is on group name and type among enabled jobs only. A disabled job with the
            // same pair therefore leads to a new row being inserted.
            var existingWebJob = await GetWebJob(webJob.JobGroupName, webJob.JobType);
            if (existingWebJob != null)
            {
                return existingWebJob;
            }
            await InsertAsync(webJob);
            return webJob;
        }
    }
}

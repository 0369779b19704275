/*
 * Adds WebJob lookups by job type and by group name with type, plus a get-or-add from a WebJob
 * value. The remaining members read create dates: two non-null overloads for completed Evs
 * manifests, keyed by web job id or by site name, and a nullable date for a given event status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface IWebJobRepository : IBaseRepository<WebJob>
    {
        Task<List<WebJob>> GetByJobType(string jobType);
        Task<WebJob> GetWebJob(string jobGroupName, string jobType);
        Task<DateTime> GetLastCreateDateForCompletedEvsManifest(int webJobId);
        Task<DateTime> GetLastCreateDateForCompletedEvsManifest(string siteName);
        Task<DateTime?> GetLastWebJobEventCreateDateByStatus(int webJobId, string status);
        Task<WebJob> GetOrAddWebJob(WebJob webJob);
    }
}

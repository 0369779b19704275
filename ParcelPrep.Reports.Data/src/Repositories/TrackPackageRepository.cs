using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Repositories
{
    public class TrackPackageRepository : BaseRepository<TrackPackage>, ITrackPackageRepository
    {
        public TrackPackageRepository(IReportsDbContextFactory factory, Microsoft.Extensions.Logging.ILogger<TrackPackageRepository> logger) : base(factory, logger)
        {
        }

        public async Task<List<TrackPackage>> GetTrackPackagesByPackageId(int packageId)
        {
            return await QueryAsync(x=> x.FkPackageId == packageId);
        }

        /// <summary>
        /// Packages for one site created at or after lookbackUtc that have no event with status
        /// ALTETRO_EXPORTED. Once that event is written the package drops out, so the event acts
        /// as the export marker.
        /// </summary>
        public async Task<List<TrackPackage>> GetTrackPackagesForAlteTroFileExport(string siteName, DateTime lookbackUtc)
        {
            using var context = factory.CreateDbContext();
            // The site filter goes through the package navigation, so a track package without a
            // package row never matches.
            return await context.TrackPackages.Include(x=> x.FkPackage).Include(y=> y.FkTrackPackageEvents).Where(z=> z.FkPackage.SiteName == siteName && z.CreateDateUtc >= lookbackUtc && !z.FkTrackPackageEvents.Any(a => a.Status == "ALTETRO_EXPORTED")).ToListAsync() ?? new List<TrackPackage>();
        }
    }
}

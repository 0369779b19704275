/*
 * Reads track-container rows for one container. The constructor passes the factory and logger
 * through to the base class.
 */
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ParcelPrep.Reports.Data.Repositories
{
    public class TrackContainerRepository : BaseRepository<TrackContainer>, ITrackContainerRepository
    {
        public TrackContainerRepository(IReportsDbContextFactory factory, ILogger<TrackContainerRepository> logger)
            : base(factory, logger)
        {

        }

        public async Task<List<TrackContainer>> GetTrackContainersByContainerId(int containerId)
        {
            // Every row whose container foreign key equals the given id comes back in one list.
            return await QueryAsync(x => x.FkContainerId == containerId);
        }
    }
}

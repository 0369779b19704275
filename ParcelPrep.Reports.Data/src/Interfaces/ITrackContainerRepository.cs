/*
 * Adds a read of the TrackContainer rows for one container id.
 */
using ParcelPrep.Reports.Data.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface ITrackContainerRepository : IBaseRepository<TrackContainer>
    {
        Task<List<TrackContainer>> GetTrackContainersByContainerId(int containerId);
    }
}

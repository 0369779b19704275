/*
 * Adds TrackNotificationCategoryMapping access by configuration id: a read of its mappings, and a
 * delete of them that returns no value.
 */
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface ITrackNotificationCategoryMappingRepository : IBaseRepository<TrackNotificationCategoryMapping>
    {
        Task<List<TrackNotificationCategoryMapping>> GetByConfigurationId(int configurationId);
        Task DeleteByConfigurationId(int configurationId);
    }
}

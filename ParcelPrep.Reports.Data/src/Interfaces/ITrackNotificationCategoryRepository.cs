/*
 * Adds TrackNotificationCategory reads: the whole list, and a single category looked up by its
 * name string.
 */
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface ITrackNotificationCategoryRepository : IBaseRepository<TrackNotificationCategory>
    {
        Task<List<TrackNotificationCategory>> GetAll();
        Task<TrackNotificationCategory> GetByName(string trackNotificationCategoryName);
    }
}

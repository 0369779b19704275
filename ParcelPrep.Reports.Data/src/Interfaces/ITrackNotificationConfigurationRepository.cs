/*
 * Adds TrackNotificationConfiguration reads: a parameterless list of all of them, and a single
 * configuration by int id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface ITrackNotificationConfigurationRepository : IBaseRepository<TrackNotificationConfiguration>
    {
        Task<List<TrackNotificationConfiguration>> GetAll();
        Task<TrackNotificationConfiguration> GetById(int id);
    }
}

/*
 * Adds RateEstimateGroup reads by id and by name, where a name can return several groups. It also
 * reads a group's events, inserts one event with an int result, and returns a group's time zone
 * string. All the event and time zone members key on a group id.
 */
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface IRateEstimateGroupRepository : IBaseRepository<RateEstimateGroup>
    {
        Task<RateEstimateGroup> GetRateEstimateGroupByIdAsync(int id);
        Task<List<RateEstimateGroup>> GetRateEstimateGroupByNameAsync(string name);
        Task<List<RateEstimateGroupEvent>> ViewRateEstimateGroupEvents(int fkRateEstimateGroupId);
        Task<int> InsertRateEstimateGroupEvent(RateEstimateGroupEvent estimateGroupEvent);
        Task<string> GetRateEstimateGroupTimeZone(int fkRateEstimateGroupId);
    }
}

/*
 * Adds Pickup reads. One returns a pickup with its events by id, sub client name and site name.
 * Two others cover a sub client and carrier after a UTC lookback date: a decimal charge and an int
 * count.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading.Tasks;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface IPickupRepository : IBaseRepository<Pickup>
    {
        Task<Pickup> GetPickupWithEvents(int Id, string subClientName, string siteName);
        Task<decimal> GetPickupSystemCharge(int subClientId, string carrier, DateTime lookbackDateUtc);
        Task<int> GetPastPickupsCount(int subClientId, string carrier, DateTime lookbackDateUtc);
    }
}

/*
 * Adds PsvSyncStatus access keyed by a sub client id and a type string. It offers a read, a write
 * of a whole status entity, and SetManualSyncRequested, which returns the resulting status.
 */
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Models;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface IPsvSyncStatusRepository : IBaseRepository<PsvSyncStatus>
    {
        Task<PsvSyncStatus> GetSyncStatusForSubClientAndType(int subClientId, string type);
        Task<PsvSyncStatus> SetSyncStatus(PsvSyncStatus psvSyncStatus);
        Task<PsvSyncStatus> SetManualSyncRequested(int subClientId, string type);
    }
}

/*
 * Adds a save of a PsvAccountSync list that reports success as a bool, and a read of one sub
 * client id's rows.
 */
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface IPsvAccountSyncRepository : IBaseRepository<PsvAccountSync>
    {
        Task<bool> SavePsvAccountSyncs(List<PsvAccountSync> psvAccountSyncs);
        Task<List<PsvAccountSync>> GetAllPsvAccountSyncsForSubClient(int subClientId);
    }
}

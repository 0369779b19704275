/*
 * Adds a read of the Rate list for one active group id.
 */
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface IRateRepository : IBaseRepository<Rate>
    {
        Task<List<Rate>> GetAll(int activeGroupId);
    }
}

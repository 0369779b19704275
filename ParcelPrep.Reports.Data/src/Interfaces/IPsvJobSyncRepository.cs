/*
 * PsvJobSync entities use only the base repository contract, with nothing added.
 */
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface IPsvJobSyncRepository : IBaseRepository<PsvJobSync>
    {
    }
}

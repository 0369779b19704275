/*
 * Adds two Bin reads scoped by active group id: the full list and one single bin.
 */
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface IBinRepository : IBaseRepository<Bin>
    {
        Task<List<Bin>> GetAll(int activeGroupId);
        Task<Bin> GetOriginBin(int activeGroupId);
    }
}

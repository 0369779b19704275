/*
 * Adds two reads scoped by active group id: the BinMap list, and a string looked up by bin code.
 */
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface IBinMapRepository : IBaseRepository<BinMap>
    {
        Task<List<BinMap>> GetAll(int activeGroupId);
        Task<string> GetZipCodeByBinCode(int activeGroupId, string binCode);
    }
}

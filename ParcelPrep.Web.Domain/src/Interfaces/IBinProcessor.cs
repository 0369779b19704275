using ParcelPrep.Web.Domain.Models;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Interfaces
{
    /// <summary>
    /// The bins of a bin active group.
    /// </summary>
    public interface IBinProcessor
    {
        Task<IResult<BinVM>> GetBinById(int id);
        Task<IResult<List<BinVM>>> GetAll(int activeGroupId);
        Task<IResult<int>> InsertBin(BinVM bin);
        Task<IResult> UpdateAsync(BinVM binVM);
        Task<IResult> DeleteAsync(int binId);
    }
}

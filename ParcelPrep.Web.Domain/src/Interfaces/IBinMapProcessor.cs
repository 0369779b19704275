using ParcelPrep.Web.Domain.Models;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Interfaces
{
    /// <summary>
    /// The bin maps of a bin map active group.
    /// </summary>
    public interface IBinMapProcessor
    {
        Task<IResult<int>> CreateBinMap(BinMapVM vm);
        Task<IResult> DeleteBinMap(int id);
        Task<IResult<BinMapVM>> GetBinMapById(int id);
        Task<IResult<List<BinMapVM>>> GetBinMaps(int activeGroupId);
        Task<IResult> InsertOrUpdateBinMaps(List<BinMapVM> binmaps);
        Task<IResult> UpdateBinMap(BinMapVM vm);
    }
}

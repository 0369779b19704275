using ParcelPrep.Web.Domain.Models;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Interfaces
{
    /// <summary>
    /// Uploads of carrier markup files and their downloads.
    /// </summary>
    public interface ICarrierMarkupProcessor
    {
        Task<IResult<int>> UploadCarrierMarkupFileAsync(CarrierMarkupVM upload);
        Task<IResult<BaseDownloadResponse>> DownloadCarrierMarkupImportFileAsync(string fileName);
    }
}

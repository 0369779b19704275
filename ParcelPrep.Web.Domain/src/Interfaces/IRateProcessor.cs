/*
 * Declares rate management: listing rates by active group id, inserting, updating and deleting
 * single rates, downloading a template as bytes, and uploading rate or container rate files.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using ParcelPrep.Web.Domain.Models;

using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Interfaces
{
    public interface IRateProcessor
    {

        Task<IResult> DeleteRateAsync(int Id);

        Task<IResult<IEnumerable<RateVM>>> GetRatesAsync(int activeGroupId);

        Task<byte[]> GetRateTemplateAsync();

        Task<IResult<int>> InsertRateAsync(RateVM rate);

        Task<IResult> UpdateRateAsync(RateVM rate);

        Task<IResult<int>> UploadRateFileAsync(RateUpload upload);

        Task<IResult<int>> UploadContainerRateFileAsync(ContainerRateUpload upload);
    }
}

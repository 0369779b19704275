using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.RateEstimates;
using System.Threading.Tasks;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Interfaces
{
    /// <summary>
    /// Contract for rate estimates: templates, uploads, downloads and single-package rates.
    /// </summary>
    public interface IRateEstimateProcessor
    {
        /// <summary>
        /// Get Rate Estimate Template
        /// </summary>
        /// <returns></returns>
        Task<IResult<byte[]>> RateEstimateTemplateDownload();
        /// <summary>
        /// Get the rate estimate file download
        /// </summary>
        /// <param name="estimateGroupId"></param>
        /// <returns></returns>
        Task<IResult<BaseDownloadResponse>> RateEstimateDownload(int estimateGroupId);
        /// <summary>
        /// Insert and upload the rate estimate file
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<IResult<int>> RateEstimateUpload(RateEstimateRequest request);
        /// <summary>
        /// View the previously uploaded Rate Estimates
        /// </summary>
        /// <returns></returns>
        Task<IResult<System.Collections.Generic.List<RateEstimateManagementGridVM>>> ViewRateEstimateGroups(string subClientName);
        /// <summary>
        /// View the events for a specific rate estimate group
        /// </summary>
        /// <param name="rateEstimateGroupId"></param>
        /// <returns></returns>
        Task<IResult<System.Collections.Generic.List<RateEstimateEventsVM>>> ViewRateEstimateGroupEvents(int rateEstimateGroupId);
        /// <summary>
        /// Get an estimate for a single package
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<IResult<SingleRateResponse>> SingleRateAPIRequest(SingleRateEstimateRequest request);
        /// <summary>
        /// reads the header of the spreadsheet and returns headers:positions
        /// </summary>
        /// <param name="vm"></param>
        /// <returns></returns>
        Task<IResult<TransformExcelResponse>> ProcessExcelHeadersForRateEstimate(TransformExcel vm);
    }

    
}

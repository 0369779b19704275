/*
 * Declares stream readers for CSV uploads: two read the header and the first row, and two read
 * rows into package or rate estimate models.
 */
using ParcelPrep.Web.Domain.Models;
using DaldeZoCore.ParcelPrepExtensions.Models.JsonDtos;

namespace ParcelPrep.Web.Domain.Interfaces
{
    /// <summary>
    /// Reads uploaded CSV files of packages and rate estimates.
    /// </summary>
    public interface ICsvProcessor
    {
        Task<List<string>> GetHeaderFromCsvStream(Stream stream);
        Task<List<string>> GetFirstRowFromCsv(Stream stream);
        /// <summary>
        /// Both full readers pair the stream with a string-to-string header map and a request
        /// model.
        /// </summary>
        Task<List<ImportPackageFileVM>> ReadFromCsvStreamToVM(Stream stream, Dictionary<string, string> clientSelectedHeaders, ImportPackageGroupVM vm);
        Task<List<RateEstimateJson>> ReadFromCsvStreamToEstimateVM(Stream stream, Dictionary<string, string> clientSelectedHeaders, RateEstimateRequest vm);
    }
}

// Stand-in for the maker's common library: the storage, queue, lock and spreadsheet services.
// Interfaces only; the working implementations live with the server.
namespace DaldeZoCore.AzureExtensions.Interfaces
{
    /// <summary>
    /// Files kept in named containers.
    /// </summary>
    public interface IFileHelper
    {
        Task UploadStreamToBlobAsync(Stream stream, string containerName, string blobName);
        Task UploadStringToBlobAsync(string content, string containerName, string blobName);
        /// <summary>
        /// Writes the strings one per line.
        /// </summary>
        Task UploadListOfStringsToBlobAsync(List<string> lines, string containerName, string blobName);
        Task<byte[]> DownloadBlobAsByteArrayAsync(string containerName, string blobName);
        Task DeleteBlobAsync(string blobName, string containerName);
    }

    /// <summary>
    /// Messages for the background jobs, in named queues.
    /// </summary>
    public interface IQueueHelper
    {
        Task AddQueueMessage(string queueName, string message);
    }

    /// <summary>
    /// Locks shared by every server; disposing the lock releases it.
    /// </summary>
    public interface IDistributedLockManager
    {
        Task<IDistributedLock> CreateLockAsync(string key);
    }

    public interface IDistributedLock : IDisposable
    {
        string Key { get; }
        bool IsAcquired { get; }
    }

    /// <summary>
    /// Reads and writes spreadsheets (xlsx).
    /// </summary>
    public interface IExcelProcessor
    {
        Task<bool> DoesExcelContainMultipleWorksheets(Stream stream);
        List<string> ReadHeadersFromExcel(MemoryStream stream);
        List<string> ReadFirstRowFromExcel(MemoryStream stream);
        /// <summary>
        /// Maps each row under the header row of the first worksheet.
        /// </summary>
        Task<List<T>> ReadFromExcelStream<T>(MemoryStream stream, Func<IExcelRow, T> map);
        /// <summary>
        /// Reads rate estimate rows, the file's columns chosen by the expected field names of
        /// clientSelectedHeaders. request is the caller's rate estimate request (its service type
        /// and weight unit apply to every row).
        /// </summary>
        Task<List<ParcelPrepExtensions.Models.JsonDtos.RateEstimateJson>> ReadFromExcelStreamToRateEstimate(MemoryStream stream, Dictionary<string, string> clientSelectedHeaders, object request);
        /// <summary>
        /// Writes the items as one worksheet, a column per public property.
        /// </summary>
        Task<byte[]> Export<T>(List<T> items);
    }

    /// <summary>
    /// A row of a worksheet, its cells found by the header of their column.
    /// </summary>
    public interface IExcelRow
    {
        IExcelCell Field(string header);
    }

    public interface IExcelCell
    {
        string GetString();
    }
}

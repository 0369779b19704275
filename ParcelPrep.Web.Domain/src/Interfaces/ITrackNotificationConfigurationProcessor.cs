/*
 * Declares the tracking notification contract: configurations are read by client name and deleted
 * by integer id, and logos are uploaded, downloaded as bytes and removed by file name.
 */
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared.Models;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Interfaces
{
    /// <summary>
    /// Tracking notification configurations of a client and their logos.
    /// </summary>
    public interface ITrackNotificationConfigurationProcessor
    {
        Task<IResult<List<TrackNotificationConfigurationVM>>> GetTrackNotificationConfigurations(string clientName);
        Task<IResult> DeleteAsync(int id);
        Task<IResult> SaveAsync(TrackNotificationConfigurationVM config);
        /// <summary>
        /// Returns a bare IResult with no typed data.
        /// </summary>
        Task<IResult> GetTrackNotificationCategories();
        Task<IResult> UploadTrackingNotificationLogo(UploadRequest uploadRequest);
        Task<IResult<byte[]>> DownloadTrackingNotificationLogo(string fileName);
        Task<IResult> RemoveTrackingNotificationLogo(string fileName);
    }
}

/*
 * Wraps the tracking-notification endpoints: listing a client's configurations, fetching the
 * category choices, saving a configuration, and downloading, uploading or removing a logo by file
 * name. Every call returns the server's Result envelope; reads use GET, writes POST and removal
 * DELETE, all resolved against the HttpClient's base address, and the class keeps no state beyond
 * that client.
 */
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared.Models;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Client.Internal
{
    /// <summary>
    /// Client for a client's tracking-notification configurations, their categories and logos.
    /// </summary>
    public class TrackNotificationConfigurationClient
    {
        private readonly HttpClient httpClient;

        public TrackNotificationConfigurationClient(HttpClient httpClient)
        {
            this.httpClient = httpClient;
        }

        public async Task<Result<List<TrackNotificationConfigurationVM>>> GetTrackNotificationConfigurations(string clientName)
        {
            // A null client name becomes an empty query value, since Uri.EscapeDataString throws
            // on null.
            return await httpClient.GetFromJsonAsync<Result<List<TrackNotificationConfigurationVM>>>($"tracknotificationconfiguration/GetTrackNotificationConfigurations?clientName={Uri.EscapeDataString(clientName ?? string.Empty)}");
        }

        public async Task<Result<List<MultiSelectVM>>> GetTrackNotificationCategories()
        {
            return await httpClient.GetFromJsonAsync<Result<List<MultiSelectVM>>>("tracknotificationconfiguration/GetTrackNotificationCategories");
        }

        public async Task<Result<byte[]>> DownloadTrackingNotificationLogo(string fileName)
        {
            // The logo arrives as a Result whose byte array System.Text.Json decodes from a base64
            // string in the JSON body.
            return await httpClient.GetFromJsonAsync<Result<byte[]>>($"tracknotificationconfiguration/DownloadTrackingNotificationLogo?fileName={fileName}");
        }

        public async Task<Result> UploadTrackingNotificationLogo(UploadRequest request)
        {
            var response = await httpClient.PostAsJsonAsync("tracknotificationconfiguration/UploadTrackingNotificationLogo", request);
            return await response.Content.ReadFromJsonAsync<Result>();
        }

        public async Task<Result> RemoveTrackingNotificationLogo(string fileName)
        {
            // The file name rides in the query of a DELETE; the reply body is read as a Result
            // whatever the status code, while the GET calls here throw on a non-success status
            // instead.
            var response = await httpClient.DeleteAsync($"tracknotificationconfiguration/RemoveTrackingNotificationLogo?fileName={fileName}");
            return await response.Content.ReadFromJsonAsync<Result>();
        }

        public async Task<Result> SaveTrackNotificationConfiguration(TrackNotificationConfigurationVM configuration)
        {
            var response = await httpClient.PostAsJsonAsync("tracknotificationconfiguration/SaveTrackNotificationConfiguration", configuration);
            return await response.Content.ReadFromJsonAsync<Result>();
        }
    }
}

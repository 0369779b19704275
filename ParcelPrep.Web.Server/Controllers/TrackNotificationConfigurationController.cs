/*
 * Gives authorized callers a client's tracking-notification configurations, their categories and
 * logo files. Each action forwards to ITrackNotificationConfigurationProcessor and returns the
 * result as 200 OK. Logos are uploaded, downloaded and removed by file name. The configuration
 * itself is saved through one endpoint.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared.Models;

namespace ParcelPrep.Web.Server.Controllers
{
    /// <summary>
    /// Tracking-notification configurations of a client, their categories and logos.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("tracknotificationconfiguration/[action]")]
    public class TrackNotificationConfigurationController : ControllerBase
    {
        private readonly ITrackNotificationConfigurationProcessor trackNotificationConfigurationProcessor;

        public TrackNotificationConfigurationController(ITrackNotificationConfigurationProcessor trackNotificationConfigurationProcessor)
        {
            this.trackNotificationConfigurationProcessor = trackNotificationConfigurationProcessor;
        }

        [HttpGet]
        public async Task<IActionResult> GetTrackNotificationConfigurations(string clientName)
        {
            // Configurations are looked up by client name, taken from the query string as given.
            return this.Ok((object)await this.trackNotificationConfigurationProcessor.GetTrackNotificationConfigurations(clientName));
        }

        [HttpGet]
        public async Task<IActionResult> GetTrackNotificationCategories()
        {
            // Categories take no argument, so the same list is returned to every client.
            return this.Ok((object)await this.trackNotificationConfigurationProcessor.GetTrackNotificationCategories());
        }

        [HttpGet]
        public async Task<IActionResult> DownloadTrackingNotificationLogo(string fileName)
        {
            // Returned as a serialized object inside Ok, not as a File result, so the client
            // receives whatever the processor produces for the name.
            return this.Ok((object)await this.trackNotificationConfigurationProcessor.DownloadTrackingNotificationLogo(fileName));
        }

        [HttpPost]
        public async Task<IActionResult> UploadTrackingNotificationLogo(UploadRequest request)
        {
            // UploadRequest comes from the shared models and is read from the JSON body.
            return this.Ok((object)await this.trackNotificationConfigurationProcessor.UploadTrackingNotificationLogo(request));
        }

        [HttpDelete]
        public async Task<IActionResult> RemoveTrackingNotificationLogo(string fileName)
        {
            // A DELETE with the file name on the query string, not as a route segment.
            return this.Ok((object)await this.trackNotificationConfigurationProcessor.RemoveTrackingNotificationLogo(fileName));
        }

        [HttpPost]
        public async Task<IActionResult> SaveTrackNotificationConfiguration(TrackNotificationConfigurationVM configuration)
        {
            // There is no separate insert or update action; every save of a configuration goes
            // through SaveAsync.
            return this.Ok((object)await this.trackNotificationConfigurationProcessor.SaveAsync(configuration));
        }
    }
}

/*
 * Reads and saves a client's outgoing mail server configurations under
 * emailconfiguration/{action}. Each request is forwarded to the injected
 * IEmailConfigurationProcessor, and its result is returned as the 200 body.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Shared.Models;

namespace ParcelPrep.Web.Server.Controllers
{
    /// <summary>
    /// The outgoing mail servers of a client and the sub-clients each one covers.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("emailconfiguration/[action]")]
    public class EmailConfigurationController : ControllerBase
    {
        private readonly IEmailConfigurationProcessor emailConfigurationProcessor;

        public EmailConfigurationController(IEmailConfigurationProcessor emailConfigurationProcessor)
        {
            this.emailConfigurationProcessor = emailConfigurationProcessor;
        }

        [HttpGet]
        public async Task<IActionResult> GetEmailServerConfigurations(string clientName)
        {
            // clientName comes from the query string and selects whose configurations are listed.
            return this.Ok((object)await this.emailConfigurationProcessor.GetEmailServerConfigurations(clientName));
        }

        [HttpPost]
        public async Task<IActionResult> SaveEmailServerConfiguration(EmailServerConfigurationVM configuration)
        {
            // Saves one configuration per request, bound from the JSON body; a failed save is
            // reported in the body with status 200.
            return this.Ok((object)await this.emailConfigurationProcessor.SaveAsync(configuration));
        }
    }
}

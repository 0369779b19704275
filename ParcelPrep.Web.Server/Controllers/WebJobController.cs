using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Shared.Models;

namespace ParcelPrep.Web.Server.Controllers
{
    /// <summary>
    /// Background jobs of a site: the EVS manifest.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("webjob/[action]")]
    public class WebJobController : ControllerBase
    {
        private readonly IWebJobProcessor webJobProcessor;

        public WebJobController(IWebJobProcessor webJobProcessor)
        {
            this.webJobProcessor = webJobProcessor;
        }

        /// <summary>
        /// The client reads a bare DateTime, so a site without a completed manifest gets
        /// DateTime.MinValue (long ago) instead of null.
        /// </summary>
        [HttpGet]
        public async Task<DateTime> GetLastCreateDateForCompletedEvsManifest(string siteName)
        {
            return await this.webJobProcessor.GetLastCreateDateForCompletedEvsManifest(siteName) ?? DateTime.MinValue;
        }

        [HttpPost]
        public async Task<IActionResult> QueueManifestGeneration(EvsMessageRequest request)
        {
            await this.webJobProcessor.QueueManifestGeneration(request);
            return this.Ok();
        }

        [HttpGet]
        public async Task<bool> WebJobExistsForSite(string siteName, string jobType)
        {
            return await this.webJobProcessor.WebJobExistsForSite(siteName, jobType);
        }
    }
}

/*
 * Finds containers by barcode and lists a site's recent containers under Container/{action},
 * passing requests to the injected IContainerProcessor. Its only local step turns the summary
 * request's date text into a DateTime before the call.
 */
using System.Globalization;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Shared.Models;

namespace ParcelPrep.Web.Server.Controllers
{
    /// <summary>
    /// Container search by barcode and the recent containers of a site.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("Container/[action]")]
    public class ContainerController : ControllerBase
    {
        private readonly IContainerProcessor containerProcessor;

        public ContainerController(IContainerProcessor containerProcessor)
        {
            this.containerProcessor = containerProcessor;
        }

        [HttpPost]
        public async Task<IActionResult> ContainerSearch(ContainerSearchRequestVM request)
        {
            // The search request is bound from the JSON body and forwarded whole.
            return this.Ok((object)await this.containerProcessor.GetContainerSearch(request));
        }

        /// <summary>
        /// startDateUtc arrives in the invariant sortable format.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> GetContainersForSummary(string siteName, string startDateUtc, int skip)
        {
            // The text is tried first with the server's current culture and only then with the
            // invariant culture. A text that neither accepts makes DateTime.Parse throw
            // FormatException, and a null text throws ArgumentNullException.
            var date = DateTime.TryParse(startDateUtc, CultureInfo.CurrentCulture, DateTimeStyles.None, out var parsed)
                ? parsed
                : DateTime.Parse(startDateUtc, CultureInfo.InvariantCulture);
            // skip is passed through unchanged to the processor.
            return this.Ok(await this.containerProcessor.GetContainersForSummary(siteName, date, skip));
        }
    }
}

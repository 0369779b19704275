/*
 * Serves sites to authorized callers through ISiteProcessor. Three time endpoints return a bare
 * DateTime: the site's current local time, and the UTC start or end of a given local day. The
 * other actions wrap the processor's result in 200 OK. Date strings from the query string pass
 * through ParseDate before reaching the processor.
 */
using System.Globalization;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;

namespace ParcelPrep.Web.Server.Controllers
{
    /// <summary>
    /// Sites: local times, the grid, add, edit and publish.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("site/[action]")]
    public class SiteController : ControllerBase
    {
        private readonly ISiteProcessor siteProcessor;

        public SiteController(ISiteProcessor siteProcessor)
        {
            this.siteProcessor = siteProcessor;
        }

        [HttpGet]
        public async Task<DateTime> GetSiteLocalTime(string siteName)
        {
            return await this.siteProcessor.GetSiteLocalTime(siteName);
        }

        /// <summary>
        /// localDate arrives in the invariant sortable format.
        /// </summary>
        [HttpGet]
        public async Task<DateTime> GetSiteLocalTimeStartOfDayInUtc(string siteName, string localDate)
        {
            // ParseDate runs before the processor call, so an unreadable localDate throws here.
            return await this.siteProcessor.GetSiteLocalTimeStartOfDayInUtc(siteName, ParseDate(localDate));
        }

        [HttpGet]
        public async Task<DateTime> GetSiteLocalTimeEndOfDayInUtc(string siteName, string localDate)
        {
            // Uses the same parsing as the start-of-day call, so both ends of a day read the
            // string the same way.
            return await this.siteProcessor.GetSiteLocalTimeEndOfDayInUtc(siteName, ParseDate(localDate));
        }

        [HttpPost]
        public async Task<IActionResult> Publish(SitePublishRequest request)
        {
            return this.Ok((object)await this.siteProcessor.PublishSiteAsync(request));
        }

        [HttpPost]
        public async Task<IActionResult> InsertSite(SiteVM vm)
        {
            return this.Ok((object)await this.siteProcessor.InsertSiteAsync(vm));
        }

        [HttpPut]
        public async Task<IActionResult> UpdateSite(SiteVM vm)
        {
            return this.Ok((object)await this.siteProcessor.UpdateSiteAsync(vm));
        }

        [HttpGet]
        public async Task<IActionResult> GetSites(int clientId)
        {
            return this.Ok((object)await this.siteProcessor.GetSitesAsync(clientId));
        }

        /// <summary>
        /// ASP.NET Core trims an Async suffix from action names by default, so without this
        /// attribute the route would be site/GetSiteById.
        /// </summary>
        [HttpGet]
        [ActionName("GetSiteByIdAsync")]
        public async Task<IActionResult> GetSiteByIdAsync(int siteId)
        {
            return this.Ok((object)await this.siteProcessor.GetSiteByIdAsync(siteId));
        }

        private static DateTime ParseDate(string value)
        {
            // The server's current culture is tried first, so a day/month-ambiguous string is read
            // in that culture's order. The invariant culture is the fallback, and DateTime.Parse
            // throws FormatException when neither can read the value.
            return DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out var date)
                ? date
                : DateTime.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}

/*
 * Gives authorized callers the sub-clients of a site. Every action forwards to one
 * ISubClientProcessor method and returns the result as 200 OK. The grid is read by site id and the
 * detail by sub-client id. Markup, billing account, the system-rate flag and the owning site are
 * looked up by sub-client name. Insert, update, publish and markup saves take JSON bodies, and the
 * controller checks nothing itself.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;

namespace ParcelPrep.Web.Server.Controllers
{
    /// <summary>
    /// Sub-clients: the grid, add, edit, publish, markups and billing account.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("SubClient/[action]")]
    public class SubClientController : ControllerBase
    {
        private readonly ISubClientProcessor subClientProcessor;

        public SubClientController(ISubClientProcessor subClientProcessor)
        {
            this.subClientProcessor = subClientProcessor;
        }

        [HttpGet]
        public async Task<IActionResult> GetSubclients(int siteId)
        {
            // The parameter is a site id; this lists every sub-client of that site.
            return this.Ok((object)await this.subClientProcessor.GetSubclientsAsync(siteId));
        }

        [HttpGet]
        public async Task<IActionResult> GetSubclientInfo(int subclientId)
        {
            // This one takes a sub-client id instead, for a single sub-client's details.
            return this.Ok((object)await this.subClientProcessor.GetSubClientInfoAsync(subclientId));
        }

        [HttpGet]
        public async Task<IActionResult> GetSubClientMarkup(string carrier, string subClientName)
        {
            // Markup is looked up by carrier and sub-client name together.
            return this.Ok((object)await this.subClientProcessor.GetSubClientMarkup(carrier, subClientName));
        }

        [HttpPost]
        public async Task<IActionResult> InsertSubClient(SubClientVM vm)
        {
            return this.Ok((object)await this.subClientProcessor.InsertSubclientAsync(vm));
        }

        [HttpPut]
        public async Task<IActionResult> UpdateSubClient(SubClientVM vm)
        {
            return this.Ok((object)await this.subClientProcessor.UpdateSubclientAsync(vm));
        }

        [HttpPost]
        public async Task<IActionResult> Publish(SubClientPublishRequest request)
        {
            // Publishing is a separate request from saving, with its own request model.
            return this.Ok((object)await this.subClientProcessor.PublishSubclientAsync(request));
        }

        [HttpGet]
        public async Task<IActionResult> GetSubClientRecurlyAccount(string subClientName)
        {
            // The billing account is found from the sub-client's name, not its id.
            return this.Ok((object)await this.subClientProcessor.GetSubClientRecurlyAccountAsync(subClientName));
        }

        [HttpGet]
        public async Task<IActionResult> IsSystemRateEnabled(string subClientName)
        {
            // Even this bool comes back wrapped in Ok, unlike the bare DateTime results of
            // SiteController.
            return this.Ok((object)await this.subClientProcessor.IsSystemRateEnabled(subClientName));
        }

        [HttpPost]
        public async Task<IActionResult> AddOrUpdateSubClientCarrierMarkup(SubClientMarkupVM vm)
        {
            // One POST both adds and updates a markup; the processor chooses which happens.
            return this.Ok((object)await this.subClientProcessor.AddOrUpdateSubClientCarrierMarkup(vm));
        }

        [HttpGet]
        public async Task<IActionResult> GetSiteNameBySubClientName(string subClientName)
        {
            // Resolves the owning site's name from the sub-client name.
            return this.Ok((object)await this.subClientProcessor.GetSiteNameBySubClientName(subClientName));
        }
    }
}

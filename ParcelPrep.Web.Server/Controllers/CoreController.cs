/*
 * Feeds the client's pickers under core/{action}: client names, the sites of a client and the
 * sub-clients of sites, each from its own injected processor. Two routes take a name as a path
 * segment. The two display-selection lookups first split a comma-joined query value into a list.
 * Results go out as the 200 body.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Web.Domain.Interfaces;

namespace ParcelPrep.Web.Server.Controllers
{
    /// <summary>
    /// Picker options for clients, sites and sub-clients.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("core/[action]")]
    public class CoreController : ControllerBase
    {
        /// <summary>
        /// There are three processors, one per kind of picker; the controller holds no other state.
        /// </summary>
        private readonly IClientProcessor clientProcessor;
        private readonly ISiteProcessor siteProcessor;
        private readonly ISubClientProcessor subClientProcessor;

        public CoreController(IClientProcessor clientProcessor, ISiteProcessor siteProcessor, ISubClientProcessor subClientProcessor)
        {
            this.clientProcessor = clientProcessor;
            this.siteProcessor = siteProcessor;
            this.subClientProcessor = subClientProcessor;
        }

        [HttpGet]
        public async Task<IActionResult> GetClientSelectView()
        {
            // Takes no arguments and returns the client options the processor offers.
            return this.Ok(await this.clientProcessor.GetClients());
        }

        [HttpGet("{clientName}")]
        public async Task<IActionResult> GetSitesByClientName(string clientName)
        {
            // clientName is a path segment: core/GetSitesByClientName/{clientName}.
            return this.Ok(await this.siteProcessor.GetSitesByClientName(clientName));
        }

        /// <summary>
        /// The site names arrive as one comma-joined path segment.
        /// </summary>
        [HttpGet("{siteNames}")]
        public async Task<IActionResult> GetSubclientsForSites(string siteNames)
        {
            // Unlike the two display-selection lookups, the whole comma-joined text is passed as
            // one string. A null segment becomes empty and a null result becomes an empty
            // sequence, so the body is never null.
            return this.Ok(await this.subClientProcessor.GetSubclientDropDown(siteNames ?? string.Empty) ?? Enumerable.Empty<ParcelPrep.Web.Shared.SelectItemVM>());
        }

        [HttpGet]
        public async Task<IActionResult> GetSubClientDisplaySelections(string subClients)
        {
            // subClients comes from the query string; for example "A,B" becomes ["A","B"].
            return this.Ok((object)await this.subClientProcessor.GetSubClientDisplaySelections(Split(subClients)));
        }

        [HttpGet]
        public async Task<IActionResult> GetSiteDisplaySelections(string sites)
        {
            return this.Ok((object)await this.siteProcessor.GetSiteDisplaySelections(Split(sites)));
        }

        private static List<string> Split(string csv)
        {
            // Unlike ActiveGroupController.Split, entries are not trimmed: "a, b" gives ["a","
            // b"]. Blank entries and a null input still yield no entries.
            return (csv ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
        }
    }
}

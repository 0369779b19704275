/*
 * Forwards bin map reads and writes, keyed either by active group or by map id, to the injected
 * IBinMapProcessor. Each result is returned as the 200 body, so a failure shows only in that body.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;

namespace ParcelPrep.Web.Server.Controllers
{
    /// <summary>
    /// The bin maps (bin code to zip) of a BINMAPS active group.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("binmap/[action]")]
    public class BinMapController : ControllerBase
    {
        private readonly IBinMapProcessor binMapProcessor;

        public BinMapController(IBinMapProcessor binMapProcessor)
        {
            this.binMapProcessor = binMapProcessor;
        }

        [HttpGet]
        public async Task<IActionResult> GetBinMaps(int activeGroupId)
        {
            // activeGroupId comes from the query string, and the list is scoped to that one group.
            return this.Ok((object)await this.binMapProcessor.GetBinMaps(activeGroupId));
        }

        [HttpPost]
        public async Task<IActionResult> InsertOrUpdateBinMaps(List<BinMapVM> binMaps)
        {
            // The whole list arrives in one request body and is handled by one processor call, so
            // the inserts and updates of a batch go through together.
            return this.Ok((object)await this.binMapProcessor.InsertOrUpdateBinMaps(binMaps));
        }

        [HttpGet("{id}")]
        public async Task<IActionResult> GetBinMap(int id)
        {
            // Unlike GetBinMaps, the id here is a route segment: binmap/GetBinMap/7.
            return this.Ok((object)await this.binMapProcessor.GetBinMapById(id));
        }

        [HttpDelete("{id}")]
        public async Task<IActionResult> DeleteBinMap(int id)
        {
            return this.Ok((object)await this.binMapProcessor.DeleteBinMap(id));
        }

        [HttpPut]
        public async Task<IActionResult> UpdateBinMap(BinMapVM vm)
        {
            // A PUT with the full view model in the body; how it is matched to the stored map is
            // decided by the processor.
            return this.Ok((object)await this.binMapProcessor.UpdateBinMap(vm));
        }
    }
}

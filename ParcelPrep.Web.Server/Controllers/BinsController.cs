/*
 * Reads and edits the bins of an active group under bins/{action}, passing each call to the
 * injected IBinProcessor. Every action except GetBinById returns the processor's whole result
 * object as the 200 body.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;

namespace ParcelPrep.Web.Server.Controllers
{
    /// <summary>
    /// The bins of a BINS active group.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("bins/[action]")]
    public class BinsController : ControllerBase
    {
        private readonly IBinProcessor binProcessor;

        public BinsController(IBinProcessor binProcessor)
        {
            this.binProcessor = binProcessor;
        }

        /// <summary>
        /// The client reads a bare BinVM, so the processor's result is unwrapped (null when it failed).
        /// </summary>
        [HttpGet("{id}")]
        public async Task<BinVM> GetBinById(int id)
        {
            // With the default output formatters, a null Data goes out as 204 No Content, and any
            // messages the processor produced are dropped.
            return (await this.binProcessor.GetBinById(id)).Data;
        }

        [HttpGet]
        public async Task<IActionResult> GetAllBins(int activeGroupId)
        {
            // activeGroupId binds from the query string, and GetAll is scoped to that group.
            return this.Ok((object)await this.binProcessor.GetAll(activeGroupId));
        }

        [HttpPut]
        public async Task<IActionResult> UpdateBin(BinVM vm)
        {
            return this.Ok((object)await this.binProcessor.UpdateAsync(vm));
        }

        [HttpPost]
        public async Task<IActionResult> InsertBin(BinVM vm)
        {
            return this.Ok((object)await this.binProcessor.InsertBin(vm));
        }

        [HttpDelete("{binId}")]
        public async Task<IActionResult> DeleteBin(int binId)
        {
            // The route parameter is named binId, so in bins/DeleteBin/12 the segment 12 binds to
            // binId.
            return this.Ok((object)await this.binProcessor.DeleteAsync(binId));
        }
    }
}

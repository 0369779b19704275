/*
 * Gives HTTP access to rate estimates for authorized callers. Each action forwards its single
 * argument unchanged to one IRateEstimateProcessor method and returns the result as 200 OK.
 * Validation, storage and failures therefore belong to the processor. Uploads, header processing
 * and single-package requests come as JSON bodies, while group lookups, events and downloads take
 * an id or name from the query string.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.RateEstimates;

namespace ParcelPrep.Web.Server.Controllers
{
    /// <summary>
    /// Rate estimates: bulk estimate files with their groups, events and downloads, and the rate
    /// of one package.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("RateEstimate/[action]")]
    public class RateEstimateController : ControllerBase
    {
        private readonly IRateEstimateProcessor rateEstimateProcessor;

        public RateEstimateController(IRateEstimateProcessor rateEstimateProcessor)
        {
            this.rateEstimateProcessor = rateEstimateProcessor;
        }

        [HttpPost]
        public async Task<IActionResult> RateEstimateRequest(RateEstimateRequest request)
        {
            // The whole request body goes to RateEstimateUpload; the action and the processor
            // method have different names.
            return this.Ok((object)await this.rateEstimateProcessor.RateEstimateUpload(request));
        }

        [HttpGet]
        public async Task<IActionResult> RateEstimateDownload(int rateEstimateGroupId)
        {
            return this.Ok((object)await this.rateEstimateProcessor.RateEstimateDownload(rateEstimateGroupId));
        }

        [HttpGet]
        public async Task<IActionResult> RateEstimateTemplateDownload()
        {
            // Returned as a serialized object inside Ok, not as a File result, so the client
            // receives whatever shape the processor gives.
            return this.Ok((object)await this.rateEstimateProcessor.RateEstimateTemplateDownload());
        }

        [HttpGet]
        public async Task<IActionResult> ViewEvents(int groupId)
        {
            return this.Ok((object)await this.rateEstimateProcessor.ViewRateEstimateGroupEvents(groupId));
        }

        [HttpPost]
        public async Task<IActionResult> SingleRateRequest(SingleRateEstimateRequest request)
        {
            // Rates one package per call, unlike the bulk upload above.
            return this.Ok((object)await this.rateEstimateProcessor.SingleRateAPIRequest(request));
        }

        [HttpGet]
        public async Task<IActionResult> ViewRateEstimateGroups(string subClientName)
        {
            // The sub-client name is taken from the query string as given, not from the caller's
            // claims.
            return this.Ok((object)await this.rateEstimateProcessor.ViewRateEstimateGroups(subClientName));
        }

        [HttpPost]
        public async Task<IActionResult> ProcessExcelHeaders(TransformExcel request)
        {
            // The TransformExcel body is passed as is to the header processing for rate estimates.
            return this.Ok((object)await this.rateEstimateProcessor.ProcessExcelHeadersForRateEstimate(request));
        }
    }
}

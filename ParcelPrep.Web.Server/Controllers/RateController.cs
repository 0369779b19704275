using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;

namespace ParcelPrep.Web.Server.Controllers
{
    /// <summary>
    /// The rates of a rate active group: list, add, edit, delete, file uploads and the template.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("Rate/[action]")]
    public class RateController : ControllerBase
    {
        private readonly IRateProcessor rateProcessor;

        public RateController(IRateProcessor rateProcessor)
        {
            this.rateProcessor = rateProcessor;
        }

        [HttpGet]
        public async Task<IActionResult> GetRates(int activeGroupId)
        {
            return this.Ok((object)await this.rateProcessor.GetRatesAsync(activeGroupId));
        }

        [HttpPost]
        public async Task<IActionResult> InsertRate(RateVM vm)
        {
            return this.Ok((object)await this.rateProcessor.InsertRateAsync(vm));
        }

        [HttpPut]
        public async Task<IActionResult> UpdateRate(RateVM vm)
        {
            return this.Ok((object)await this.rateProcessor.UpdateRateAsync(vm));
        }

        /// <summary>
        /// The xlsx travels inside the JSON body; the answer carries the new group's id.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> UploadRateFile(RateUpload upload)
        {
            return this.Ok((object)await this.rateProcessor.UploadRateFileAsync(upload));
        }

        [HttpPost]
        public async Task<IActionResult> ContainerRateUpload(ContainerRateUpload upload)
        {
            return this.Ok((object)await this.rateProcessor.UploadContainerRateFileAsync(upload));
        }

        [HttpDelete("{id}")]
        public async Task<IActionResult> DeleteRate(int id)
        {
            return this.Ok((object)await this.rateProcessor.DeleteRateAsync(id));
        }

        /// <summary>
        /// The template file itself; 404 when the template blob cannot be read.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> DownloadImportTemplate()
        {
            var bytes = await this.rateProcessor.GetRateTemplateAsync();
            return bytes == null
                ? this.NotFound()
                : this.File(bytes, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", "RateImportTemplate.xlsx");
        }
    }
}

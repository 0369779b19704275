using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;

namespace ParcelPrep.Web.Server.Controllers
{
    /// <summary>
    /// Carrier markup files: upload (a new global CARRIERMARKUPS group) and download of an
    /// imported file.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("CarrierMarkup/[action]")]
    public class CarrierMarkupController : ControllerBase
    {
        private readonly ICarrierMarkupProcessor carrierMarkupProcessor;

        public CarrierMarkupController(ICarrierMarkupProcessor carrierMarkupProcessor)
        {
            this.carrierMarkupProcessor = carrierMarkupProcessor;
        }

        [HttpPost]
        public async Task<IActionResult> UploadCarrierMarkupFile(CarrierMarkupVM upload)
        {
            return this.Ok((object)await this.carrierMarkupProcessor.UploadCarrierMarkupFileAsync(upload));
        }

        /// <summary>
        /// The client checks the status first, so a failed download answers 404 (the file name is
        /// bound as sent).
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> CarrierMarkupDownloadFile(string fileName)
        {
            var result = await this.carrierMarkupProcessor.DownloadCarrierMarkupImportFileAsync(fileName);
            return result.Succeeded ? this.Ok((object)result) : this.NotFound((object)result);
        }
    }
}

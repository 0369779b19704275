/*
 * Serves one authorized POST that passes the request's base64 ZPL and package container type to
 * the label processor and returns its result, a PDF of the label, as a 200 body; the controller
 * does no decoding or checking of its own.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Shared.Models;

namespace ParcelPrep.Web.Server.Controllers
{
    /// <summary>
    /// Label PDFs rendered from ZPL.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("Label/[action]")]
    public class LabelController : ControllerBase
    {
        private readonly ILabelProcessor labelProcessor;

        public LabelController(ILabelProcessor labelProcessor)
        {
            this.labelProcessor = labelProcessor;
        }

        [HttpPost]
        public async Task<IActionResult> DownloadPdfForZpl(DownloadPdfFromZplRequest request)
        {
            return this.Ok((object)await this.labelProcessor.GetPdfAsync(request.Base64ZPL, request.PackageContainerType));
        }
    }
}

/*
 * Gives authorized callers the client's shipping address book. Most actions forward to
 * IShippingAddressProcessor and return its result as 200 OK. The import template is the exception:
 * it returns an xlsx file, or 404 when the processor yields null. The file import is bound from a
 * multipart form, while edits, deletes and existence checks use JSON bodies or route ids. Listing
 * takes a skip count, with or without a filter string.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;

namespace ParcelPrep.Web.Server.Controllers
{
    /// <summary>
    /// The address book of a client: pages of addresses, add, edit, delete, the default FROM address,
    /// the import file and its template.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("ShippingAddress/[action]")]
    public class ShippingAddressController : ControllerBase
    {
        private readonly IShippingAddressProcessor shippingAddressProcessor;

        public ShippingAddressController(IShippingAddressProcessor shippingAddressProcessor)
        {
            this.shippingAddressProcessor = shippingAddressProcessor;
        }

        /// <summary>
        /// A multipart form: AddedBy, ClientName and the file FileToProcess.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> UploadShippingAddressFile([FromForm] ShippingAddressUpload upload)
        {
            // [FromForm] makes the model binder read the form fields and the uploaded file instead
            // of a JSON body.
            return this.Ok((object)await this.shippingAddressProcessor.UploadShippingAddressFileAsync(upload));
        }

        [HttpGet]
        public async Task<IActionResult> GetDefaultShippingAddress(string clientName)
        {
            return this.Ok((object)await this.shippingAddressProcessor.GetDefaultShippingAddress(clientName));
        }

        [HttpGet]
        public async Task<IActionResult> DownloadImportTemplate()
        {
            var template = await this.shippingAddressProcessor.GetShippingAddressTemplateAsync();
            // A null from the processor becomes 404. Otherwise the bytes are sent as a download
            // under a fixed file name with the xlsx content type.
            return template == null
                ? this.NotFound()
                : this.File(template, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", "ShippingAddressImportTemplate.xlsx");
        }

        [HttpPost]
        public async Task<IActionResult> InsertShippingAddress(ShippingAddressVM shippingAddress)
        {
            return this.Ok((object)await this.shippingAddressProcessor.InsertShippingAddressAsync(shippingAddress));
        }

        [HttpPut]
        public async Task<IActionResult> UpdateShippingAddress(ShippingAddressVM shippingAddress)
        {
            return this.Ok((object)await this.shippingAddressProcessor.UpdateShippingAddressAsync(shippingAddress));
        }

        [HttpDelete("{id}")]
        public async Task<IActionResult> DeleteShippingAddress(int id)
        {
            // The id is a route segment: ShippingAddress/DeleteShippingAddress/{id}.
            return this.Ok((object)await this.shippingAddressProcessor.DeleteShippingAddressAsync(id));
        }

        [HttpPost]
        public async Task<IActionResult> ShippingAddressExists(ShippingAddressVM shippingAddress)
        {
            // Sent as a POST with the whole address, so the processor can compare every field
            // rather than an id alone.
            return this.Ok((object)await this.shippingAddressProcessor.ShippingAddressExists(shippingAddress));
        }

        [HttpGet]
        public async Task<IActionResult> GetShippingAddresses(string clientName, string type, int skip)
        {
            // Ok gets the result as its compiled type, with no cast to object. The skip value
            // passes through unchanged, and page size is left to the processor.
            return this.Ok(await this.shippingAddressProcessor.GetShippingAddresses(clientName, type, skip));
        }

        [HttpGet]
        public async Task<IActionResult> GetFilteredShippingAddresses(string clientName, string type, string filter, int skip)
        {
            // Calls the overload that takes a filter, and otherwise matches the listing above.
            return this.Ok(await this.shippingAddressProcessor.GetShippingAddresses(clientName, type, filter, skip));
        }
    }
}

/*
 * Exposes authorized endpoints that pass markup view models, ids and requests straight to the
 * markup processor and return its result as a 200 body. Only the grid read works differently: it
 * opens its own reports database context, asks the processor for the active group's markups, and
 * lets DevExtreme apply the client's paging, sorting and filtering to them.
 */
using DevExtreme.AspNet.Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models.Markup;

namespace ParcelPrep.Web.Server.Controllers
{
    /// <summary>
    /// The markup rules of a MARKUPS active group: grid, add, edit, delete, validation and the
    /// next "between" price.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("Markup/[action]")]
    public class MarkupController : ControllerBase
    {
        private readonly IMarkupProcessor markupProcessor;
        /// <summary>
        /// Creates short-lived reports contexts; each GetMarkups call creates and disposes its own
        /// context, so no context is shared between requests.
        /// </summary>
        private readonly IReportsDbContextFactory contextFactory;

        public MarkupController(IMarkupProcessor markupProcessor, IReportsDbContextFactory contextFactory)
        {
            this.markupProcessor = markupProcessor;
            this.contextFactory = contextFactory;
        }

        [HttpPost]
        public async Task<IActionResult> Insert(MarkupVM vm)
        {
            return this.Ok((object)await this.markupProcessor.Insert(vm));
        }

        [HttpPut]
        public async Task<IActionResult> Update(MarkupVM vm)
        {
            return this.Ok((object)await this.markupProcessor.Update(vm));
        }

        [HttpDelete("{id}")]
        public async Task<IActionResult> Delete(int id)
        {
            // The id comes from the URL segment that the route adds after the action name, e.g.
            // DELETE Markup/Delete/7 deletes markup 7.
            return this.Ok((object)await this.markupProcessor.Delete(id));
        }

        /// <summary>
        /// DevExtreme grid source over the group's markups.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> GetMarkups(int activeGroupId, DataSourceLoadOptions loadOptions)
        {
            // The context is disposed only when the action ends, after LoadAsync has finished, so
            // whatever the processor returns can still be read through it while the grid options
            // are applied.
            using var context = this.contextFactory.CreateDbContext();
            var markups = await this.markupProcessor.GetMarkups(context, activeGroupId);
            return this.Ok(await DataSourceLoader.LoadAsync(markups, loadOptions));
        }

        [HttpPost]
        public async Task<IActionResult> NextBetweenPrice(NextBetweenPriceRequest request)
        {
            // Returns whatever price the processor works out for the request, as a 200 body, with
            // no checks here.
            return this.Ok((object)await this.markupProcessor.NextBetweenPrice(request));
        }

        [HttpPost]
        public async Task<IActionResult> ValidateMarkup(MarkupVM vm)
        {
            return this.Ok((object)await this.markupProcessor.ValidateMarkup(vm));
        }
    }
}

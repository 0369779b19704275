using DevExtreme.AspNet.Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Web.Domain.Interfaces;

namespace ParcelPrep.Web.Server.Controllers
{
    /// <summary>
    /// DevExtreme grid sources: the grid's load options are applied to the processor's query.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("DevExpress/[action]")]
    public class DevExpressController : ControllerBase
    {
        private readonly IActiveGroupProcessor activeGroupProcessor;
        private readonly IReportsDbContextFactory contextFactory;

        public DevExpressController(IActiveGroupProcessor activeGroupProcessor, IReportsDbContextFactory contextFactory)
        {
            this.activeGroupProcessor = activeGroupProcessor;
            this.contextFactory = contextFactory;
        }

        /// <summary>
        /// The published global groups (no client, site or sub-client) of the type.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> ActiveGlobalGroups(string type, DataSourceLoadOptions loadOptions)
        {
            using var context = this.contextFactory.CreateDbContext();
            var groups = await this.activeGroupProcessor.GetGlobalActiveGroup(context, type);
            return this.Ok(await DataSourceLoader.LoadAsync(groups, loadOptions));
        }
    }
}

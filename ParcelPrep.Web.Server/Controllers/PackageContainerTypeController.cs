/*
 * Exposes two authorized GET endpoints that take no input and return, as 200 bodies, the
 * processor's list of package container types and its code-to-description lookup.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Web.Domain.Interfaces;

namespace ParcelPrep.Web.Server.Controllers
{
    /// <summary>
    /// The enabled package container types and their code-to-description lookup.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("PackageContainerType/[action]")]
    public class PackageContainerTypeController : ControllerBase
    {
        private readonly IPackageContainerTypeProcessor packageContainerTypeProcessor;

        public PackageContainerTypeController(IPackageContainerTypeProcessor packageContainerTypeProcessor)
        {
            this.packageContainerTypeProcessor = packageContainerTypeProcessor;
        }

        [HttpGet]
        public async Task<IActionResult> GetPackageContainerTypes()
        {
            return this.Ok((object)await this.packageContainerTypeProcessor.GetPackageContainerTypes());
        }

        /// <summary>
        /// The controller keeps no cache of its own, so each call to either endpoint goes to the
        /// processor.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> GetPackageContainerTypeLookup()
        {
            return this.Ok((object)await this.packageContainerTypeProcessor.GetPackageContainerTypeLookup());
        }
    }
}

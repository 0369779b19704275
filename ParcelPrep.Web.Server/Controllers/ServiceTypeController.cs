using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Web.Domain.Interfaces;

namespace ParcelPrep.Web.Server.Controllers
{
    /// <summary>
    /// Carrier service types; the client filters them by carrier, rate type and enabled flag.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("ServiceType/[action]")]
    public class ServiceTypeController : ControllerBase
    {
        private readonly IServiceTypeProcessor serviceTypeProcessor;

        public ServiceTypeController(IServiceTypeProcessor serviceTypeProcessor)
        {
            this.serviceTypeProcessor = serviceTypeProcessor;
        }

        [HttpGet]
        public async Task<IActionResult> GetServiceTypes(bool isContainerType)
        {
            return this.Ok((object)await this.serviceTypeProcessor.GetServiceTypes(isContainerType));
        }
    }
}

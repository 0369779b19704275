/*
 * Handles list, insert, update and delete of service rules for authorized callers. Each call goes
 * straight to IServiceRuleProcessor and its result is returned as 200 OK. Listing is scoped by
 * active group id, and insert and update take the whole ServiceRuleVM body.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;

namespace ParcelPrep.Web.Server.Controllers
{
    /// <summary>
    /// The rules of a SERVICERULES active group.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("ServiceRule/[action]")]
    public class ServiceRuleController : ControllerBase
    {
        private readonly IServiceRuleProcessor serviceRuleProcessor;

        public ServiceRuleController(IServiceRuleProcessor serviceRuleProcessor)
        {
            this.serviceRuleProcessor = serviceRuleProcessor;
        }

        [HttpGet]
        public async Task<IActionResult> GetRules(int activeGroupId)
        {
            return this.Ok((object)await this.serviceRuleProcessor.GetServiceRules(activeGroupId));
        }

        [HttpPost]
        public async Task<IActionResult> InsertRule(ServiceRuleVM vm)
        {
            return this.Ok((object)await this.serviceRuleProcessor.InsertServiceRule(vm));
        }

        [HttpPut]
        public async Task<IActionResult> UpdateRule(ServiceRuleVM vm)
        {
            // Uses the same view model as insert; which rule changes is left to the processor.
            return this.Ok((object)await this.serviceRuleProcessor.UpdateServiceRule(vm));
        }

        /// <summary>
        /// The id is a route segment, giving ServiceRule/DeleteRule/{id}.
        /// </summary>
        [HttpDelete("{id}")]
        public async Task<IActionResult> DeleteRule(int id)
        {
            return this.Ok((object)await this.serviceRuleProcessor.DeleteServiceRule(id));
        }
    }
}

/*
 * Lists, adds, edits and publishes clients and looks up a client's id by name under
 * Client/{action}. Each request is forwarded to the injected IClientProcessor, and its result is
 * returned as the 200 body.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;

namespace ParcelPrep.Web.Server.Controllers
{
    /// <summary>
    /// Clients: the grid, add, edit, publish and the id of a name.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("Client/[action]")]
    public class ClientController : ControllerBase
    {
        private readonly IClientProcessor clientProcessor;

        public ClientController(IClientProcessor clientProcessor)
        {
            this.clientProcessor = clientProcessor;
        }

        [HttpGet]
        public async Task<IActionResult> GetClientIdFromClientName(string clientName)
        {
            // clientName comes from the query string; matching rules such as case or an unknown
            // name belong to the processor.
            return this.Ok((object)await this.clientProcessor.GetClientIdFromClientName(clientName));
        }

        [HttpPost]
        public async Task<IActionResult> Publish(ClientPublishRequest request)
        {
            // Publishing is a POST with a ClientPublishRequest body; the outcome is in the
            // returned body, not in the status.
            return this.Ok((object)await this.clientProcessor.PublishAsync(request));
        }

        [HttpGet]
        public async Task<IActionResult> GetClients()
        {
            // Takes no filter, so the grid holds whatever clients the processor's grid query
            // returns.
            return this.Ok((object)await this.clientProcessor.GetClientGridAsync());
        }

        [HttpPut]
        public async Task<IActionResult> UpdateClient(ClientVM vm)
        {
            // PUT updates and POST inserts, both with the same ClientVM shape bound from the body.
            return this.Ok((object)await this.clientProcessor.UpdateClientAsync(vm));
        }

        [HttpPost]
        public async Task<IActionResult> InsertClient(ClientVM vm)
        {
            return this.Ok((object)await this.clientProcessor.InsertClientAsync(vm));
        }
    }
}

/*
 * Exposes active groups at ActiveGroup/{action}. Each action passes its bound arguments to the
 * injected IActiveGroupProcessor, awaits it, and answers 200 with whatever the processor returned,
 * so success or failure travels in the body rather than the status code. The only local work is in
 * the two plural lookups: the private Split helper turns their comma-joined query value into a
 * list before the processor sees it. The controller holds no state besides the processor
 * reference, and the class-level Authorize attribute applies to all of its actions.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;

namespace ParcelPrep.Web.Server.Controllers
{
    /// <summary>
    /// Active groups of bins, bin maps, rates, service rules and markups: lists, add, copy,
    /// delete and publish.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("ActiveGroup/[action]")]
    public class ActiveGroupController : ControllerBase
    {
        /// <summary>
        /// The injected processor does all the querying and saving; this controller only maps
        /// requests onto its calls.
        /// </summary>
        private readonly IActiveGroupProcessor activeGroupProcessor;

        public ActiveGroupController(IActiveGroupProcessor activeGroupProcessor)
        {
            this.activeGroupProcessor = activeGroupProcessor;
        }

        [HttpPost]
        public async Task<IActionResult> Publish(ActiveGroupPublishVM vm)
        {
            // The processor's result is returned as the 200 body whatever it reports, so a caller
            // must read the body to learn how publishing went.
            return this.Ok((object)await this.activeGroupProcessor.Publish(vm));
        }

        /// <summary>
        /// The copy is made for the user id the client sends from its sign-in claims.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> CopyActiveGroup(ActiveGroupCopyRequest request)
        {
            // Only the group id and the user id are taken from the request body; nothing else in
            // it reaches the processor.
            return this.Ok((object)await this.activeGroupProcessor.CopyActiveGroup(request.ActiveGroupId, request.UserId));
        }

        [HttpPost]
        public async Task<IActionResult> CopyActiveGroupToSubClient(ActiveGroupCopyToSubClientRequest request)
        {
            return this.Ok((object)await this.activeGroupProcessor.CopyActiveGroupToSubClient(request));
        }

        [HttpGet]
        public async Task<IActionResult> GetActiveGroupById(int Id)
        {
            // Id binds from the query string, as ActiveGroup/GetActiveGroupById?Id=5.
            return this.Ok((object)await this.activeGroupProcessor.GetActiveGroupById(Id));
        }

        [HttpGet]
        public async Task<IActionResult> GetActiveGroupsBySite(string type, string siteName)
        {
            return this.Ok((object)await this.activeGroupProcessor.GetActiveGroupsBySite(type, siteName));
        }

        [HttpGet]
        public async Task<IActionResult> GetActiveGroupsByType(string type)
        {
            return this.Ok((object)await this.activeGroupProcessor.GetActiveGroupsByType(type));
        }

        [HttpGet]
        public async Task<IActionResult> GetActiveGroupsBySubClient(string type, string subClient)
        {
            return this.Ok((object)await this.activeGroupProcessor.GetActiveGroupsBySubClient(type, subClient));
        }

        [HttpGet]
        public async Task<IActionResult> GetActiveGroupsByClient(string type, string client)
        {
            return this.Ok((object)await this.activeGroupProcessor.GetActiveGroupsByClient(type, client));
        }

        [HttpDelete("{id}")]
        public async Task<IActionResult> DeleteActiveGroup(int id)
        {
            // The {id} route segment gives URLs like ActiveGroup/DeleteActiveGroup/5. Any rule
            // about which groups may be deleted is applied by the processor and reported in the
            // 200 body.
            return this.Ok((object)await this.activeGroupProcessor.DeleteUnpublishedActiveGroup(id));
        }

        [HttpPost]
        public async Task<IActionResult> AddActiveGroup(ActiveGroupVM vm)
        {
            return this.Ok((object)await this.activeGroupProcessor.AddActiveGroup(vm));
        }

        /// <summary>
        /// subClients arrives as one comma-joined value.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> GetActiveGroupsBySubClients(string type, string subClients)
        {
            // Example: subClients="A, B,,C" reaches the processor as ["A","B","C"].
            return this.Ok((object)await this.activeGroupProcessor.GetActiveGroupsBySubClients(type, Split(subClients)));
        }

        /// <summary>
        /// sites arrives as one comma-joined value.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> GetActiveGroupsBySites(string type, string sites)
        {
            return this.Ok((object)await this.activeGroupProcessor.GetActiveGroupsBySites(type, Split(sites)));
        }

        private static List<string> Split(string values)
        {
            // A null input becomes an empty list instead of throwing. TrimEntries strips spaces
            // around each value and RemoveEmptyEntries drops blank ones, so " a , ,b" gives
            // ["a","b"]. There is no escaping, so a value that itself contains a comma is split in
            // two.
            return (values ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();
        }
    }
}

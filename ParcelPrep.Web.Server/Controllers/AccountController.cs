/*
 * Serves one POST action to signed-in users, which forwards the request body to the account
 * processor and returns whatever it produces with status 200.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models.Account;

namespace ParcelPrep.Web.Server.Controllers
{
    /// <summary>
    /// The calculated balance of a billing account.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("Account/[action]")]
    public class AccountController : ControllerBase
    {
        private readonly IAccountProcessor accountProcessor;

        public AccountController(IAccountProcessor accountProcessor)
        {
            this.accountProcessor = accountProcessor;
        }

        [HttpPost]
        public async Task<IActionResult> GetCalculatedBalance(AccountCalculatedBalanceRequest request)
        {
            // The cast to object selects the Ok(object) overload, so the processor's result is
            // serialized as is, with no mapping of failures to error codes.
            return this.Ok((object)await this.accountProcessor.GetCalculatedBalance(request));
        }
    }
}

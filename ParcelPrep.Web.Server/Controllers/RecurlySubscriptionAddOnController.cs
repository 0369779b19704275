/*
 * Forwards billing-account queries and subscription add-on changes to
 * IRecurlySubscriptionAddOnProcessor for authorized callers, and returns each result as 200 OK. An
 * e-mail address leads to accounts, an account id leads to that account's subscriptions, and a
 * sub-client id leads to its linked add-ons. One PUT saves a whole batch of add-on records.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;

namespace ParcelPrep.Web.Server.Controllers
{
    /// <summary>
    /// Billing accounts, their subscription add-ons and the add-ons linked to a sub-client.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("RecurlySubscriptionAddOn/[action]")]
    public class RecurlySubscriptionAddOnController : ControllerBase
    {
        private readonly IRecurlySubscriptionAddOnProcessor recurlySubscriptionAddOnProcessor;

        public RecurlySubscriptionAddOnController(IRecurlySubscriptionAddOnProcessor recurlySubscriptionAddOnProcessor)
        {
            this.recurlySubscriptionAddOnProcessor = recurlySubscriptionAddOnProcessor;
        }

        [HttpGet]
        public async Task<IActionResult> GetRecurlySubscriptionAddOnsForSubClient(int subClientId)
        {
            return this.Ok((object)await this.recurlySubscriptionAddOnProcessor.GetRecurlySubscriptionAddOnsForSubClient(subClientId));
        }

        [HttpPut]
        public async Task<IActionResult> AddRecurlySubscriptionAddOns(IEnumerable<RecurlySubscriptionAddOnVM> recurlySubscriptionAddOnVMs)
        {
            // The body is a JSON array, and the whole collection is handed over in one call.
            return this.Ok((object)await this.recurlySubscriptionAddOnProcessor.AddRecurlySubscriptionAddOns(recurlySubscriptionAddOnVMs));
        }

        [HttpGet]
        public async Task<IActionResult> GetRecurlyAccountByEmail(string email)
        {
            // Calls the plural GetRecurlyAccounts, so the result may hold more than one account
            // despite the action's singular name.
            return this.Ok((object)await this.recurlySubscriptionAddOnProcessor.GetRecurlyAccounts(email));
        }

        [HttpGet]
        public async Task<IActionResult> GetRecurlyAccountSubscriptions(string accountId)
        {
            // The account id is a string, passed through without parsing.
            return this.Ok((object)await this.recurlySubscriptionAddOnProcessor.GetRecurlyAccountSubscriptions(accountId));
        }
    }
}

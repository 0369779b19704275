/*
 * Declares account and add-on lookups: accounts are found by email, add-ons by account id, and
 * stored add-on links by sub client id, optionally narrowed to one type.
 */
using ParcelPrep.Web.Domain.Models;
using DaldeZoCore.Common.Models;
using DaldeZoCore.RecurlyExtensions.Models;

namespace ParcelPrep.Web.Domain.Interfaces
{
    /// <summary>
    /// Billing accounts, their subscription add-ons and the add-ons linked to sub clients.
    /// </summary>
    public interface IRecurlySubscriptionAddOnProcessor
    {
        Task<IResult<List<RecurlyAccount>>> GetRecurlyAccounts(string email);
        Task<IResult<List<RecurlyAddOn>>> GetRecurlyAccountSubscriptions(string accountId);
        Task<IResult<IEnumerable<RecurlySubscriptionAddOnVM>>> GetRecurlySubscriptionAddOnsForSubClient(int subClientId);
        Task<IResult<RecurlySubscriptionAddOnVM>> GetRecurlySubscriptionAddOnForSubClientByType(int subClientId, string subscriptionAddOnType);
        /// <summary>
        /// Takes many view models in one call and returns only success or failure, with no ids.
        /// </summary>
        Task<IResult> AddRecurlySubscriptionAddOns(IEnumerable<RecurlySubscriptionAddOnVM> recurlySubscriptionAddOnVMs);
    }
}

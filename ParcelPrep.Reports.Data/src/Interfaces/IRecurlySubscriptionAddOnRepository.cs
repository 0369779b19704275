/*
 * Adds RecurlySubscriptionAddOn access per sub client id: one add-on chosen by type string, all of
 * them as an enumerable, and an upsert of a batch.
 */
using Microsoft.EntityFrameworkCore;
using DaldeZoCore.Common.Utilities;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface IRecurlySubscriptionAddOnRepository : IBaseRepository<RecurlySubscriptionAddOn>
    {
        Task<RecurlySubscriptionAddOn> GetSubClientRecurlySubscriptionAddOnByType(int subClientId, string type);
        Task<IEnumerable<RecurlySubscriptionAddOn>> GetRecurlySubscriptionAddOnsForSubClient(int subClientId);
        Task UpsertRecurlySubscriptionAddOns(IEnumerable<RecurlySubscriptionAddOn> recurlySubscriptionAddOns);
    }
}

/*
 * Declares one lookup that returns the Psv account sync rows for a sub client, unwrapped.
 */
using ParcelPrep.Web.Domain.Models.OrderIntegrations;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ParcelPrep.Web.Domain.Interfaces
{
    public interface IPsvAccountSyncProcessor
    {
        Task<List<PsvAccountSyncVM>> GetAccountsForSubClient(string subClientName);
    }
}

/*
 * Declares reading sync status by sub client id and sync type, and syncing invoices. Both return a
 * PsvSyncStatusVM.
 */
using ParcelPrep.Web.Domain.Models.OrderIntegrations;
using System.Threading.Tasks;

namespace ParcelPrep.Web.Domain.Interfaces
{
    public interface IPsvSyncStatusProcessor
    {
        Task<PsvSyncStatusVM> GetPsvSyncStatus(int subClientId, string syncType);
        
        Task<PsvSyncStatusVM> SyncPsvInvoices(int subClientId, string subClientName);
    }
}

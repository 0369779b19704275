using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

namespace ParcelPrep.Web.Domain.Models.OrderIntegrations
{
    /// <summary>
    /// The order system's address and API user, to get a token with.
    /// </summary>
    public class IntegrationTokenRequest
    {
        public string BaseUrl { get; set; }
        public string ApiUserName { get; set; }
        public string ApiUserPassword { get; set; }
    }

    /// <summary>
    /// Asks for the orders of a sub client waiting in the order system.
    /// </summary>
    public class IntegrationOrdersRequest
    {
        public string SubClientName { get; set; }
        public IntegrationType IntegrationType { get; set; }
    }

    /// <summary>
    /// Adds the charge of a shipped package to its invoice in the order system.
    /// </summary>
    public class AddPackageChargeRequest
    {
        public string SubClientName { get; set; }
        public IntegrationType IntegrationType { get; set; }
        public string BaseUrl { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public int InvoiceId { get; set; }
        public string Carrier { get; set; }
        public string TrackingNumber { get; set; }
        public decimal Charge { get; set; }
        public decimal Cost { get; set; }
    }

    /// <summary>
    /// Sends all package charges of an invoice to the order system again.
    /// </summary>
    public class ReconcileOrderSyncBackRequest
    {
        public string SubClientName { get; set; }
        public IntegrationType IntegrationType { get; set; }
        public string BaseUrl { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public int InvoiceId { get; set; }
    }

    /// <summary>
    /// Asks for the package charges of the order behind an invoice.
    /// </summary>
    public class GetPackageChargesForOrderRequest
    {
        public string SubClientName { get; set; }
        public IntegrationType IntegrationType { get; set; }
        public int InvoiceId { get; set; }
    }

    /// <summary>
    /// Marks whether sending charges back for an order failed.
    /// </summary>
    public class SetSyncBackErrorOccurredRequest
    {
        public int OrderId { get; set; }
        public bool SyncBackErrorOccurred { get; set; }
    }

    /// <summary>
    /// Asks for the state of a sync of a sub client (SyncType names which).
    /// </summary>
    public class PsvSyncStatusRequest
    {
        public string SubClientName { get; set; }
        public string SyncType { get; set; }
    }

    /// <summary>
    /// Asks for a sync of a sub client (SyncType names which) to be queued.
    /// </summary>
    public class PsvSyncRequest
    {
        public string SubClientName { get; set; }
        public string SyncType { get; set; }
    }
}

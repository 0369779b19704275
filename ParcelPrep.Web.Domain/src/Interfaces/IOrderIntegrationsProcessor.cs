using ParcelPrep.Web.Domain.Models.OrderIntegrations;
using System.Collections.Generic;
using System.Threading.Tasks;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Integrations.Models.PrintSmithVision;
using DaldeZoCore.ParcelPrepExtensions;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

namespace ParcelPrep.Web.Domain.Interfaces
{
    /// <summary>
    /// Contract for syncing orders, invoices and charges with the PrintSmith management system
    /// (PSV).
    /// </summary>
    public interface IOrderIntegrationsProcessor
    {
        /// <summary>
        /// Get Token response for Print Smith integration
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<IResult<PrintSmithApiResponse>> GetTokenAsync(IntegrationTokenRequest request);
        /// <summary>
        /// Get the import orders back from the API
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<IResult<IntegrationOrdersResponse>> GetImportOrdersAsync(IntegrationOrdersRequest request);
        /// <summary>
        /// Get list of Account Numbers from PSV
        /// </summary>
        /// <param name="type"></param>
        /// <param name="subClientName"></param>
        /// <returns></returns>
        Task<IResult<List<PsvAccountSyncVM>>> GetAccountNames(IntegrationType type, string subClientName);
        /// <summary>
        /// Get list of Production Locations for the request
        /// </summary>
        /// <param name="type"></param>
        /// <param name="baseUrl"></param>
        /// <param name="clientId"></param>
        /// <param name="clientSecret"></param>
        /// <returns></returns>
        Task<IResult<List<string>>> GetProductionLocations(IntegrationType type, string baseUrl, string clientId, string clientSecret);
        /// <summary>
        /// Add a package charge to a PrintSmith header.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<IResult<BaseResponse>> AddPackageCharge(AddPackageChargeRequest request);
        /// <summary>
        /// Look up the actuals for a pacakge and make them up to date on POS
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<IResult<BaseResponse>> ReconcileOrderSyncBack(ReconcileOrderSyncBackRequest request);
        /// <summary>
        /// Get invoice charges in the pattern that billing expects charges to be on manifest
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<IResult<List<InvoiceCharge>>> GetInvoiceCharges(GetPackageChargesForOrderRequest request);
        
        /// <summary>
        /// Set sync back error occured
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<IResult<BaseResponse>> SetSyncBackErrorOccurred(SetSyncBackErrorOccurredRequest request);
        
        /// <summary>
        /// Get sync status for PSV
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<IResult<PsvSyncStatusResponse>> GetPsvSyncStatus(PsvSyncStatusRequest request);
        
        /// <summary>
        /// Manually sync invoices to PSV and check the status
        /// </summary>
        /// <param name="subClientName"></param>
        /// <returns></returns>
        Task<IResult<PsvSyncStatusResponse>> SyncPsvInvoices(string subClientName);

        /// <summary>
        /// Filter a list of invoice ids to only keep those that have shared associations
        /// </summary>
        /// <param name="invoiceIds"></param>
        /// <param name="subClientName"></param>
        /// <param name="integrationType"></param>
        /// <returns></returns>
        Task<IResult<List<int>>> FilterInvoicesOnSharedMisIntegrationAssociations(List<int> invoiceIds, string subClientName, IntegrationType integrationType);
    }
}

using System.Collections.Generic;
using System.Threading.Tasks;
using ParcelPrep.Web.Domain.Models.OrderIntegrations;
using ParcelPrep.Web.Domain.Models.Orders;
using DaldeZoCore.Integrations.Models.PrintSmithVision;
using DaldeZoCore.Common.Models;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

namespace ParcelPrep.Web.Domain.Interfaces
{
    /// <summary>
    /// Contract for order create, read, update, delete, shipping, and integration lookups.
    /// </summary>
    public interface IOrderProcessor
    {
        /// <summary>
        /// Insert a order to the database
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<IResult<OrderResponse>> CreateAsync(OrderRequest request);
        
        /// <summary>
        /// Read a order by Id from the database
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<IResult<OrderResponse>> ReadAsync(OrderRequest request);
        
        /// <summary>
        /// Update a order by Id
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<IResult<OrderResponse>> UpdateAsync(OrderRequest request);
        
        /// <summary>
        /// Remove a order by Id from the database
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<IResult<OrderResponse>> DeleteAsync(OrderRequest request);
        
        /// <summary>
        /// Get all the orders by client Id from the database
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<IResult<OrderResponse>> GetAllBySubClientNameAsync(OrderRequest request);

        /// <summary>
        /// Ship a Order
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<IResult<OrderResponse>> Ship(OrderRequest request);

        /// <summary>
        /// Update the Order weight from the sum of constituent package weights
        /// </summary>
        /// <param name="orderId"></param>
        /// <returns></returns>
        Task UpdateOrderWeight(int orderId);

        /// <summary>
        /// Update the Order estimate costs etc from the sum of constituent package costs where not null
        /// </summary>
        /// <param name="orderId"></param>
        /// <returns></returns>
        Task UpdateOrderCosts(int orderId);

        /// <summary>
        /// Gets a order by its Id
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<IResult<OrderResponse>> GetByIdAsync(OrderRequest request);
        
        /// <summary>
        /// Insert an import order to the database
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<IResult<OrderResponse>> ImportUpdateAsync(ImportOrderRequest request);

        /// <summary>
        /// Get the order associated with an integration record
        /// </summary>
        /// <param name="subClientName"></param>
        /// <param name="integrationRecordId"></param>
        /// <param name="integrationType"></param>
        /// <returns></returns>
        Task<IResult<OrderVM>> GetOrderByIntegrationRecord(string subClientName, int integrationRecordId, IntegrationType integrationType);

        /// <summary>
        /// Get orders by a list of import ids (identifiers for integrations)
        /// </summary>
        /// <param name="integrationRecordIds"></param>
        /// <param name="subClientName"></param>
        /// <param name="integrationType"></param>
        /// <returns></returns>
        Task<IResult<List<OrderVM>>> GetOrdersByIntegrationRecords(List<int> integrationRecordIds, string subClientName, IntegrationType integrationType);

        /// <summary>
        /// Sets the SyncBackErrorOccurred
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="syncBackErrorOccurred"></param>
        /// <returns></returns>
        Task<IResult<bool>> SetSyncBackErrorOccurred(int orderId, bool syncBackErrorOccurred);

        /// <summary>
        /// Get charges on a order represented as an invoice
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        Task<IResult<List<InvoiceCharge>>> GetPackageChargesForInvoice(GetPackageChargesForOrderRequest request);

        /// <summary>
        /// Get list of account names on orders for the sub client by integration type
        /// </summary>
        /// <param name="subClientName"></param>
        /// <param name="integrationType"></param>
        /// <returns></returns>
        Task<IResult<List<string>>> GetAccountNamesOnOrdersByIntegrationType(string subClientName, IntegrationType integrationType);

        /// <summary>
        /// Gets the integration records of a specific integration type for a specific
        /// list of subclientIds
        /// </summary>
        /// <param name="subClientIds"></param>
        /// <param name="integrationType"></param>
        /// <returns></returns>
        Task<IResult<List<SubClientIntegrationRecords>>> GetIntegrationRecordsForSubClients(List<int> subClientIds, IntegrationType integrationType);
    }
}

/*
 * Adds Order operations beside the base contract's generic writes: its own create, update and
 * delete, and a read by sub client from an Order value. Integration-record lookups take one id or
 * many. A flag records a sync-back error, and a read returns the orders carrying it. A further
 * read returns the Package charges of one order.
 */
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Models;
using DaldeZoCore.Common.Utilities;
using System;
using System.Collections.Generic;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface IOrderRepository : IBaseRepository<Order>
    {
        Task<Order> UpdateOrderAsync(Order order);
        Task<Order> CreateOrderAsync(Order order);
        Task<bool> DeleteOrderAsync(int id);
        Task<IEnumerable<Order>> GetOrdersBySubClientAsync(Order order);
        /// <summary>
        /// These three lookups each key on the sub client id, the integration record id or ids, and
        /// the IntegrationType together; this one returns only the int id.
        /// </summary>
        Task<int> GetOrderIdByIntegrationRecord(int subClientId, int integrationRecordId, IntegrationType integrationType);
        Task<Order> GetOrderByIntegrationRecord(int subClientId, int integrationRecordId, IntegrationType integrationType);
        Task<List<Order>> GetOrdersByIntegrationRecords(int subClientId, List<int> integrationRecordIds, IntegrationType integrationType);
        Task<bool> SetSyncBackErrorOccurred(int id, bool syncBackErrorOccurred);
        Task<List<Package>> GetPackageChargesForOrder(int orderId);
        Task<List<Order>> GetOrdersWithSyncBackError();
        Task<List<Order>> GetIntegrationRecordsForSubClients(List<int> subClientIds, IntegrationType integrationType);
    }
}

/*
 * Stores and reads orders for reporting through a context factory, and every method opens its own
 * short-lived context instead of sharing one. Inserts, updates, deletes and some lookups go
 * through the base repository's helpers, while the integration and sync-back queries read the
 * Orders set directly. Most lookups skip orders whose status is "DELETED". Several queries project
 * into partly filled Order or Package objects, so fields that are not set keep their default
 * values.
 */
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using Microsoft.Extensions.Logging;
using DaldeZoCore.Common.Utilities;
using System;
using System.Collections.Generic;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

namespace ParcelPrep.Reports.Data.Repositories
{
    public class OrderRepository : BaseRepository<Order>, IOrderRepository
    {
        /// <summary>
        /// Kept in this class, though the base also receives it, so that UpdateOrderAsync can log
        /// before it throws.
        /// </summary>
        private readonly ILogger<OrderRepository> logger;

        public OrderRepository(IReportsDbContextFactory factory, ILogger<OrderRepository> logger) : base(factory, logger)
        {
            this.logger = logger;
        }

        public async Task<Order> UpdateOrderAsync(Order order)
        {
            using var context = factory.CreateDbContext();
            // Every order is loaded into memory and then matched by id on the client side.
            var o = (await context.Orders.ToListAsync())
                .FirstOrDefault(o => o.Id == order.Id);

            if (o != null)
            {
                // Only the shipment collection is copied from the incoming order, so other changed
                // fields on the argument are not saved.
                o.FkOrderShipments = order.FkOrderShipments;
                return await UpdateAsync(o);
            }

            // A missing order is logged and then raised as an exception, whereas DeleteOrderAsync
            // returns false in the same case.
            var errorMessage = $"Order with id {order.Id} was not found.";
            logger.LogError(errorMessage);
            throw new Exception(errorMessage);
        }

        public async Task<Order> CreateOrderAsync(Order order)
        {
            using var context = factory.CreateDbContext();
            return await InsertAsync(order);
        }

        public async Task<bool> DeleteOrderAsync(int id)
        {
            using var context = factory.CreateDbContext();
            // Uses the same load-all-then-match lookup as UpdateOrderAsync, so the delete runs
            // only for an id that exists.
            var order = (await context.Orders.ToListAsync()).FirstOrDefault(o => o.Id == id);
            if (order != null)
            {
                return await DeleteAsync(order.Id);
            }
            return false;
        }

        public async Task<IEnumerable<Order>> GetOrdersBySubClientAsync(Order order)
        {
            using var context = factory.CreateDbContext();
            return await QueryAsync(n => n.ClientName == order.ClientName && n.SiteName == order.SiteName && n.SubClientName == order.SubClientName)
                ?? new List<Order>();
        }

        public async Task<int> GetOrderIdByIntegrationRecord(int subClientId, int integrationRecordId, IntegrationType integrationType)
        {
            using ReportsDbContext context = factory.CreateDbContext();
            // The result is an int, so when nothing matches, FirstOrDefaultAsync returns 0 rather
            // than null.
            return await context.Orders
                .Where(o => o.FkSubClientId == subClientId && o.IntegrationRecordId == integrationRecordId && o.IntegrationType == integrationType && o.OrderStatus != "DELETED")
                .Select(o => o.Id)
                .FirstOrDefaultAsync();
        }

        public async Task<Order> GetOrderByIntegrationRecord(int subClientId, int integrationRecordId, IntegrationType integrationType)
        {
            using ReportsDbContext context = factory.CreateDbContext();
            // When nothing matches, an empty Order is returned instead of null, so callers must
            // check its Id, not test for null.
            return await context.Orders
                .Where(o => o.FkSubClientId == subClientId && o.IntegrationRecordId == integrationRecordId && o.IntegrationType == integrationType && o.OrderStatus != "DELETED")
                .FirstOrDefaultAsync() ?? new Order();
        }

        public async Task<List<Order>> GetOrdersByIntegrationRecords(int subClientId, List<int> integrationRecordIds, IntegrationType integrationType)
        {
            using ReportsDbContext context = factory.CreateDbContext();
            // The id list's Contains becomes a set filter in the query, so an empty list returns
            // no orders. The null checks come before .Value so that rows without an integration
            // record are skipped.
            return await context.Orders
                .Include(o => o.FkOrderShipments)
                .Where(o => o.IntegrationType != null && o.IntegrationType == integrationType && o.IntegrationRecordId != null && integrationRecordIds.Contains(o.IntegrationRecordId.Value) && o.FkSubClientId == subClientId && o.OrderStatus != "DELETED")
                .ToListAsync() ?? new List<Order>();
        }

        public async Task<bool> SetSyncBackErrorOccurred(int id, bool syncBackErrorOccurred)
        {
            using var context = factory.CreateDbContext();
            var order = await context.Orders.Where(o => o.Id == id).FirstOrDefaultAsync();

            if (order == null)
            {
                return false;
            }

            order.SyncBackErrorOccurred = syncBackErrorOccurred;

            var updatedOrder = await UpdateAsync(order);
            // Reports success only when the base update hands back an order with the same id.
            return updatedOrder != null && updatedOrder.Id == id;
        }

        public async Task<List<Package>> GetPackageChargesForOrder(int orderId)
        {
            using var context = factory.CreateDbContext();

            // Flattens the packages of every shipment of the order into Package objects inside the
            // query. The filter below then runs in memory and keeps only packages with a tracking
            // number and a positive cost and charge; for example, a package with Cost 0 and Charge
            // 5 is dropped.
            return (await context.Orders.Where(o => o.Id == orderId)
                .Include(o => o.FkOrderShipments)
                .SelectMany(o => o.FkOrderShipments.SelectMany(os => os.FkOrderShipmentPackages))
                .Select(p => new Package()
                {
                    TrackingNumber = p.TrackingNumber,
                    Cost = p.Cost,
                    Charge = p.Charge,
                    Carrier = p.Carrier,
                })
                .ToListAsync() ?? new List<Package>())
                .Where(p => p.TrackingNumber.HasValue() && p.Cost > 0 && p.Charge > 0)
                .ToList();
        }

        public async Task<List<Order>> GetOrdersWithSyncBackError()
        {
            using ReportsDbContext context = factory.CreateDbContext();
            // Only Id, IntegrationRecordId and SubClientName are filled in, and only orders with
            // IntegrationType None are included.
            return await context.Orders
                .Where(o => o.OrderStatus != "DELETED" && o.SyncBackErrorOccurred == true && o.IntegrationType == IntegrationType.None)
                .Select(o => new Order { Id = o.Id, IntegrationRecordId = o.IntegrationRecordId, SubClientName = o.SubClientName })
                .ToListAsync() ?? new List<Order>();
        }

        public async Task<List<Order>> GetIntegrationRecordsForSubClients(List<int> subClientIds, IntegrationType integrationType)
        {
            using ReportsDbContext context = factory.CreateDbContext();
            // This query has no status filter. Each result holds just the record id and the
            // sub-client's name, built inside the projection.
            return await context.Orders
                .Include(o => o.FkSubClient)
                .Where(o => o.IntegrationType == integrationType && o.FkSubClientId != null && subClientIds.Contains(o.FkSubClientId.Value))
                .Select(o => new Order { IntegrationRecordId = o.IntegrationRecordId, FkSubClient = new SubClient { Name = o.FkSubClient.Name } })
                .ToListAsync() ?? new List<Order>();
        }
    }
}

/*
 * Reads and writes order shipments and their packages. It mixes the base repository helpers
 * (InsertAsync, UpdateAsync, DeleteAsync, QueryFirstOrDefaultAsync) with direct queries on a
 * context that the factory creates for each call. The get, update and delete lookups by id load
 * every order shipment into memory and then filter there. The shipping and label queries drop
 * packages that already carry a tracking number or certain event statuses. The label queries split
 * packages into FIRST_CLASS and all other service types, and each takes at most 50 rows in
 * ascending Id order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace ParcelPrep.Reports.Data.Repositories
{
	public class OrderShipmentRepository : BaseRepository<OrderShipment>, IOrderShipmentRepository
	{
		/// <summary>
		/// Used for the not-found error in UpdateOrderShipmentAsync and the failure log in
		/// GetOrderShipmentAndPackagesForShipping.
		/// </summary>
		private readonly ILogger<OrderShipmentRepository> logger;

        public OrderShipmentRepository(IReportsDbContextFactory factory, ILogger<OrderShipmentRepository> logger) : base(factory, logger)
		{
			this.logger = logger;
		}

        public async Task<OrderShipment> GetOrderShipmentByIdAsync(int id)
        {		
			using ReportsDbContext context = factory.CreateDbContext();
			// Materializes all order shipments, then takes the first with the matching id in
			// memory, giving null when none matches.
			return (await context.OrderShipments.ToListAsync()).FirstOrDefault(o => o.Id == id);
		}

		public async Task<OrderShipment> CreateOrderShipmentAsync(OrderShipment orderShipment)
        {
			using ReportsDbContext context = factory.CreateDbContext();

			// Insertion goes through the base InsertAsync, and its result is returned as is.
			return await InsertAsync(orderShipment);
        }

		public async Task<OrderShipment> UpdateOrderShipmentAsync(OrderShipment orderShipment)
		{
			using ReportsDbContext context = factory.CreateDbContext();
			var list = await context.OrderShipments.ToListAsync();
			var e = list.FirstOrDefault(os => os.Id == orderShipment.Id);
			if (e != null)
			{
				// Only the package collection is copied onto the loaded entity; other values on
				// the argument are not applied before UpdateAsync.
				e.FkOrderShipmentPackages = orderShipment.FkOrderShipmentPackages;
				return await UpdateAsync(e);
			}
			// A missing id is logged and thrown rather than returned as null, unlike the
			// bool-returning overload below.
			var error = $"Order shipment with id {orderShipment.Id} was not found.";
			logger.LogError(error);
			throw new Exception(error);
		}

		public async Task<bool> DeleteOrderShipmentAsync(int id)
        {
			using ReportsDbContext context = factory.CreateDbContext();
			var list = await context.OrderShipments.ToListAsync();
			var e = list.FirstOrDefault(os => os.Id == id);

			if (e != null)
			{
				// The base DeleteAsync result is returned for a found id; a missing id returns
				// false without calling it.
				return await DeleteAsync(e.Id);

			}
			return false;
        }

		public async Task<OrderShipment> GetOrderShipmentAndPackagesForShipping(int orderShipmentId)
		{
			// Any exception is logged and swallowed, and a new empty OrderShipment is returned, so
			// callers get a non-null object both on failure and when no row matches.
			try
			{
				using ReportsDbContext context = factory.CreateDbContext();
				// Projects selected columns and the order into a new OrderShipment and keeps only
				// packages with no tracking number and no DELETED or PROCESSED event; e.g. three
				// packages, one tracked and one with a PROCESSED event, come back as one package.
				return await context.OrderShipments.Where(os => os.Id == orderShipmentId)
					.Include(os => os.FkOrderShipmentPackages).Select(os =>
						new OrderShipment()
						{
							Id = os.Id,
							OrderId = os.OrderId,
							IntegrationParentId = os.IntegrationParentId,
							IntegrationRecordId = os.IntegrationRecordId,
							ClientName = os.ClientName,
							SiteName = os.SiteName,
							SubClientName = os.SubClientName,
							OrderShipmentNumber = os.OrderShipmentNumber,
							OrderShipmentStatus = os.OrderShipmentStatus,
							ShipDateUtc = os.ShipDateUtc,
							ServiceLevel = os.ServiceLevel,
							FkOrder = os.FkOrder,
							//Remove Packages that have already been created
							FkOrderShipmentPackages = os.FkOrderShipmentPackages
                                    .Where(p => string.IsNullOrEmpty(p.TrackingNumber) && 
                                        !p.FkPackageEvents.Any(pe => pe.Status == "DELETED" || pe.Status == "PROCESSED"))
                                    .ToList(),
                        }).FirstOrDefaultAsync() ?? new OrderShipment();
			}
			catch (Exception e)
			{
				logger.LogError($"{nameof(GetOrderShipmentAndPackagesForShipping)} failed: Message: {e.Message} Inner Exception: {e.InnerException}");
				return new OrderShipment();
			}
		}

		public async Task<List<Package>> GetPackageLabelsByOrderShipmentId(int orderShipmentId)
		{
			using ReportsDbContext context = factory.CreateDbContext();
			// Non-FIRST_CLASS packages with no PROCESSED, EXCEPTION or DELETED event, ordered by
			// Id and capped at 50, carrying only the label fields; with 120 such packages, the 50
			// lowest ids are returned.
			return await context.Packages.Where(x => x.FkOrderShipmentId == orderShipmentId && x.ServiceType != "FIRST_CLASS" 
				&& !x.FkPackageEvents.Any(y => y.Status == "PROCESSED" || y.Status == "EXCEPTION" || y.Status == "DELETED")).OrderBy(x => x.Id).Take(50)
				.Select(p => new Package()
				{
					Zpl = p.Zpl,
					Id = p.Id,
					PackageIdCosmos = p.PackageIdCosmos,
					PackageContainerType = p.PackageContainerType,
					ServiceType = p.ServiceType
				}).ToListAsync();
		}
		public async Task<List<Package>> GetPackageLabelsByOrderShipmentIdFirstClass(int orderShipmentId)
		{
			using ReportsDbContext context = factory.CreateDbContext();
			// Same filter, order, cap and projected fields as the method above, but for
			// FIRST_CLASS packages only.
			return await context.Packages.Where(x => x.FkOrderShipmentId == orderShipmentId && x.ServiceType == "FIRST_CLASS" 
				&& !x.FkPackageEvents.Any(y => y.Status == "PROCESSED" || y.Status == "EXCEPTION" || y.Status == "DELETED")).OrderBy(x => x.Id).Take(50)
				.Select(p => new Package()
				{
					Zpl = p.Zpl,
					Id = p.Id,
					PackageContainerType = p.PackageContainerType,
					PackageIdCosmos = p.PackageIdCosmos,
					ServiceType = p.ServiceType
				}).ToListAsync();
		}

		/// <summary>
		/// Marks a shipment completed with its output file and web job event; returns false when no
		/// shipment has the id, otherwise whether UpdateAsync returned a non-null entity.
		/// </summary>
		public async Task<bool> UpdateOrderShipmentAsync(int orderShipmentId, string fileName, int webJobEventId)
		{
			var orderShipment = await QueryFirstOrDefaultAsync(x => x.Id.Equals(orderShipmentId));
			if (orderShipment == null)
			{
				return false;
			}

			orderShipment.OutputFileName = fileName;
			orderShipment.FkWebJobEventId = webJobEventId;
			orderShipment.OrderShipmentStatus = "COMPLETED";
			return await UpdateAsync(orderShipment) != null;

		}

		public async Task<List<OrderShipment>> GetOrderShipmentsByOrderId(int orderId)
		{
			using ReportsDbContext context = factory.CreateDbContext();
			// Loads the parent order with each shipment and leaves out shipments whose status is
			// DELETED.
			return await context.OrderShipments.Include(x => x.FkOrder).Where(x => x.OrderId == orderId && x.OrderShipmentStatus != "DELETED").ToListAsync();
		}

		public async Task<List<string>> GetOrderShipmentStatusesForOrder(int orderId)
		{
			using ReportsDbContext context = factory.CreateDbContext();
			// One status per shipment of the order, DELETED included, so repeated statuses appear
			// repeatedly.
			return await context.OrderShipments.Where(os => os.OrderId == orderId).Select(os => os.OrderShipmentStatus).ToListAsync();
		}
	}
}

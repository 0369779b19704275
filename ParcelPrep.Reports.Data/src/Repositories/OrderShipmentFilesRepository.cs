/*
 * Reads order shipment file records for one order shipment through the base repository's
 * QueryAsync, keeping only rows whose Deliverable flag is false.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;

#endregion

namespace ParcelPrep.Reports.Data.Repositories
{
    public class OrderShipmentFilesRepository : BaseRepository<OrderShipmentFiles>, IOrderShipmentFilesRepository
    {
        public OrderShipmentFilesRepository(IReportsDbContextFactory factory,
            ILogger<OrderShipmentFilesRepository> logger) : base(factory, logger)
        {
        }

        public async Task<List<OrderShipmentFiles>> GetByOrderShipmentIdAsync(int orderShipmentId)
        {
            // Both conditions must hold, so a shipment whose file rows are all deliverable yields
            // no rows.
            return await QueryAsync(x => x.FkOrderShipmentId == orderShipmentId && x.Deliverable.Equals(false));
        }
    }
}

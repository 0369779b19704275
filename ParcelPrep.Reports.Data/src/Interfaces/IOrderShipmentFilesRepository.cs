/*
 * Adds a read of the OrderShipmentFiles rows for one order shipment id.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface IOrderShipmentFilesRepository : IBaseRepository<OrderShipmentFiles>
    {
        Task<List<OrderShipmentFiles>> GetByOrderShipmentIdAsync(int orderShipmentId);
    }
}

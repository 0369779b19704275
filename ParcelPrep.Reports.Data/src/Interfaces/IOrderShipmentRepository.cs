/*
 * Adds OrderShipment create, read, update and delete by entity or by id. It also loads a shipment
 * with its packages for shipping, the package labels of a shipment, and, for one order id, its
 * shipments and their status strings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ParcelPrep.Reports.Data.Models;
using Microsoft.EntityFrameworkCore;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface IOrderShipmentRepository : IBaseRepository<OrderShipment>
    {
        Task<OrderShipment> GetOrderShipmentByIdAsync(int id);
        Task<OrderShipment> CreateOrderShipmentAsync(OrderShipment orderShipment);
        Task<OrderShipment> UpdateOrderShipmentAsync(OrderShipment orderShipment);
        Task<bool> DeleteOrderShipmentAsync(int id);
        Task<OrderShipment> GetOrderShipmentAndPackagesForShipping(int orderShipmentId);
        Task<List<Package>> GetPackageLabelsByOrderShipmentId(int orderShipmentId);
        /// <summary>
        /// Takes the same order shipment id as the read above and also returns a Package list.
        /// </summary>
        Task<List<Package>> GetPackageLabelsByOrderShipmentIdFirstClass(int orderShipmentId);
        /// <summary>
        /// Unlike the entity overload, this form takes an id, a file name and a web job event id,
        /// and returns a bool instead of the entity.
        /// </summary>
        Task<bool> UpdateOrderShipmentAsync(int orderShipmentId, string fileName, int webJobEventId);
        Task<List<OrderShipment>> GetOrderShipmentsByOrderId(int orderId);
        Task<List<string>> GetOrderShipmentStatusesForOrder(int orderId);
    }
}

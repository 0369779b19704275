/*
 * Declares create, update, delete and list operations for the packages of an order shipment, all
 * async and wrapped in IResult. Create yields an int, update and delete yield a bool, and listing
 * is keyed by order shipment id.
 */
using ParcelPrep.Web.Domain.Models.OrderShipmentPackages;
using System.Collections.Generic;
using System.Threading.Tasks;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Interfaces
{
    public interface IOrderShipmentPackageProcessor
    {
        Task<IResult<int>> CreateOrderShipmentPackage(OrderShipmentPackageVM package);
        Task<IResult<bool>> UpdateOrderShipmentPackage(OrderShipmentPackageVM package);
        Task<IResult<bool>> DeleteOrderShipmentPackage(OrderShipmentPackageVM package);
        Task<IResult<IEnumerable<OrderShipmentPackageVM>>> GetOrderShipmentPackages(int orderShipmentId);
    }
}

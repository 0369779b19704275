/*
 * Declares the order shipment workflow: request-based create, update, delete and lookups, listings
 * by site, sub client or order id, shipping by id, label retrieval and recalculating weight and
 * costs. Several id-keyed members return a bare Task with no IResult to report failure.
 */
using ParcelPrep.Web.Domain.Models.OrderShipments;
using System.Collections.Generic;
using System.Threading.Tasks;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Interfaces
{
    public interface IOrderShipmentProcessor
    {
        Task<IResult<OrderShipmentResponse>> CreateAsync(OrderShipmentRequest request);
        Task<IResult<OrderShipmentResponse>> UpdateAsync(OrderShipmentRequest request);
        Task<IResult<OrderShipmentResponse>> DeleteAsync(OrderShipmentRequest request);
        Task<IResult<OrderShipmentResponse>> GetAllBySiteNameAsync(OrderShipmentRequest request);
        Task<IResult<OrderShipmentResponse>> GetAllBySubClientNameAsync(OrderShipmentRequest request);
        Task<IResult<List<OrderShipmentVM>>> GetAllByOrderIdAsync(int orderId);
        Task<IResult<bool>> ShipOrderShipment(int orderShipmentId);
        /// <summary>
        /// Keyed by an output file name rather than a shipment id, and returns raw bytes with no
        /// IResult wrapper.
        /// </summary>
        Task<byte[]> GetOrderShipmentLabelsAsync(string outputFileName);
        Task UpdateOrderShipmentWeight(int orderShipmentId);
        Task UpdateOrderShipmentCosts(int orderShipmentId);
        Task<IResult<OrderShipmentResponse>> GetById(OrderShipmentRequest request);
        Task ModifyOrderShipmentStatusAfterPackageDelete(int orderShipmentId);
    }
}

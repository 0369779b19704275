/*
 * Works out an order's status from the statuses of its shipments and saves it. It loads the order
 * by id and the list of its shipment statuses, and fails if either is missing. When there are no
 * shipments it returns success and writes nothing. Otherwise it picks EXCEPTION, then INPROGRESS,
 * then COMPLETED in that order of precedence and writes the order back through the repository. Any
 * exception is logged and returned as the same generic failure.
 */
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Interfaces;
using System;
using System.Linq;
using System.Threading.Tasks;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Processor
{
    public class OrderStatusProcessor : IOrderStatusProcessor
    {
        public ILogger<OrderStatusProcessor> logger { get; set; }
        public IOrderRepository orderRepository { get; set; }
        public IOrderShipmentRepository orderShipmentRepository { get; set; }

        public OrderStatusProcessor(ILogger<OrderStatusProcessor> logger, IOrderRepository orderRepository, IOrderShipmentRepository orderShipmentRepository)
        {
            this.logger = logger;
            this.orderRepository = orderRepository;
            this.orderShipmentRepository = orderShipmentRepository;
        }

        public async Task<IResult<bool>> EvaluateAndSetOrderStatus(int orderId)
        {
            try
            {
                // FirstOrDefault gives null when no order has this id, and that null is turned
                // into a failure just below.
                var order = (await orderRepository.QueryAsync(o => o.Id == orderId)).FirstOrDefault();
                var shipmentStatuses = await orderShipmentRepository.GetOrderShipmentStatusesForOrder(orderId);

                if(order == null || shipmentStatuses == null)
                {
                    return Result<bool>.Fail($"Failed to evaulate and set status for order id {orderId}.");
                }

                // An order with no shipments counts as success, and no update is written.
                if(!shipmentStatuses.Any())
                {
                    return Result<bool>.Success();
                }
                else if(shipmentStatuses.Contains("EXCEPTION"))
                {
                    // EXCEPTION wins over every other status, e.g. ["COMPLETED","EXCEPTION"] gives
                    // EXCEPTION.
                    order.OrderStatus = "EXCEPTION";
                }
                else if(!shipmentStatuses.Contains("EXCEPTION") && (shipmentStatuses.Exists(s => s == "PROCESSING") || shipmentStatuses.Exists(s => s == "PROCESSING")))
                {
                    // Reached only without EXCEPTION; any PROCESSING entry is enough, e.g.
                    // ["COMPLETED","PROCESSING"] gives INPROGRESS.
                    order.OrderStatus = "INPROGRESS";
                }
                else if(!shipmentStatuses.Exists(s => s != "COMPLETED"))
                {
                    // Set only when every entry is COMPLETED; a mix such as COMPLETED plus some
                    // other value matches no branch, so the order keeps its current status but is
                    // still saved below.
                    order.OrderStatus = "COMPLETED";
                }

                var updatedOrder = await orderRepository.UpdateAsync(order);

                // A returned Id of 0 is treated as a failed update.
                if(updatedOrder.Id == 0)
                {
                    return Result<bool>.Fail($"Failed to evaulate and set status for order id {orderId}.");
                }
                return Result<bool>.Success();
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"{nameof(EvaluateAndSetOrderStatus)} failed: Message: {ex.Message} | Inner Exception: {ex.InnerException}");
                return Result<bool>.Fail($"Failed to evaulate and set status for order id {orderId}.");
            }
        }
    }
}

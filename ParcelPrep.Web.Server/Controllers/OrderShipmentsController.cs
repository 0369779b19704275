using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models.OrderShipments;
using ParcelPrep.Web.Domain.Processor;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Server.Controllers
{
    /// <summary>
    /// Shipments of an order: create, edit, delete, copy, read, list, ship and the labels zip.
    /// The generic client's ShipAsync has no processor method and is not served.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("ordershipments/[action]")]
    public class OrderShipmentsController : ControllerBase
    {
        private readonly IOrderShipmentProcessor orderShipmentProcessor;

        public OrderShipmentsController(IOrderShipmentProcessor orderShipmentProcessor)
        {
            this.orderShipmentProcessor = orderShipmentProcessor;
        }

        [HttpPost]
        public async Task<IActionResult> CreateAsync(OrderShipmentRequest request)
        {
            return this.Ok((object)await this.orderShipmentProcessor.CreateAsync(request));
        }

        [HttpPost]
        public async Task<IActionResult> UpdateAsync(OrderShipmentRequest request)
        {
            return this.Ok((object)await this.orderShipmentProcessor.UpdateAsync(request));
        }

        [HttpPost]
        public async Task<IActionResult> DeleteAsync(OrderShipmentRequest request)
        {
            return this.Ok((object)await this.orderShipmentProcessor.DeleteAsync(request));
        }

        /// <summary>
        /// CopyAsync is on the processor class only, not on IOrderShipmentProcessor.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> CopyAsync(OrderShipmentRequest request)
        {
            return this.Ok(this.orderShipmentProcessor is OrderShipmentProcessor processor
                ? (object)await processor.CopyAsync(request)
                : Result<OrderShipmentResponse>.Fail("Copying shipments is not available"));
        }

        /// <summary>
        /// The client's GetByIdAsync posts here.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> GetAllByIdAsync(OrderShipmentRequest request)
        {
            return this.Ok((object)await this.orderShipmentProcessor.GetById(request));
        }

        [HttpPost]
        public async Task<IActionResult> GetAllBySubClientNameAsync(OrderShipmentRequest request)
        {
            return this.Ok((object)await this.orderShipmentProcessor.GetAllBySubClientNameAsync(request));
        }

        [HttpGet]
        public async Task<IActionResult> GetAllByOrderIdAsync(int orderId)
        {
            return this.Ok((object)await this.orderShipmentProcessor.GetAllByOrderIdAsync(orderId));
        }

        /// <summary>
        /// The shipment id arrives as a bare JSON number.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> ShipOrderShipment([FromBody] int orderShipmentId)
        {
            return this.Ok((object)await this.orderShipmentProcessor.ShipOrderShipment(orderShipmentId));
        }

        /// <summary>
        /// The output file name arrives as a bare JSON string; the zip is returned as a file, or 404.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> GetOrderShipmentLabelsAsync([FromBody] string outputFileName)
        {
            var bytes = await this.orderShipmentProcessor.GetOrderShipmentLabelsAsync(outputFileName);
            return bytes == null ? this.NotFound() : this.File(bytes, "application/zip", outputFileName);
        }
    }
}

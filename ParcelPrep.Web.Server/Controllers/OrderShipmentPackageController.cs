/*
 * Exposes authorized create, update, delete and list endpoints for the packages of an order
 * shipment, forwarding each to the package processor and returning its result as a 200 body.
 * Writes take the full package view model in a JSON body, while the list takes the shipment id
 * from the query string.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models.OrderShipmentPackages;

namespace ParcelPrep.Web.Server.Controllers
{
    /// <summary>
    /// Packages of an order shipment.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("OrderShipmentPackage/[action]")]
    public class OrderShipmentPackageController : ControllerBase
    {
        private readonly IOrderShipmentPackageProcessor orderShipmentPackageProcessor;

        public OrderShipmentPackageController(IOrderShipmentPackageProcessor orderShipmentPackageProcessor)
        {
            this.orderShipmentPackageProcessor = orderShipmentPackageProcessor;
        }

        [HttpPost]
        public async Task<IActionResult> CreateOrderShipmentPackage(OrderShipmentPackageVM package)
        {
            return this.Ok((object)await this.orderShipmentPackageProcessor.CreateOrderShipmentPackage(package));
        }

        [HttpPost]
        public async Task<IActionResult> UpdateOrderShipmentPackage(OrderShipmentPackageVM package)
        {
            return this.Ok((object)await this.orderShipmentPackageProcessor.UpdateOrderShipmentPackage(package));
        }

        /// <summary>
        /// Delete takes the whole package view model in a POST body rather than an id, so the
        /// client sends back the package as it holds it.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> DeleteOrderShipmentPackage(OrderShipmentPackageVM package)
        {
            return this.Ok((object)await this.orderShipmentPackageProcessor.DeleteOrderShipmentPackage(package));
        }

        [HttpGet]
        public async Task<IActionResult> GetOrderShipmentPackages(int orderShipmentId)
        {
            return this.Ok((object)await this.orderShipmentPackageProcessor.GetOrderShipmentPackages(orderShipmentId));
        }
    }
}

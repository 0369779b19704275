/*
 * Exposes authorized endpoints for orders, each forwarding an OrderRequest to the order processor
 * and returning the result as a 200 body. Every action is a POST with the request in the body,
 * reads included, and the action names do not always match the processor methods they call.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models.Orders;
using ParcelPrep.Web.Domain.Processor;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Server.Controllers
{
    /// <summary>
    /// Orders of a sub-client: create, edit, delete, copy, read, list and ship.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("orders/[action]")]
    public class OrdersController : ControllerBase
    {
        private readonly IOrderProcessor orderProcessor;

        public OrdersController(IOrderProcessor orderProcessor)
        {
            this.orderProcessor = orderProcessor;
        }

        [HttpPost]
        public async Task<IActionResult> CreateAsync(OrderRequest request)
        {
            return this.Ok((object)await this.orderProcessor.CreateAsync(request));
        }

        [HttpPost]
        public async Task<IActionResult> UpdateAsync(OrderRequest request)
        {
            return this.Ok((object)await this.orderProcessor.UpdateAsync(request));
        }

        [HttpPost]
        public async Task<IActionResult> DeleteAsync(OrderRequest request)
        {
            return this.Ok((object)await this.orderProcessor.DeleteAsync(request));
        }

        /// <summary>
        /// CopyAsync is on the processor class only, not on IOrderProcessor.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> CopyAsync(OrderRequest request)
        {
            // The type check happens at run time: if another IOrderProcessor implementation is
            // registered, the call still answers 200, with a failed Result carrying the message
            // below instead of throwing.
            return this.Ok(this.orderProcessor is OrderProcessor processor
                ? (object)await processor.CopyAsync(request)
                : Result<OrderResponse>.Fail("Copying orders is not available"));
        }

        /// <summary>
        /// The client's GetByIdAsync posts here.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> GetAllByIdAsync(OrderRequest request)
        {
            // Reads one order through the processor's GetByIdAsync, whatever the GetAll in the
            // action name suggests.
            return this.Ok((object)await this.orderProcessor.GetByIdAsync(request));
        }

        [HttpPost]
        public async Task<IActionResult> GetAllBySubClientNameAsync(OrderRequest request)
        {
            return this.Ok((object)await this.orderProcessor.GetAllBySubClientNameAsync(request));
        }

        [HttpPost]
        public async Task<IActionResult> ShipAsync(OrderRequest request)
        {
            // The action is named ShipAsync but calls the processor's Ship.
            return this.Ok((object)await this.orderProcessor.Ship(request));
        }
    }
}

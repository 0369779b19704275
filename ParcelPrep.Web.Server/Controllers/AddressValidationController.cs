using DaldeZoCore.Integrations.Models.VerifyConfirm;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Web.Domain.Interfaces;

namespace ParcelPrep.Web.Server.Controllers
{
    /// <summary>
    /// Checks one address with the address verification service.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("addressvalidation/[action]")]
    public class AddressValidationController : ControllerBase
    {
        private readonly IAddressValidationProcessor addressValidationProcessor;

        public AddressValidationController(IAddressValidationProcessor addressValidationProcessor)
        {
            this.addressValidationProcessor = addressValidationProcessor;
        }

        /// <summary>
        /// The client reads the service's response as it is, without a wrapper.
        /// </summary>
        [HttpPost]
        [ActionName("ProcessAddressAsync")]
        public async Task<ProcessAddressResponse> ProcessAddressAsync(ProcessAddressRequest request)
        {
            return await this.addressValidationProcessor.ProcessAddressAsync(request);
        }
    }
}

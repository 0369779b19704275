/*
 * Wraps the VerifyConfirm API client. Single-address requests get the configuration and customer
 * ids from application settings, are forwarded to the client, and the client's response is
 * returned as is. Group verification forwards a newly built group request to the same client.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using ParcelPrep.Web.Domain.Interfaces;
using System.Threading.Tasks;
using DaldeZoCore.Integrations.Interfaces;
using DaldeZoCore.Integrations.Models.VerifyConfirm;
using System.Collections.Generic;
using IAddress = DaldeZoCore.Integrations.Models.VerifyConfirm.IAddress;

namespace ParcelPrep.Web.Domain.Processor
{
    public class AddressValidationProcessor:IAddressValidationProcessor
    {
        private readonly IConfiguration configuration;
        private readonly IVerifyConfirmApiClient verifyConfirmApiClient;
        private readonly ILogger<AddressValidationProcessor> logger;

        public AddressValidationProcessor(ILogger<AddressValidationProcessor> logger, IVerifyConfirmApiClient verifyConfirmApiClient,
            IConfiguration configuration)
        {
            this.logger = logger;
            this.verifyConfirmApiClient = verifyConfirmApiClient;
            this.configuration = configuration;
        }

        /// <summary>
        /// Verify an address using VerifyConfirm
        /// </summary>
        /// <param name="processAddressRequest">Data contract for the address request</param>
        /// <returns><see cref="ProcessAddressResponse"/>Evaluation of the address requested</returns>
        public async Task<ProcessAddressResponse>ProcessAddressAsync(ProcessAddressRequest processAddressRequest)
        {
            // Both ids overwrite whatever the caller set, and the caller's request object is
            // changed in place. An absent settings key leaves null, because the IConfiguration
            // indexer returns null for missing keys.
            processAddressRequest.ConfigurationId = this.configuration["VerifyConfirm:ConfigurationId"];
            processAddressRequest.CustomerId = this.configuration["VerifyConfirm:CustomerId"];
            
            return await this.verifyConfirmApiClient.ProcessAddressAsync(processAddressRequest);
        }

        /// <summary>
        /// Verify an address group using VerifyConfirm
        /// </summary>
        /// <param name="addresses">Addresses of the group</param>
        /// <returns><see cref="ProcessAddressGroupResponse"/>Evaluation of the address group requested</returns>
        public async Task<ProcessAddressGroupResponse> ProcessAddressGroupAsync(IEnumerable<IAddress> addresses)
        {
            return await this.verifyConfirmApiClient.ProcessAddressGroupAsync(new ProcessAddressGroupRequest());
        }
    }
}

/*
 * Reads and sets a sub-client's configuration for one integration type, reads a single setting,
 * and reads the mapped field values of an order, all under integrationconfiguration/{action}. Each
 * read packs its query arguments into a request object for one of three injected processors. Every
 * result goes back as the 200 body.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models.IntegrationConfiguration;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

namespace ParcelPrep.Web.Server.Controllers
{
    /// <summary>
    /// A sub-client's order-system configuration, its settings and the mapped values of an order.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("integrationconfiguration/[action]")]
    public class IntegrationConfigurationController : ControllerBase
    {
        /// <summary>
        /// There is one processor per concern: the configuration, single settings, and field
        /// mapping values.
        /// </summary>
        private readonly IIntegrationConfigurationProcessor integrationConfigurationProcessor;
        private readonly IIntegrationSettingProcessor integrationSettingProcessor;
        private readonly IIntegrationFieldMappingValueProcessor integrationFieldMappingValueProcessor;

        public IntegrationConfigurationController(IIntegrationConfigurationProcessor integrationConfigurationProcessor,
            IIntegrationSettingProcessor integrationSettingProcessor, IIntegrationFieldMappingValueProcessor integrationFieldMappingValueProcessor)
        {
            this.integrationConfigurationProcessor = integrationConfigurationProcessor;
            this.integrationSettingProcessor = integrationSettingProcessor;
            this.integrationFieldMappingValueProcessor = integrationFieldMappingValueProcessor;
        }

        [HttpPost]
        public async Task<IActionResult> SetIntegrationConfigurationForSubClient(IntegrationConfigurationVM integrationConfiguration)
        {
            // The configuration arrives as the JSON body and is forwarded as is.
            return this.Ok((object)await this.integrationConfigurationProcessor.SetIntegrationConfiguration(integrationConfiguration));
        }

        [HttpGet]
        public async Task<IActionResult> GetIntegrationConfigurationForSubClient(string subClientName, IntegrationType integrationType)
        {
            // integrationType binds from the query string by the enum's name or number, and both
            // query values are copied into the processor's request object.
            return this.Ok((object)await this.integrationConfigurationProcessor.GetIntegrationConfiguration(
                new GetIntegrationConfigurationRequest { SubClientName = subClientName, IntegrationType = integrationType }));
        }

        [HttpGet]
        public async Task<IActionResult> GetIntegrationSetting(string subClientName, IntegrationType integrationType, string setting)
        {
            // setting names the one value to read for that sub-client and integration type.
            return this.Ok((object)await this.integrationSettingProcessor.GetIntegrationSetting(
                new GetIntegrationSettingRequest { SubClientName = subClientName, IntegrationType = integrationType, Setting = setting }));
        }

        [HttpGet]
        public async Task<IActionResult> GetIntegrationFieldMappingValuesForSubClientOrder(int? orderId, string baseUrl, string subClientName, IntegrationType integrationType)
        {
            // orderId is nullable, so a request without it still binds and carries null. baseUrl
            // is passed as given, unlike in TestConnection, which replaces null with an empty
            // string.
            return this.Ok((object)await this.integrationFieldMappingValueProcessor.GetFieldMappingValues(
                new GetFieldMappingValueRequest { OrderId = orderId, BaseUrl = baseUrl, SubClientName = subClientName, IntegrationType = integrationType }));
        }
    }
}

/*
 * Exposes authorized endpoints for an external order system, each passing its request or query
 * values to the integrations processor and returning the processor's result as a 200 body, with no
 * checks of its own. Reads take the integration type, sub-client name or connection details from
 * the query string. Imports, package charges, sync-back reconciliation, sync-back error flags and
 * sync status lookups take a JSON body instead.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models.OrderIntegrations;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

namespace ParcelPrep.Web.Server.Controllers
{
    /// <summary>
    /// The order system (PrintSmith Vision): imports, account names, production locations, package
    /// charges, sync-back and invoice sync.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("orderintegrations/[action]")]
    public class OrderIntegrationsController : ControllerBase
    {
        private readonly IOrderIntegrationsProcessor orderIntegrationsProcessor;

        public OrderIntegrationsController(IOrderIntegrationsProcessor orderIntegrationsProcessor)
        {
            this.orderIntegrationsProcessor = orderIntegrationsProcessor;
        }

        [HttpPost]
        public async Task<IActionResult> GetImportOrdersAsync(IntegrationOrdersRequest request)
        {
            return this.Ok((object)await this.orderIntegrationsProcessor.GetImportOrdersAsync(request));
        }

        [HttpGet]
        public async Task<IActionResult> GetAccountNames(IntegrationType type, string subClientName)
        {
            return this.Ok((object)await this.orderIntegrationsProcessor.GetAccountNames(type, subClientName));
        }

        [HttpPost]
        public async Task<IActionResult> AddPackageCharge(AddPackageChargeRequest request)
        {
            return this.Ok((object)await this.orderIntegrationsProcessor.AddPackageCharge(request));
        }

        [HttpPost]
        public async Task<IActionResult> ReconcileOrderSyncBack(ReconcileOrderSyncBackRequest request)
        {
            return this.Ok((object)await this.orderIntegrationsProcessor.ReconcileOrderSyncBack(request));
        }

        [HttpPost]
        public async Task<IActionResult> SetSyncBackErrorOccurred(SetSyncBackErrorOccurredRequest request)
        {
            return this.Ok((object)await this.orderIntegrationsProcessor.SetSyncBackErrorOccurred(request));
        }

        [HttpGet]
        public async Task<IActionResult> GetProductionLocations(IntegrationType type, string baseUrl, string clientId, string clientSecret)
        {
            return this.Ok((object)await this.orderIntegrationsProcessor.GetProductionLocations(type, baseUrl, clientId, clientSecret));
        }

        [HttpGet]
        public async Task<IActionResult> SyncPsvInvoices(string subClientName)
        {
            return this.Ok((object)await this.orderIntegrationsProcessor.SyncPsvInvoices(subClientName));
        }

        [HttpPost]
        public async Task<IActionResult> GetSyncStatusForSubClientAndType(PsvSyncStatusRequest request)
        {
            return this.Ok((object)await this.orderIntegrationsProcessor.GetPsvSyncStatus(request));
        }
    }
}

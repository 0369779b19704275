/*
 * Returns one sub-client's invoice sync records as view models with their job sync records
 * attached, either all of them or those selected by a filter date. Both methods resolve the
 * sub-client name to an id and load invoices from the repository. They then map each invoice and
 * separately map its FkPsvJobSyncs collection into PsvJobSyncs. Any exception is logged and
 * returns an empty list.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models.OrderIntegrations;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Processor
{
    public class PsvInvoiceSyncProcessor : IPsvInvoiceSyncProcessor
    {
        private readonly ILogger<PsvInvoiceSyncProcessor> logger;
        private readonly IMapper mapper;
        private readonly IPsvInvoiceSyncRepository repository;
        private readonly ISubClientProcessor subClientProcessor;

        public PsvInvoiceSyncProcessor(ILogger<PsvInvoiceSyncProcessor> logger,
                                       IMapper mapper,
                                       IPsvInvoiceSyncRepository repository,
                                       ISubClientProcessor subClientProcessor)
        {
            this.logger = logger;
            this.mapper = mapper;
            this.repository = repository;
            this.subClientProcessor = subClientProcessor;
        }

        public async Task<List<PsvInvoiceSyncVM>> GetInvoicesForSubClient(string subClientName)
        {
            try
            {
                var subClientIdResult = await subClientProcessor.GetSubClientIdFromName(subClientName);
                // An unresolved name becomes id 0, which is passed to the repository as it is.
                var subClientId = subClientIdResult.Succeeded ? subClientIdResult.Data : 0;

                var invoices = await repository.GetAllPsvInvoiceSyncsForSubClient(subClientId);

                var response = new List<PsvInvoiceSyncVM>();

                foreach (var i in invoices)
                {
                    var invoice = mapper.Map<PsvInvoiceSyncVM>(i);
                    // Jobs are mapped on their own and assigned after the invoice map, so
                    // PsvJobSyncs always holds the mapped FkPsvJobSyncs, whatever the invoice
                    // mapping did with that property.
                    var jobs = mapper.Map<List<PsvJobSyncVM>>(i.FkPsvJobSyncs);
                    invoice.PsvJobSyncs = jobs;
                    response.Add(invoice);
                }

                // The list is already complete, and Task.FromResult only wraps it without adding
                // any asynchronous work.
                return await Task.FromResult(response);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"{nameof(GetInvoicesForSubClient)} failed: Message: {ex.Message} | Inner Exception: {ex.InnerException}");
                return new List<PsvInvoiceSyncVM>();
            }
        }

        public async Task<List<PsvInvoiceSyncVM>> GetInvoicesForSubClientByFilterDate(string subClientName, DateTime filterDateTime)
        {
            try
            {
                var subClientIdResult = await subClientProcessor.GetSubClientIdFromName(subClientName);
                var subClientId = subClientIdResult.Succeeded ? subClientIdResult.Data : 0;

                // How the filter date selects invoices is left to the repository; the mapping loop
                // below matches GetInvoicesForSubClient step for step.
                var invoices = await repository.GetAllPsvInvoiceSyncsForSubClientByFilterDate(subClientId, filterDateTime);

                var response = new List<PsvInvoiceSyncVM>();

                foreach (var i in invoices)
                {
                    var invoice = mapper.Map<PsvInvoiceSyncVM>(i);
                    var jobs = mapper.Map<List<PsvJobSyncVM>>(i.FkPsvJobSyncs);
                    invoice.PsvJobSyncs = jobs;
                    response.Add(invoice);
                }

                return await Task.FromResult(response);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"{nameof(GetInvoicesForSubClientByFilterDate)} failed: Message: {ex.Message} | Inner Exception: {ex.InnerException}");
                // An empty list on failure looks the same as having no invoices that match the
                // filter date.
                return new List<PsvInvoiceSyncVM>();
            }
        }
    }
}

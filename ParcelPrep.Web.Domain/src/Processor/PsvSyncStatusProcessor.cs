/*
 * Reads and triggers PSV sync status for a sub-client. GetPsvSyncStatus maps the stored status for
 * one sync type. SyncPsvInvoices first records a manual invoice sync request through the
 * repository, then puts a JSON PsvSyncRequest on the queue named by the PsvSyncJobQueue setting.
 * Both methods log any exception and return an empty PsvSyncStatusVM.
 */
using AutoMapper;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models.OrderIntegrations;
using System;
using System.Text.Json;
using System.Threading.Tasks;
using DaldeZoCore.AzureExtensions.Interfaces;

namespace ParcelPrep.Web.Domain.Processor
{
    public class PsvSyncStatusProcessor : IPsvSyncStatusProcessor
    {
        private readonly IConfiguration configuration;
        private readonly ILogger<PsvSyncStatusProcessor> logger;
        private readonly IMapper mapper;
        private readonly IQueueHelper queueHelper;
        private readonly IPsvSyncStatusRepository repository;

        public PsvSyncStatusProcessor(IConfiguration configuration, ILogger<PsvSyncStatusProcessor> logger, IMapper mapper,
                                      IQueueHelper queueHelper, IPsvSyncStatusRepository repository)
        {
            this.configuration = configuration;
            this.mapper = mapper;
            this.logger = logger;
            this.queueHelper = queueHelper;
            this.repository = repository;
        }

        public async Task<PsvSyncStatusVM> GetPsvSyncStatus(int subClientId, string syncType)
        {
            try
            {
                var response = await repository.GetSyncStatusForSubClientAndType(subClientId, syncType);


                return mapper.Map<PsvSyncStatusVM>(response);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"{nameof(GetPsvSyncStatus)} failed: Message: {ex.Message} | Inner Exception: {ex.InnerException}");
                // Failures come back as an empty view model rather than as an exception.
                return new PsvSyncStatusVM();
            }
        }

        public async Task<PsvSyncStatusVM> SyncPsvInvoices(int subClientId, string subClientName)
        {
            try
            {
                // The request is recorded before the message is queued, so if queueing throws, the
                // recorded request stays in place while the method returns an empty status instead
                // of responseModel.
                var response = await repository.SetManualSyncRequested(subClientId, Constants.InvoiceSyncSourceType.Invoice);
                var responseModel = mapper.Map<PsvSyncStatusVM>(response);

                // The queued message carries the sub-client's name, not its id, and the sync type
                // here is always Invoice.
                var request = new PsvSyncRequest
                {
                    SubClientName = subClientName,
                    SyncType = Constants.InvoiceSyncSourceType.Invoice
                };
                var requestString = JsonSerializer.Serialize(request);
                // The queue name is read from configuration on each call rather than once in the
                // constructor.
                await queueHelper.AddQueueMessage(configuration.GetSection(Constants.ConfigSettings.PsvSyncJobQueue).Value, requestString);


                return responseModel;
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"{nameof(SyncPsvInvoices)} failed: Message: {ex.Message} | Inner Exception: {ex.InnerException}");
                return new PsvSyncStatusVM();
            }
        }
    }
}

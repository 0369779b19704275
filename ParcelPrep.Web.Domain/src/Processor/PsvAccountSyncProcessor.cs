/*
 * Returns one sub-client's account sync records as view models. It resolves the sub-client name to
 * an id through the sub-client processor, loads that id's records from the repository and maps
 * them as a list. Any exception is logged and produces an empty list.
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
    public class PsvAccountSyncProcessor : IPsvAccountSyncProcessor
    {
        private readonly ILogger<PsvAccountSyncProcessor> logger;
        private readonly IMapper mapper;
        private readonly IPsvAccountSyncRepository repository;
        private readonly ISubClientProcessor subClientProcessor;

        public PsvAccountSyncProcessor(ILogger<PsvAccountSyncProcessor> logger,
                                       IMapper mapper,
                                       IPsvAccountSyncRepository repository,
                                       ISubClientProcessor subClientProcessor)
        {
            this.logger = logger;
            this.mapper = mapper;
            this.repository = repository;
            this.subClientProcessor = subClientProcessor;
        }

        public async Task<List<PsvAccountSyncVM>> GetAccountsForSubClient(string subClientName)
        {
            try
            {
                var subClientIdResult = await subClientProcessor.GetSubClientIdFromName(subClientName);
                // A name that does not resolve falls back to id 0, so the repository is queried
                // for sub-client 0 instead of the method failing.
                var subClientId = subClientIdResult.Succeeded ? subClientIdResult.Data : 0;
                var accounts = await repository.GetAllPsvAccountSyncsForSubClient(subClientId);

                return mapper.Map<List<PsvAccountSyncVM>>(accounts);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"{nameof(GetAccountsForSubClient)} failed: Message: {ex.Message} | Inner Exception: {ex.InnerException}");
                // An empty list is returned both on failure and for a sub-client with no accounts,
                // so callers cannot tell the two apart.
                return new List<PsvAccountSyncVM>();
            }
        }
    }
}

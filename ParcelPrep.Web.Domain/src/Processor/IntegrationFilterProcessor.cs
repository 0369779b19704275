/*
 * Saves and reads integration filters for one sub client, which callers name rather than identify
 * by id. Both operations first resolve the name to an id through the sub client processor. They
 * then use AutoMapper to move between the UI models and the data models that the filter repository
 * stores and returns. Saving walks the request's filters and deletes, replaces or inserts each one
 * according to its id and whether it carries values. Reading maps each stored filter and its
 * values back into view models, and any exception is logged and turned into a Fail result.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models.IntegrationConfiguration;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Processor
{
    public class IntegrationFilterProcessor : IIntegrationFilterProcessor
    {
        private readonly IIntegrationFilterRepository repository;
        private readonly ILogger<IntegrationFilterProcessor> logger;
        private readonly IMapper mapper;
        private readonly ISubClientProcessor subClientProcessor;

        public IntegrationFilterProcessor(IIntegrationFilterRepository repository, ILogger<IntegrationFilterProcessor> logger, IMapper mapper, ISubClientProcessor subClientProcessor)
        {
            this.repository = repository;
            this.logger = logger;
            this.mapper = mapper;
            this.subClientProcessor = subClientProcessor;
        }

        /// <summary>
        /// Each filter is handled on its own, in one of four cases keyed on its id and value count.
        /// Example: Id 5 with no values deletes row 5; Id 5 with two values deletes row 5 and
        /// inserts a fresh filter with both values; Id 0 with two values inserts; Id 0 with no
        /// values writes nothing.
        /// </summary>
        public async Task<IResult<BaseResponse>> SetIntegrationFilters(SetIntegrationFiltersRequest request)
        {
            try
            {
                var subClientIdResult = await this.subClientProcessor.GetSubClientIdFromName(request.SubClientName);
                // An unknown sub client name fails the save rather than saving under sub client 0.
                if (!subClientIdResult.Succeeded)
                {
                    return Result<BaseResponse>.Fail("Failed to update configuration");
                }
                var subClientId = subClientIdResult.Succeeded ? subClientIdResult.Data : 0;

                // Filters are written one at a time as the loop reaches them. An exception part
                // way through still returns Fail, but earlier filters have already been deleted or
                // inserted by then.
                foreach (var uiFilter in request.Filters)
                {
                    var integrationFilter = this.mapper.Map<IntegrationFilter>(uiFilter);
                    // The values are mapped separately and attached to the filter, so the insert
                    // writes the filter and its values together; a null mapping result becomes an
                    // empty list.
                    var integrationFilterValues = this.mapper.Map<List<IntegrationFilterValue>>(uiFilter.IntegrationFilterValues) ?? new List<IntegrationFilterValue>();

                    integrationFilter.FkIntegrationFilterValues = integrationFilterValues;
                    // Every saved filter takes the resolved sub client id, replacing whatever the
                    // mapped model held.
                    integrationFilter.FkSubClientId = subClientId;

                    // The case tests read the UI value list directly, so a null
                    // IntegrationFilterValues makes Any() throw, and the catch turns that into
                    // Fail.
                    if (uiFilter.Id != 0 && uiFilter.IntegrationFilterValues.Any() == false)
                    {
                        await this.repository.DeleteAsync(uiFilter.Id);
                    }
                    else if (uiFilter.Id != 0 && uiFilter.IntegrationFilterValues.Any() == true)
                    {
                        await this.repository.DeleteAsync(uiFilter.Id);

                        // The filter and each of its values are reset to id 0, so the insert
                        // creates new rows instead of carrying the ids of the rows just deleted.
                        integrationFilter.Id = 0;
                        foreach (var integrationFilterValue in integrationFilter.FkIntegrationFilterValues)
                        {
                            integrationFilterValue.Id = 0;
                        }

                        await this.repository.InsertAsync(integrationFilter);
                    }
                    else if (uiFilter.Id == 0 && uiFilter.IntegrationFilterValues.Any() == true)
                    {
                        await this.repository.InsertAsync(integrationFilter);
                    }
                }

                return await Task.FromResult(Result<BaseResponse>.Success(new BaseResponse()
                {
                    IsSuccessful = true,
                    Message = string.Empty
                }));
            }
            catch (Exception ex)
            {
                this.logger.LogError(ex, $"{nameof(SetIntegrationFilters)} failed: Message: {ex.Message} | Inner Exception: {ex.InnerException}");
                return Result<BaseResponse>.Fail("Failed to update configuration");
            }
        }

        public async Task<IResult<GetIntegrationFiltersResponse>> GetIntegrationFilters(GetIntegrationFiltersRequest request)
        {
            try
            {
                var subClientIdResult = await this.subClientProcessor.GetSubClientIdFromName(request.SubClientName);
                // Unlike the save path, a failed name lookup does not stop the read; the query
                // runs with sub client id 0.
                var subClientId = subClientIdResult.Succeeded ? subClientIdResult.Data : 0;
                var filters = await this.repository.GetIntegrationFiltersBySubclientIdAndIntegrationType(subClientId, request.IntegrationType);

                var models = new List<IntegrationFilterVM>();

                foreach (var filter in filters)
                {
                    var vm = this.mapper.Map<IntegrationFilterVM>(filter);
                    // The values are mapped onto the view model separately from the filter itself,
                    // so each returned filter carries its own value list.
                    vm.IntegrationFilterValues = this.mapper.Map<List<IntegrationFilterValueVM>>(filter.FkIntegrationFilterValues);

                    models.Add(vm);
                }

                return Result<GetIntegrationFiltersResponse>.Success(new GetIntegrationFiltersResponse()
                {
                    IsSuccessful = true,
                    Message = string.Empty,
                    Filters = models
                });
            }
            catch (Exception ex)
            {
                this.logger.LogError(ex, $"{nameof(GetIntegrationFilters)} failed: Message: {ex.Message} | Inner Exception: {ex.InnerException}");
                return Result<GetIntegrationFiltersResponse>.Fail("Unable to retrieve Integration Filters.");
            }
        }
    }
}

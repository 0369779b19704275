/*
 * Reads and saves a subclient's integration configuration by handing its field mappings, filters
 * and settings to three sub-processors. Saving sends the same subclient name with each part, in
 * that order, and reports success only if all three calls succeed. Parts already written stay
 * written when a later call fails. Reading fetches each part by subclient name and integration
 * type, pads the fetched lists with fixed placeholder entries, and returns one combined view. An
 * exception in either path is logged and turned into a failed result.
 */
using Microsoft.Extensions.Logging;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models.IntegrationConfiguration;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Processor
{
    public class IntegrationConfigurationProcessor : IIntegrationConfigurationProcessor
    {
        private readonly ILogger<IntegrationConfigurationProcessor> logger;

        /// <summary>
        /// Each processor owns one part of the configuration, and all three are keyed by the same
        /// subclient name.
        /// </summary>
        private readonly IIntegrationFieldMappingProcessor integrationFieldMappingProcessor;

        private readonly IIntegrationFilterProcessor integrationFilterProcessor;

        private readonly IIntegrationSettingProcessor integrationSettingProcessor;

        public IntegrationConfigurationProcessor(
            ILogger<IntegrationConfigurationProcessor> logger,
            IIntegrationFieldMappingProcessor integrationFieldMappingProcessor,
            IIntegrationFilterProcessor integrationFilterProcessor,
            IIntegrationSettingProcessor integrationSettingProcessor)
        {
            this.logger = logger;
            this.integrationFieldMappingProcessor = integrationFieldMappingProcessor;
            this.integrationFilterProcessor = integrationFilterProcessor;
            this.integrationSettingProcessor = integrationSettingProcessor;
        }

        /// <summary>
        /// Each part is awaited in turn, so a failed field mapping save does not stop filters or
        /// settings from being written. The combined failure does not say which part failed.
        /// </summary>
        public async Task<IResult<BaseResponse>> SetIntegrationConfiguration(IntegrationConfigurationVM integrationConfiguration)
        {
            try
            {
                var setFieldMappingResponse = await this.integrationFieldMappingProcessor.SetIntegrationFieldMappings(new SetIntegrationFieldMappingsRequest
                {
                    SubClientName = integrationConfiguration.SubClientName,
                    FieldMappings = integrationConfiguration.FieldMappings
                });

                var setFiltersResponse = await this.integrationFilterProcessor.SetIntegrationFilters(new SetIntegrationFiltersRequest
                {
                    SubClientName = integrationConfiguration.SubClientName,
                    Filters = integrationConfiguration.Filters
                });

                var setSettingsResponse = await this.integrationSettingProcessor.SetIntegrationSettings(new SetIntegrationSettingsRequest
                {
                    SubClientName = integrationConfiguration.SubClientName,
                    Settings = integrationConfiguration.Settings,
                });

                if (setFieldMappingResponse.Succeeded && setFiltersResponse.Succeeded && setSettingsResponse.Succeeded)
                {
                    return Result<BaseResponse>.Success(new BaseResponse { IsSuccessful = true, Message = string.Empty });
                }

                return Result<BaseResponse>.Fail("Unable to set Integration Configuration");
            }
            catch (Exception ex)
            {
                // The exception is passed to the logger and also written into the message text,
                // together with its inner exception.
                logger.LogError(ex, $"{nameof(SetIntegrationConfiguration)} failed: Message: {ex.Message} | Inner Exception: {ex.InnerException}");
                return Result<GetIntegrationConfigurationResponse>.Fail("Unable to set Integration Configuration");
            }
        }

        public async Task<IResult<GetIntegrationConfigurationResponse>> GetIntegrationConfiguration(GetIntegrationConfigurationRequest request)
        {
            try
            {
                var fieldMappings = new List<IntegrationFieldMappingVM>();
                var getFieldMappingsResponse = await this.integrationFieldMappingProcessor.GetIntegrationFieldMappings(new GetIntegrationFieldMappingsRequest
                {
                    SubClientName = request.SubClientName,
                    IntegrationType = request.IntegrationType
                });

                // Placeholders are added only when both the call and its payload report success.
                // If Succeeded holds but IsSuccessful does not, the list comes back unpadded, and
                // the overall result below can still succeed.
                if (getFieldMappingsResponse.Succeeded && getFieldMappingsResponse.Data.IsSuccessful)
                {
                    // This assignment copies the list reference, so the Add calls below also
                    // change Data.FieldMappings, which the returned configuration reads.
                    fieldMappings = getFieldMappingsResponse.Data.FieldMappings;
                    if (!fieldMappings.Exists(fm => fm.DestinationProperty == "CustomerReferenceNumber1"))
                    {
                        // A placeholder has a blank SourceProperty and an Id left at its default
                        // of zero. IntegrationFieldMappingProcessor skips such a row on save, so
                        // sending it back unchanged writes nothing.
                        fieldMappings.Add(new IntegrationFieldMappingVM() { DestinationProperty = "CustomerReferenceNumber1", SourceProperty = string.Empty, IntegrationType = request.IntegrationType });
                    }

                    if (!fieldMappings.Exists(fm => fm.DestinationProperty == "CustomerReferenceNumber2"))
                    {
                        fieldMappings.Add(new IntegrationFieldMappingVM() { DestinationProperty = "CustomerReferenceNumber2", SourceProperty = string.Empty, IntegrationType = request.IntegrationType });
                    }
                }

                var filters = new List<IntegrationFilterVM>();
                var getFiltersResponse = await this.integrationFilterProcessor.GetIntegrationFilters(new GetIntegrationFiltersRequest
                {
                    SubClientName = request.SubClientName,
                    IntegrationType = request.IntegrationType
                });

                // Filters follow the same rule as field mappings: they are padded only when both
                // success flags hold.
                if (getFiltersResponse.Succeeded && getFiltersResponse.Data.IsSuccessful)
                {
                    filters = getFiltersResponse.Data.Filters;
                    // Matching is exact and case-sensitive. For example, if the fetched filters
                    // are Customer and LookBackDays, then JobMethod and ProductionLocation are
                    // appended, giving four entries. A fetched filter spelled customer would not
                    // match, and Customer would be added beside it.
                    if (!filters.Exists(f => f.Filter == "Customer"))
                    {
                        filters.Add(new IntegrationFilterVM { Filter = "Customer", IntegrationType = request.IntegrationType });
                    }

                    if (!filters.Exists(f => f.Filter == "JobMethod"))
                    {
                        filters.Add(new IntegrationFilterVM { Filter = "JobMethod", IntegrationType = request.IntegrationType });
                    }

                    if (!filters.Exists(f => f.Filter == "ProductionLocation"))
                    {
                        filters.Add(new IntegrationFilterVM { Filter = "ProductionLocation", IntegrationType = request.IntegrationType });
                    }
                    if (!filters.Exists(f => f.Filter == "LookBackDays"))
                    {
                        filters.Add(new IntegrationFilterVM { Filter = "LookBackDays", IntegrationType = request.IntegrationType });
                    }
                }

                var settings = new List<IntegrationSettingVM>();
                var getSettingsResponse = await this.integrationSettingProcessor.GetIntegrationSettings(new GetIntegrationSettingsRequest
                {
                    SubClientName = request.SubClientName,
                    IntegrationType= request.IntegrationType
                });

                if (getSettingsResponse.Succeeded && getSettingsResponse.Data.IsSuccessful)
                {
                    // As with field mappings, this shares the response's own list, so the settings
                    // appended below appear in the returned Settings.
                    settings = getSettingsResponse.Data.Settings;
                    if (!settings.Exists(s => s.Setting == "PopulateShippingCostWithPostage"))
                    {
                        settings.Add(new IntegrationSettingVM { Setting = "PopulateShippingCostWithPostage", IntegrationType = request.IntegrationType });
                    }

                    if (!settings.Exists(s => s.Setting == "BaseUrl"))
                    {
                        settings.Add(new IntegrationSettingVM { Setting = "BaseUrl", IntegrationType = request.IntegrationType });
                    }
                }

                // Success depends only on the three Succeeded flags, not on each payload's
                // IsSuccessful.
                if (getFieldMappingsResponse.Succeeded && getFiltersResponse.Succeeded && getSettingsResponse.Succeeded)
                {
                    return Result<GetIntegrationConfigurationResponse>.Success(new GetIntegrationConfigurationResponse
                    {
                        IsSuccessful = true,
                        Message = string.Empty,
                        IntegrationConfiguration = new IntegrationConfigurationVM
                        {
                            IntegrationType = request.IntegrationType,
                            SubClientName = request.SubClientName,
                            FieldMappings = getFieldMappingsResponse.Data.FieldMappings,
                            Filters = getFiltersResponse.Data.Filters,
                            Settings = getSettingsResponse.Data.Settings
                        }
                    });
                }

                // This is reached when any of the three fetches failed. A single failing part
                // discards the other two.
                return Result<GetIntegrationConfigurationResponse>.Fail("Unable to get subclient integration configuration");
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"{nameof(GetIntegrationConfiguration)} failed: Message: {ex.Message} | Inner Exception: {ex.InnerException}");
                // Awaiting Task.FromResult simply yields the failed result it wraps.
                return await Task.FromResult(Result<GetIntegrationConfigurationResponse>.Fail("Unable to get Integration Configuration"));
            }
        }
    }
}

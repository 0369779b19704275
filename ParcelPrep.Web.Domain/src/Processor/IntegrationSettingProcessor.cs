/*
 * Saves and reads integration settings for a sub client named in the request. Every public
 * operation resolves that name to an id through the sub client processor, then uses AutoMapper
 * between UI models and the data models of the setting repository. The two save methods apply one
 * rule per setting. An id with no values deletes; an id with values deletes and reinserts under
 * fresh ids; no id with values inserts; no id without values does nothing. The read methods map
 * stored settings and their values into view models, and each public operation logs any exception
 * and returns a Fail result with a fixed message.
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
    public class IntegrationSettingProcessor : IIntegrationSettingProcessor
    {
        private readonly IIntegrationSettingRepository repository;
        private readonly ILogger<IntegrationSettingProcessor> logger;
        private readonly IMapper mapper;
        private readonly ISubClientProcessor subClientProcessor;

        public IntegrationSettingProcessor(IIntegrationSettingRepository repository, ILogger<IntegrationSettingProcessor> logger, IMapper mapper, ISubClientProcessor subClientProcessor)
        {
            this.repository = repository;
            this.logger = logger;
            this.mapper = mapper;
            this.subClientProcessor = subClientProcessor;
        }

        /// <summary>
        /// Handles a single setting, and SetIntegrationSettings applies the same steps to each
        /// setting in a list. Example: Id 12 with three values deletes row 12 and inserts a new
        /// setting holding those three values under new ids.
        /// </summary>
        public async Task<IResult<BaseResponse>> SetIntegrationSetting(SetIntegrationSettingRequest request)
        {
            try
            {
                var subClientIdResult = await this.subClientProcessor.GetSubClientIdFromName(request.SubClientName);
                // A failed name lookup fails the save rather than saving under sub client id 0.
                if (!subClientIdResult.Succeeded)
                {
                    return Result<BaseResponse>.Fail("Failed to set configuration setting");
                }
                var subClientId = subClientIdResult.Succeeded ? subClientIdResult.Data : 0;
                var uiIntegrationSetting = request.IntegrationSetting;

                var integrationSetting = this.mapper.Map<IntegrationSetting>(uiIntegrationSetting);
                // A null mapping of the value list becomes an empty list. The case tests below
                // still read the UI list directly, so a null UI list throws in Any() and ends in
                // the catch.
                var integrationSettingValues = this.mapper.Map<List<IntegrationSettingValue>>(uiIntegrationSetting.IntegrationSettingValues) ?? new List<IntegrationSettingValue>();

                integrationSetting.FkIntegrationSettingValues = integrationSettingValues;
                // The sub client id from the name lookup replaces whatever the mapped model held.
                integrationSetting.FkSubClientId = subClientId;

                if (uiIntegrationSetting.Id != 0 && uiIntegrationSetting.IntegrationSettingValues.Any() == false)
                {
                    await this.repository.DeleteAsync(uiIntegrationSetting.Id);
                }
                else if (uiIntegrationSetting.Id != 0 && uiIntegrationSetting.IntegrationSettingValues.Any() == true)
                {
                    await this.repository.DeleteAsync(uiIntegrationSetting.Id);

                    // The setting and each value are reset to id 0, so the insert creates new rows
                    // instead of carrying the ids of the rows just deleted.
                    integrationSetting.Id = 0;
                    foreach (var integrationSettingValue in integrationSetting.FkIntegrationSettingValues)
                    {
                        integrationSettingValue.Id = 0;
                    }

                    await this.repository.InsertAsync(integrationSetting);
                }
                else if (uiIntegrationSetting.Id == 0 && uiIntegrationSetting.IntegrationSettingValues.Any() == true)
                {
                    await this.repository.InsertAsync(integrationSetting);
                }

                return await Task.FromResult(Result<BaseResponse>.Success(new BaseResponse()
                {
                    IsSuccessful = true
                }));
            }
            catch (Exception ex)
            {
                this.logger.LogError(ex, $"{nameof(SetIntegrationSetting)} failed: Message: {ex.Message} | Inner Exception: {ex.InnerException}");
                return Result<BaseResponse>.Fail("Failed to set configuration setting");
            }
        }

        /// <summary>
        /// Looks up the sub client once, then processes settings in list order. Each setting is
        /// deleted or inserted as it is reached, so an exception on a later setting returns Fail
        /// while the earlier writes remain.
        /// </summary>
        public async Task<IResult<BaseResponse>> SetIntegrationSettings(SetIntegrationSettingsRequest request)
        {
            try
            {
                var subClientIdResult = await this.subClientProcessor.GetSubClientIdFromName(request.SubClientName);
                if (!subClientIdResult.Succeeded)
                {
                    return Result<BaseResponse>.Fail("Failed to set configuration settings");
                }
                var subClientId = subClientIdResult.Succeeded ? subClientIdResult.Data : 0;

                foreach (var uiIntegrationSetting in request.Settings)
                {
                    var integrationSetting = this.mapper.Map<IntegrationSetting>(uiIntegrationSetting);
                    var integrationSettingValues = this.mapper.Map<List<IntegrationSettingValue>>(uiIntegrationSetting.IntegrationSettingValues) ?? new List<IntegrationSettingValue>();

                    integrationSetting.FkIntegrationSettingValues = integrationSettingValues;
                    // All settings in the request share the single sub client id resolved above.
                    integrationSetting.FkSubClientId = subClientId;

                    if (uiIntegrationSetting.Id != 0 && uiIntegrationSetting.IntegrationSettingValues.Any() == false)
                    {
                        await this.repository.DeleteAsync(uiIntegrationSetting.Id);
                    }
                    else if (uiIntegrationSetting.Id != 0 && uiIntegrationSetting.IntegrationSettingValues.Any() == true)
                    {
                        await this.repository.DeleteAsync(uiIntegrationSetting.Id);

                        integrationSetting.Id = 0;
                        foreach (var integrationSettingValue in integrationSetting.FkIntegrationSettingValues)
                        {
                            integrationSettingValue.Id = 0;
                        }

                        await this.repository.InsertAsync(integrationSetting);
                    }
                    else if (uiIntegrationSetting.Id == 0 && uiIntegrationSetting.IntegrationSettingValues.Any() == true)
                    {
                        await this.repository.InsertAsync(integrationSetting);
                    }
                }

                return await Task.FromResult(Result<BaseResponse>.Success(new BaseResponse()
                {
                    IsSuccessful = true
                }));
            }
            catch (Exception ex)
            {
                this.logger.LogError(ex, $"{nameof(SetIntegrationSettings)} failed: Message: {ex.Message} | Inner Exception: {ex.InnerException}");
                return Result<BaseResponse>.Fail("Failed to set configuration settings");
            }
        }

        /// <summary>
        /// Returns a Success result even when nothing was found; the response's IsSuccessful and
        /// Message tell the cases apart by the mapped id.
        /// </summary>
        public async Task<IResult<GetIntegrationSettingResponse>> GetIntegrationSetting(GetIntegrationSettingRequest request)
        {
            try
            {
                var subClientIdResult = await this.subClientProcessor.GetSubClientIdFromName(request.SubClientName);
                // A failed name lookup is not an error here; the query runs with sub client id 0.
                var subClientId = subClientIdResult.Succeeded ? subClientIdResult.Data : 0;
                var setting = await this.repository.GetIntegrationSettingBySubclientIdAndIntegrationType(subClientId, request.IntegrationType, request.Setting);

                var model = this.mapper.Map<IntegrationSettingVM>(setting);
                // If the repository returns null, reading its value list throws here, so the
                // caller gets the Fail result from the catch rather than a response.
                model.IntegrationSettingValues = this.mapper.Map<List<IntegrationSettingValueVM>>(setting.FkIntegrationSettingValues);

                return await Task.FromResult(Result<GetIntegrationSettingResponse>.Success(new GetIntegrationSettingResponse()
                {
                    IsSuccessful = (model.Id != 0 ? true : false),
                    Message = (model.Id != 0 ? "Retrieved " + request.Setting + " setting" : "Failed to retrieve " + request.Setting + " setting"),
                    IntegrationSetting = model
                }));
            }
            catch (Exception ex)
            {
                this.logger.LogError(ex, $"{nameof(GetIntegrationSetting)} failed: Message: {ex.Message} | Inner Exception: {ex.InnerException}");
                return Result<GetIntegrationSettingResponse>.Fail("Failed to get configuration setting");
            }
        }

        /// <summary>
        /// Returns every setting of the given integration type for the sub client, each with its
        /// values mapped onto the view model. An empty repository result gives an empty Settings
        /// list with IsSuccessful true.
        /// </summary>
        public async Task<IResult<GetIntegrationSettingsResponse>> GetIntegrationSettings(GetIntegrationSettingsRequest request)
        {
            try
            {
                var subClientIdResult = await this.subClientProcessor.GetSubClientIdFromName(request.SubClientName);
                // As in GetIntegrationSetting, an unresolved name falls back to sub client id 0
                // instead of failing.
                var subClientId = subClientIdResult.Succeeded ? subClientIdResult.Data : 0;
                var settings = await this.repository.GetIntegrationSettingsBySubclientIdAndIntegrationType(subClientId, request.IntegrationType);

                var models = new List<IntegrationSettingVM>();

                foreach (var setting in settings)
                {
                    var vm = this.mapper.Map<IntegrationSettingVM>(setting);
                    vm.IntegrationSettingValues = this.mapper.Map<List<IntegrationSettingValueVM>>(setting.FkIntegrationSettingValues);

                    models.Add(vm);
                }

                return await Task.FromResult(Result<GetIntegrationSettingsResponse>.Success(new GetIntegrationSettingsResponse()
                {
                    IsSuccessful = true,
                    Message = string.Empty,
                    Settings = models
                }));
            }
            catch (Exception ex)
            {
                this.logger.LogError(ex, $"{nameof(GetIntegrationSettings)} failed: Message: {ex.Message} | Inner Exception: {ex.InnerException}");
                return Result<GetIntegrationSettingsResponse>.Fail("Failed to get configuration settings");
            }
        }
    }
}

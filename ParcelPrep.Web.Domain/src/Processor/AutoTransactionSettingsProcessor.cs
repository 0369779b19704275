using AutoMapper;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models.Financials;
using System;
using System.Linq;
using System.Threading.Tasks;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Processor
{
    /// <summary>
    /// Keeps at most one pickup-fee setting per account by looking it up on AccountId before
    /// writing.
    /// </summary>
    public class AutoTransactionSettingsProcessor: IAutoTransactionSettingsProcessor
    {
        private readonly IAutoTransactionSettingsRepository autoTransactionSettingsRepository;
        private readonly ILogger<AutoTransactionSettingsProcessor> logger;
        private readonly IMapper mapper;
        public AutoTransactionSettingsProcessor(IAutoTransactionSettingsRepository autoTransactionSettingsRepository, 
            ILogger<AutoTransactionSettingsProcessor> logger,
            IMapper mapper)
        {
            this.autoTransactionSettingsRepository = autoTransactionSettingsRepository;
            this.logger = logger;
            this.mapper = mapper;
        }

        /// <summary>
        /// Creates or updates the Auto Transaction (Pickup Fee) settings 
        /// </summary>
        /// <param name="autoTransactionSettingVM"><see cref="AutoTransactionSettingVM"/>data contract for auto transaction settings</param>
        /// <returns>
        /// <see cref="IResult"/>contract that contains true if the operation is successful,
        /// If the operation fails returns a message describing what went wrong</returns>
        public async Task<IResult<bool>> SaveAutoTransactionSetting(AutoTransactionSettingVM autoTransactionSettingVM)
        {
            try
            {
                // Only the first match is used if several rows share an AccountId; with no match,
                // a new entity with Id 0 marks the insert path.
                var autoTransactionSetting = (await this.autoTransactionSettingsRepository.QueryAsync(ats => ats.AccountId == autoTransactionSettingVM.AccountId)).FirstOrDefault() ?? new Reports.Data.Models.AutoTransactionSetting();

                // Id 0 means no stored row was found, so a nonzero Id selects update.
                if (autoTransactionSetting.Id != 0)
                {
                    var settingToUpdate = this.mapper.Map<Reports.Data.Models.AutoTransactionSetting>(autoTransactionSettingVM);
                    // The mapped view model may not carry the stored key, so the existing row's Id
                    // is copied on to make the update hit that row.
                    settingToUpdate.Id = autoTransactionSetting.Id;
                    await this.autoTransactionSettingsRepository.UpdateAsync(settingToUpdate);
                }
                else
                {
                    var settingToInsert = this.mapper.Map<Reports.Data.Models.AutoTransactionSetting>(autoTransactionSettingVM);
                    await this.autoTransactionSettingsRepository.InsertAsync(settingToInsert);
                }

                // Any repository or mapping exception is caught below and turned into a failed
                // result, so callers never see the exception itself.
                return Result<bool>.Success(true);
            }
            catch (Exception ex)
            {
                this.logger.LogError($"Could not create or update auto transaction setting: {ex.Message}: {ex.InnerException}");
                return Result<bool>.Fail("Could not create or update auto transaction setting");
            }
        }

        /// <summary>
        /// Gets an account's Auto Transaction (Pickup Fee) settings 
        /// </summary>
        /// <param name="accountId">The account id for the customer's transaction setting</param>
        /// <returns>
        /// <see cref="IResult"/> that contains a <see cref="AutoTransactionSettingVM"/>
        /// object if the operation is successful,
        /// If the operation fails returns a message describing what went wrong</returns>
        public async Task<IResult<AutoTransactionSettingVM>> GetAutoTransactionSetting(string accountId)
        {
            try
            {
                // An account with no stored setting gets a default entity mapped instead of a
                // failure, so success does not imply a saved row exists.
                var autoTransactionSetting = (await this.autoTransactionSettingsRepository.QueryAsync(ats => ats.AccountId == accountId)).FirstOrDefault() ?? new Reports.Data.Models.AutoTransactionSetting();
                var autoTransactionSettingVM = this.mapper.Map<AutoTransactionSettingVM>(autoTransactionSetting);

                return Result<AutoTransactionSettingVM>.Success(autoTransactionSettingVM);
            }
            catch (Exception ex)
            {
                // The logged text mentions create or update even on this read path; the returned
                // message is the one callers see.
                this.logger.LogError($"Could not create or update auto transaction setting: {ex.Message}: {ex.InnerException}");
                return Result<AutoTransactionSettingVM>.Fail("Could not retrieve auto transaction setting");
            }
        }
    }
}

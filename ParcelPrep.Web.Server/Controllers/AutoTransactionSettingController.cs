/*
 * Reads and saves a billing account's automatic transaction setting under
 * AutoTransactionSetting/{action}. Each request goes straight to the injected settings processor,
 * and its result comes back as the 200 body.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models.Financials;

namespace ParcelPrep.Web.Server.Controllers
{
    /// <summary>
    /// The automatic top-up setting of a billing account.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("AutoTransactionSetting/[action]")]
    public class AutoTransactionSettingController : ControllerBase
    {
        private readonly IAutoTransactionSettingsProcessor autoTransactionSettingsProcessor;

        public AutoTransactionSettingController(IAutoTransactionSettingsProcessor autoTransactionSettingsProcessor)
        {
            this.autoTransactionSettingsProcessor = autoTransactionSettingsProcessor;
        }

        [HttpPost]
        public async Task<IActionResult> SaveAutoTransactionSetting(AutoTransactionSettingVM autoTransactionSettingVM)
        {
            // The view model is bound from the JSON body. Whatever the processor reports,
            // including a failed save, comes back with status 200.
            return this.Ok((object)await this.autoTransactionSettingsProcessor.SaveAutoTransactionSetting(autoTransactionSettingVM));
        }

        [HttpGet]
        public async Task<IActionResult> GetAutoTransactionSetting(string accountId)
        {
            // accountId comes from the query string, as ?accountId=..., and is passed on
            // unchanged.
            return this.Ok((object)await this.autoTransactionSettingsProcessor.GetAutoTransactionSetting(accountId));
        }
    }
}

using ParcelPrep.Web.Domain.Models.Financials;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Interfaces
{
    /// <summary>
    /// The automatic top-up setting of a billing account.
    /// </summary>
    public interface IAutoTransactionSettingsProcessor
    {
        Task<IResult<bool>> SaveAutoTransactionSetting(AutoTransactionSettingVM autoTransactionSettingVM);
        Task<IResult<AutoTransactionSettingVM>> GetAutoTransactionSetting(string accountId);
    }
}

/*
 * AutoTransactionSetting entities get only the base repository contract, with nothing added.
 */
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface IAutoTransactionSettingsRepository : IBaseRepository<AutoTransactionSetting>
    {
    }
}

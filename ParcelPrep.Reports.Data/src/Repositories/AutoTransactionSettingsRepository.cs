/*
 * Exposes the inherited BaseRepository operations for AutoTransactionSetting through
 * IAutoTransactionSettingsRepository and adds no queries; the constructor only forwards the
 * factory and logger.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Repositories;

public class AutoTransactionSettingsRepository : BaseRepository<AutoTransactionSetting>, IAutoTransactionSettingsRepository
{
    public AutoTransactionSettingsRepository(IReportsDbContextFactory factory, ILogger<AutoTransactionSettingsRepository> logger) : base(factory, logger)
    {
    }
}

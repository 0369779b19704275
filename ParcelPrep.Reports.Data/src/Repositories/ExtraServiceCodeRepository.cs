/*
 * Repository for ExtraServiceCode entities that adds nothing beyond BaseRepository and depends
 * only on the factory and logger.
 */
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Repositories;

public class ExtraServiceCodeRepository(IReportsDbContextFactory factory, ILogger<ExtraServiceCodeRepository> logger) : BaseRepository<ExtraServiceCode>(factory, logger), IExtraServiceCodeRepository
{

}

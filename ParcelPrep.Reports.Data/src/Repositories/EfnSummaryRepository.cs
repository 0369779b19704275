/*
 * Repository for EfnSummary entities that uses only what it inherits from BaseRepository through
 * the context factory.
 */
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Repositories;

public class EfnSummaryRepository(IReportsDbContextFactory factory, ILogger<EfnSummaryRepository> logger) : BaseRepository<EfnSummary>(factory, logger), IEfnSummaryRepository
{

}

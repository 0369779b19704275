/*
 * Repository for EfnScanForm entities that uses only what it inherits from BaseRepository through
 * the context factory.
 */
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Repositories;

public class EfnScanFormRepository(IReportsDbContextFactory factory, ILogger<EfnScanFormRepository> logger) : BaseRepository<EfnScanForm>(factory, logger), IEfnScanFormRepository
{

}

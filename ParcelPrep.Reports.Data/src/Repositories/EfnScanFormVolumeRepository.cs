/*
 * Repository for EfnScanFormVolume entities that adds nothing to its BaseRepository behaviour and
 * depends only on the factory and logger.
 */
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Repositories;

public class EfnScanFormVolumeRepository(IReportsDbContextFactory factory, ILogger<EfnScanFormVolumeRepository> logger) : BaseRepository<EfnScanFormVolume>(factory, logger), IEfnScanFormVolumeRepository
{

}

/*
 * Gives job sync rows a repository of their own that has only the behaviour inherited from
 * BaseRepository, built from the same context factory and logger.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Repositories
{
    public class PsvJobSyncRepository : BaseRepository<PsvJobSync>, IPsvJobSyncRepository
    {
        public PsvJobSyncRepository(IReportsDbContextFactory factory, ILogger<PsvJobSyncRepository> logger) : base(factory, logger)
        {
        }

    }
}

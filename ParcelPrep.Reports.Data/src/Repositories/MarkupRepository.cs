/*
 * Markup repository with no queries of its own; the constructor passes factory and logger to the
 * base and also keeps the logger in a private field.
 */
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Repositories
{
    public class MarkupRepository : BaseRepository<Markup>, IMarkupRepository
    {
        private ILogger<MarkupRepository> logger;
        public MarkupRepository(IReportsDbContextFactory factory, ILogger<MarkupRepository> logger)
            : base(factory, logger) => this.logger = logger;
    }
}

/*
 * Repository for WebJobEvent rows that adds no members of its own. All its queries come from
 * BaseRepository, which it builds with the context factory and a typed logger.
 */
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Repositories
{
    public class WebJobEventRepository : BaseRepository<WebJobEvent>, IWebJobEventRepository
    {
        public WebJobEventRepository(IReportsDbContextFactory factory, Microsoft.Extensions.Logging.ILogger<WebJobEventRepository> logger) : base(factory, logger)
        {
        }        
    }
}

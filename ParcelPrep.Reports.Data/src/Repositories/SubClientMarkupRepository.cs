/*
 * Finds the markup for one carrier and sub-client pair, matching the sub-client by name through
 * its navigation property. The context is created and disposed within the call.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Repositories
{
    public class SubClientMarkupRepository : BaseRepository<SubClientMarkup>, ISubClientMarkupRepository
    {
        public SubClientMarkupRepository(IReportsDbContextFactory factory, ILogger<SubClientMarkupRepository> logger)
            : base(factory, logger) { }

        public async Task<SubClientMarkup> GetMarkupByCarrier(string carrier, string subClientName)
        {
#pragma warning disable IDE0046
            using (var db = factory.CreateDbContext())
            {
                // The query runs synchronously despite the async signature. With no match, a new
                // empty SubClientMarkup is returned instead of null.
                return db.SubClientMarkups.Where(x => x.Carrier == carrier && x.FkSubClient.Name == subClientName)
                                          .FirstOrDefault() ?? new SubClientMarkup();
            }
#pragma warning restore IDE0046
        }
    }
}

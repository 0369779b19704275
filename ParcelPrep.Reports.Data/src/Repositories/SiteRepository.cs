/*
 * Reads Site rows for reporting. Each method opens its own context from the injected factory and
 * disposes it when the query ends, so calls share no tracked state. Most lookups consider only
 * published sites. The name-based single-site lookups return an empty Site or empty string instead
 * of null.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Repositories
{
    public class SiteRepository : BaseRepository<Site>, ISiteRepository
    {
        public SiteRepository(IReportsDbContextFactory factory, ILogger<SiteRepository> logger)
            : base(factory, logger) { }

        public async Task<Site> GetById(int id)
        {
            return await QueryFirstOrDefaultAsync(x => x.Id == id);
        }

        public async Task<List<Site>> GetAllPublishedSitesAsync()
        {
            using var context = factory.CreateDbContext();
            // Including the client lets callers read client fields after the context is disposed.
            return await context.Sites.Where(x => x.IsPublished).Include(x => x.FkClient).ToListAsync() ?? new List<Site>();
        }

        public async Task<List<Site>> GetPublishedSitesByClientAsync(string clientName)
        {
            using var context = factory.CreateDbContext();
            // The client name is compared through the navigation property, so published sites of
            // other clients are excluded.
            return await context.Sites.Where(x => x.IsPublished && x.FkClient.Name == clientName).Include(x => x.FkClient).ToListAsync() ?? new List<Site>();
        }

        public async Task<Site> GetCurrentSite(string name)
        {
            using var context = factory.CreateDbContext();
            // Several published rows can share a name; ordering by CreateDateUtc descending keeps
            // the newest, so of rows created on two days the later one wins.
            return await context.Sites.Include(x => x.FkClient).Include(x => x.FkSubClients)
                .ThenInclude(x => x.FkIntegrationConnections)
                .Where(x => x.Name == name && x.IsPublished)
                .OrderByDescending(y => y.CreateDateUtc)
                .FirstOrDefaultAsync() ?? new Site();
        }

        public async Task<IList<Site>> GetAllSites()
        {
            using var context = factory.CreateDbContext();
            return await context.Sites.Include(x => x.FkSubClients)
                .ThenInclude(x => x.FkIntegrationConnections).Include(x => x.FkClient)
                .Where(x => x.IsPublished)
                .OrderBy(y => y.Name)
                .ToListAsync();
        }

        public async Task<string> GetSiteTimeZone(string name)
        {
            using var context = factory.CreateDbContext();
            // No ordering is applied, so with several matching rows the database decides whose
            // TimeZone comes back; no match yields string.Empty.
            var response = (await context.Sites.Where(x => x.IsPublished && x.Name == name).FirstOrDefaultAsync())?.TimeZone ?? string.Empty;
            return response;
        }
        
        public async Task<Site> GetSite(string name)
        {
            using var context = factory.CreateDbContext();
            // The returned Site has no navigation properties loaded.
            return await context.Sites.Where(x => x.IsPublished && x.Name == name).FirstOrDefaultAsync()?? new Site();
        }


        public async Task<IEnumerable<Site>> GetSiteDisplaySelections(List<string> sites){

            using var context = factory.CreateDbContext();

            // IsPublished is not checked here. Each result is a new Site holding only the site's
            // and client's names and descriptions.
            return await context.Sites
            .Include(s => s.FkClient)
            .Where(s => sites.Contains(s.Name))
            .Select(s => new Site()
            {
                Name = s.Name,
                Description = s.Description,
                FkClient = new Client()
                {
                    Name = s.FkClient.Name,
                    Description = s.FkClient.Description!,
                }
            })
            .ToListAsync() ?? new List<Site>();
        }
    }
}

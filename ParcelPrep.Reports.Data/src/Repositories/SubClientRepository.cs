/*
 * Reads and updates sub-client rows. Most methods open their own short-lived database context from
 * the shared factory and dispose it before returning, so no tracked entities carry over between
 * calls. Lookups by name mostly keep only published rows and sort newest first by creation time,
 * so a name with several published rows resolves to its latest one. Most misses come back as an
 * empty string, zero, an empty list or a blank sub-client rather than null. The write methods load
 * the matching rows, change a configuration foreign key in memory and persist it with one save.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ParcelPrep.Reports.Data.Repositories
{

    public class SubClientRepository : BaseRepository<SubClient>, ISubClientRepository
    {
        public SubClientRepository(IReportsDbContextFactory factory, ILogger<SubClientRepository> logger)
            : base(factory, logger)
        {

        }

        /// <summary>
        /// Matches on the exact Id through the base query helper; unlike the name lookups, no
        /// published filter is applied here.
        /// </summary>
        public async Task<SubClient> GetById(int id)
        {
            return await this.QueryFirstOrDefaultAsync(x => x.Id == id);
        }

        public async Task<bool> DoesRecurlyAccountExist(string recurlyAccountId)
        {
            using (var context = factory.CreateDbContext())
            {
                // True when at least one published sub-client carries this account id; unpublished
                // rows with the same id do not count, and the related connections, site and client
                // are loaded with them.
                var result = await context.SubClients
                    .Include(x => x.FkIntegrationConnections)
                    .Include(x => x.FkSite.FkClient)
                    .Where(x => x.RecurlyAccountId == recurlyAccountId && x.IsPublished)
                    .OrderByDescending(y => y.CreateDateUtc)
                    .ToListAsync()
                    .ConfigureAwait(false);

                return result != null && result.Any();
            }
        }

        public async Task<SubClient> GetCurrentSubClient(string name)
        {
            using (var context = factory.CreateDbContext())
            {
                // The newest published row with this name wins: if two published rows are named X,
                // the one with the later CreateDateUtc is returned, with its connections, email
                // server configuration, site and client.
                var result = await context.SubClients
                    .Include(x => x.FkIntegrationConnections)
                    .Include(x => x.FkEmailServerConfiguration)
                    .Include(x => x.FkSite)
                    .Include(x => x.FkSite.FkClient)
                    .Where(x => x.Name == name && x.IsPublished)
                    .OrderByDescending(y => y.CreateDateUtc)
                    .FirstOrDefaultAsync()
                    .ConfigureAwait(false);

                // A miss yields a new, unsaved SubClient with default values instead of null, so
                // callers must check a field such as Id, which stays 0, to tell a miss from a hit.
                return result ?? new SubClient();
            }
        }

        public async Task<string> GetSiteNameBySubClientId(int Id)
        {
            using (var db = factory.CreateDbContext())
            {
                // Projects straight to the site name and matches by Id with no published filter; a
                // missing sub-client gives null, which becomes an empty string below.
                var siteName = db.SubClients
                    .Include(x => x.FkSite.FkClient)
                    .Where(x => x.Id == Id)
                    .Select(x => x.FkSite.Name)
                    .FirstOrDefault();

                return siteName ?? string.Empty;
            }
        }

        public async Task<string> GetClientNameBySubClientId(int Id)
        {
            using var db = factory.CreateDbContext();
            // Navigates from sub-client to site to client inside the projection, so only the
            // client name is read; no published filter applies.
            var clientName = db.SubClients
                .Where(x => x.Id == Id)
                .Select(x => x.FkSite.FkClient.Name)
                .FirstOrDefault();

            return clientName ?? string.Empty;
        }

        public async Task<int> GetCurrentSubClientId(string name)
        {
            using (var context = factory.CreateDbContext())
            {
                // Returns 0 when no published row has this name, because that is the default for
                // the int Id.
                return await context.SubClients
                    .Where(x => x.Name == name && x.IsPublished)
                    .OrderByDescending(y => y.CreateDateUtc)
                    .Select(x => x.Id)
                    .FirstOrDefaultAsync()
                    .ConfigureAwait(false);
            }
        }

        public async Task<IEnumerable<SubClient>> GetSubClients()
        {
            using (var context = factory.CreateDbContext())
            {
                // Every published sub-client, newest first; when none are published, the list is
                // empty.
                var subClients = await context.SubClients
                    .Where(x => x.IsPublished)
                    .OrderByDescending(y => y.CreateDateUtc)
                    .ToListAsync()
                    .ConfigureAwait(false);

                return subClients ?? new List<SubClient>();
            }
        }

        public async Task<IEnumerable<SubClient>> GetSubClientsByClientName(string clientName)
        {
            using (var context = factory.CreateDbContext())
            {
                // The client name is reached through the site, so a sub-client counts only when
                // its site belongs to a client with exactly this name.
                var subClients = await context.SubClients
                    .Include(x => x.FkSite)
                    .ThenInclude(x => x.FkClient)
                    .Where(x => x.IsPublished && x.FkSite.FkClient.Name == clientName)
                    .OrderByDescending(y => y.CreateDateUtc)
                    .ToListAsync()
                    .ConfigureAwait(false);

                return subClients ?? new List<SubClient>();
            }
        }

        public async Task<IEnumerable<SubClient>> GetSubClients(string siteName)
        {
            using (var context = factory.CreateDbContext())
            {
                // Same filter and order as the parameterless overload, limited to sub-clients
                // whose site has exactly this name; the site and client themselves are not loaded.
                var subClients = await context.SubClients
                    .Where(x => x.IsPublished && x.FkSite.Name == siteName)
                    .OrderByDescending(y => y.CreateDateUtc)
                    .ToListAsync()
                    .ConfigureAwait(false);

                return subClients ?? new List<SubClient>();
            }
        }

        public async Task<string> GetRecurlyAccountForSubClient(string subClientName)
        {
            using (var context = factory.CreateDbContext())
            {
                // Reads only the account id of the newest published row with this name; no such
                // row and a row with a null account id both give an empty string.
                var recurlyAccountId = await context.SubClients
                    .Where(x => x.Name == subClientName && x.IsPublished)
                    .OrderByDescending(x => x.CreateDateUtc)
                    .Select(x => x.RecurlyAccountId)
                    .FirstOrDefaultAsync()
                    .ConfigureAwait(false);

                return recurlyAccountId ?? string.Empty;
            }
        }

        public async Task RemoveEmailServerConfiguration(int emailServerConfigurationId)
        {
            using (var context = factory.CreateDbContext())
            {
                // Clears the link on every sub-client that points at this configuration, published
                // or not; this context tracks the changes and the single save writes them.
                var subClientsToUpdate = await context.SubClients
                    .Where(s => s.FkEmailServerConfigurationId == emailServerConfigurationId)
                    .ToListAsync();

                subClientsToUpdate.ForEach(s => s.FkEmailServerConfigurationId = null);

                await context.SaveChangesAsync();
            }
        }

        public async Task AddEmailServerConfiguration(int emailServerConfigurationId, List<string> siteNames, List<string> subClientNames)
        {
            using (var context = factory.CreateDbContext())
            {
                // The site and sub-client names are matched as two independent lists, not as
                // pairs. With sites [S1, S2] and names [A], a sub-client named A at either site is
                // updated. Published state is not checked, and any earlier link on those rows is
                // overwritten.
                var subClientsToUpdate = await context.SubClients
                    .Where(s => siteNames.Contains(s.FkSite.Name) && subClientNames.Contains(s.Name))
                    .ToListAsync();

                subClientsToUpdate.ForEach(s => s.FkEmailServerConfigurationId = emailServerConfigurationId);

                await context.SaveChangesAsync();
            }
        }

        public async Task RemoveTrackNotificationConfiguration(int trackNotificationConfigurationId)
        {
            using (var context = factory.CreateDbContext())
            {
                // Clears the link on every sub-client, published or not, that points at this
                // configuration, in one save.
                var subClientsToUpdate = await context.SubClients
                    .Where(s => s.FkTrackNotificationConfigurationId == trackNotificationConfigurationId)
                    .ToListAsync();

                subClientsToUpdate.ForEach(s => s.FkTrackNotificationConfigurationId = null);

                await context.SaveChangesAsync();
            }
        }

        public async Task AddTrackNotificationConfiguration(int trackNotificationConfigurationId, List<string> siteNames, List<string> subClientNames)
        {
            using (var context = factory.CreateDbContext())
            {
                // Independent list match as in AddEmailServerConfiguration: any sub-client whose
                // site name is in one list and whose own name is in the other is relinked.
                var subClientsToUpdate = await context.SubClients
                    .Where(s => siteNames.Contains(s.FkSite.Name) && subClientNames.Contains(s.Name))
                    .ToListAsync();

                subClientsToUpdate.ForEach(s => s.FkTrackNotificationConfigurationId = trackNotificationConfigurationId);

                await context.SaveChangesAsync();
            }
        }

        public async Task<IEnumerable<SubClient>> GetSubClientDisplaySelections(List<string> subClients)
        {
            using (var context = factory.CreateDbContext())
            {
                // Builds new SubClient and Site objects that hold only names and descriptions, and
                // the context does not track them. There is no published filter, so one name used
                // at two sites yields two entries.
                var results = await context.SubClients
                    .Include(s => s.FkSite)
                    .Where(s => subClients.Contains(s.Name))
                    .Select(s => new SubClient
                    {
                        Name = s.Name,
                        Description = s.Description,
                        FkSite = new Site
                        {
                            Name = s.FkSite.Name,
                            Description = s.FkSite.Description
                        }
                    })
                    .ToListAsync();

                return results ?? new List<SubClient>();
            }
        }
    }
}

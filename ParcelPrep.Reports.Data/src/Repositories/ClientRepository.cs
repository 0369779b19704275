/*
 * Reads published clients and counts a client's shipping addresses. The current client for a name
 * is the newest published row, and the address methods build on that lookup.
 * GetClientShippingAddresses reloads that client with its addresses, and
 * CountClientShippingAddresses filters the loaded addresses in memory. Lookups that find nothing
 * return a new empty Client instead of null.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using System.Data;
using DaldeZoCore.Common.Utilities;

namespace ParcelPrep.Reports.Data.Repositories
{
    public class ClientRepository : BaseRepository<Client>, IClientRepository
    {
        public ClientRepository(IReportsDbContextFactory factory,
            ILogger<ClientRepository> logger) : base(factory, logger)
        {
        }

        public async Task<Client> GetById(int id)
        {
            return await QueryFirstOrDefaultAsync(x => x.Id == id);
        }

        /// <summary>
        /// Only clients flagged as published are returned.
        /// </summary>
        public async Task<List<Client>> GetAll()
        {
            using var context = factory.CreateDbContext();
            return await context.Clients.Where(x => x.IsPublished == true).ToListAsync() ?? new();
        }

        /// <summary>
        /// Gets client current - usually ordeby descending by CreateDateUtc
        /// </summary>
        public async Task<Client> GetCurrentClient(string name)
        {
            using var context = factory.CreateDbContext();

            // Returns a new Client rather than null when no published client has this name.
            return await context.Clients.Where(x => x.Name == name && x.IsPublished == true)
                .OrderByDescending(y => y.CreateDateUtc).FirstOrDefaultAsync() ?? new();
        }

        /// <summary>
        /// Resolves the current client first, then loads it again by Id with its shipping addresses
        /// included.
        /// </summary>
        public async Task<Client> GetClientShippingAddresses(string name)
        {
            using var context = factory.CreateDbContext();

            var client = await GetCurrentClient(name);

            return await context.Clients
                .Include(c => c.FkShippingAddresses)
                .Where(x => x.Id == client.Id)
                .FirstOrDefaultAsync() ?? new();
        }

        /// <summary>
        /// Counts addresses of the given type. When the filter has a value, an address must also
        /// contain it in at least one non-null field. For example, filter "Main" with type "Return"
        /// counts Return addresses whose name, firm, address lines, city, state, zip or phone
        /// includes "Main".
        /// </summary>
        public async Task<int> CountClientShippingAddresses(string name, string type, string filter)
        {
            using var context = factory.CreateDbContext();

            var client = await GetClientShippingAddresses(name);

            if (StringUtility.HasValue(filter))
            {
                // This runs in memory on the addresses already loaded, so Contains is
                // case-sensitive.
                return client.FkShippingAddresses.Where(sa =>
                (sa.Name != null && sa.Name.Contains(filter) ||
                sa.Firm != null && sa.Firm.Contains(filter) ||
                sa.AddressLine1 != null && sa.AddressLine1.Contains(filter) ||
                sa.AddressLine2 != null && sa.AddressLine2.Contains(filter) ||
                sa.City != null && sa.City.Contains(filter) ||
                sa.State != null && sa.State.Contains(filter) ||
                sa.Zip5 != null && sa.Zip5.Contains(filter) ||
                sa.Zip4 != null && sa.Zip4.Contains(filter) ||
                sa.Phone != null && sa.Phone.Contains(filter))
                && sa.Type == type).Count();
            }
            else
            {
                return client.FkShippingAddresses.Where(sa => sa.Type == type).Count();
            }
        }
    }
}

/*
 * Queries and updates a client's shipping addresses, with each method opening and disposing its
 * own context from the factory. The paged readers first resolve the client by name through the
 * client repository, filter on its Id, and then order by Id before Skip and Take; one variant adds
 * a free-text filter. The remaining methods either find an address matching all fields of a given
 * one or clear a competing default flag, and they take the client id directly.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

using DaldeZoCore.Common.Utilities;

using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Reports.Data.Interfaces;

namespace ParcelPrep.Reports.Data.Repositories;

public class ShippingAddressRepository : BaseRepository<ShippingAddress>, IShippingAddressRepository
{
    private IClientRepository clientRepository;

    public ShippingAddressRepository(IReportsDbContextFactory factory, ILogger<ShippingAddress> logger, IClientRepository clientRepository) : base(factory, logger)
    {
        this.clientRepository = clientRepository;
    }

    /// <summary>
    /// Ordering by Id keeps pages stable: with skip 20 and pageSize 10, the call returns the 21st
    /// to 30th matching rows by ascending Id.
    /// </summary>
    public async Task<List<ShippingAddress>> GetClientShippingAddresses(string clientName, string type, int pageSize, int skip = 0)
    {
        var client = await clientRepository.GetCurrentClient(clientName);

        using (var context = factory.CreateDbContext())
        {
            return await context.ShippingAddresses
                .Where(sa => sa.FkClientId == client.Id && sa.Type == type)
                .OrderBy(sa => sa.Id)
                .Skip(skip)
                .Take(pageSize)
                .ToListAsync();
        }
    }

    public async Task<List<ShippingAddress>> GetClientShippingAddresses(string clientName, string type, string filter, int pageSize, int skip = 0)
    {
        var client = await clientRepository.GetCurrentClient(clientName);

        using (var context = factory.CreateDbContext())
        {
            var addresses = context.ShippingAddresses
                .Where(sa => sa.FkClientId == client.Id && sa.Type == type);

            // An empty filter skips the text match, so the call then behaves like the unfiltered
            // overload.
            if (StringUtility.HasValue(filter))
            {
                // A row passes if any of the nine text columns contains the filter; the null
                // checks keep an empty column out of the comparison.
                addresses = addresses.Where(sa => (sa.Name != null && sa.Name.Contains(filter)) || 
                                                   (sa.Firm != null && sa.Firm.Contains(filter)) ||
                                                   (sa.AddressLine1 != null && sa.AddressLine1.Contains(filter)) ||
                                                   (sa.AddressLine2 != null && sa.AddressLine2.Contains(filter)) ||
                                                   (sa.City != null && sa.City.Contains(filter)) ||
                                                   (sa.State != null && sa.State.Contains(filter)) ||
                                                   (sa.Zip5 != null && sa.Zip5.Contains(filter)) ||
                                                   (sa.Zip4 != null && sa.Zip4.Contains(filter)) ||
                                                   (sa.Phone != null && sa.Phone.Contains(filter)));
            }

            // Paging is applied after filtering, so skip and pageSize count only the matching
            // rows.
            addresses = addresses.OrderBy(sa => sa.Id)
                       .Skip(skip)
                       .Take(pageSize);

            return await addresses.ToListAsync();
        }
    }

    /// <summary>
    /// Clears the default flag on at most one other address of the client, the first one found with
    /// IsDefault set. The given address is not itself marked as default, and SaveChangesAsync runs
    /// even when nothing was found.
    /// </summary>
    public async Task UpdateDefaultShippingAddress(int shippingAddressId, int fkClientId)
    {        
        using (var context = factory.CreateDbContext())
        {
            var address = context.ShippingAddresses
                .FirstOrDefault(x => x.FkClientId == fkClientId &&
            x.IsDefault == true && x.Id != shippingAddressId);

            if(address != null)
            {
                address.IsDefault = false;
                context.Update(address);
            }

            await context.SaveChangesAsync();
        }
    }

    /// <summary>
    /// Returns the first row equal to the argument in every listed field, including type and client
    /// id, or null if none match; the query runs synchronously inside the async method.
    /// </summary>
    public async Task<ShippingAddress> GetShippingAddress(ShippingAddress shippingAddress)
    {
        using (var context = factory.CreateDbContext())
        {
            return context.ShippingAddresses
                .Where(sa => sa.Name == shippingAddress.Name &&
                            sa.Firm == shippingAddress.Firm &&
                            sa.AddressLine1 == shippingAddress.AddressLine1 &&
                            sa.AddressLine2 == shippingAddress.AddressLine2 &&
                            sa.City == shippingAddress.City &&
                            sa.State == shippingAddress.State &&
                            sa.Zip5 == shippingAddress.Zip5 &&
                            sa.Zip4 == shippingAddress.Zip4 &&
                            sa.Phone == shippingAddress.Phone &&
                            sa.Type == shippingAddress.Type &&
                            sa.FkClientId == shippingAddress.FkClientId)
                .FirstOrDefault();
        }
    }

    /// <summary>
    /// Pages the same way as the typed overload, but across the client's addresses of every type.
    /// </summary>
    public async Task<List<ShippingAddress>> GetAllShippingAddressForClient(string clientName, int pageSize, int skip)
    {
        var client = await clientRepository.GetCurrentClient(clientName);

        using (var context = factory.CreateDbContext())
        {
            return await context.ShippingAddresses
                .Where(sa => sa.FkClientId == client.Id)
                .OrderBy(sa => sa.Id)
                .Skip(skip)
                .Take(pageSize)
                .ToListAsync();
        }
    }

}

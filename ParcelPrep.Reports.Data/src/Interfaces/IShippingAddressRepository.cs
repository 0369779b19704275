/*
 * Adds ShippingAddress access by client name with paging by pageSize and skip. It also updates a
 * client's default address from an address id and a client id, and looks up an address from a
 * ShippingAddress value.
 */
using Microsoft.EntityFrameworkCore;
using DaldeZoCore.Common.Utilities;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface IShippingAddressRepository : IBaseRepository<ShippingAddress>
    {
        Task<List<ShippingAddress>> GetClientShippingAddresses(string clientName, string type, int pageSize, int skip = 0);
        /// <summary>
        /// This overload adds a filter string between type and paging; in both overloads skip
        /// defaults to 0.
        /// </summary>
        Task<List<ShippingAddress>> GetClientShippingAddresses(string clientName, string type, string filter, int pageSize, int skip = 0);
        Task UpdateDefaultShippingAddress(int shippingAddressId, int fkClientId);
        Task<ShippingAddress> GetShippingAddress(ShippingAddress shippingAddress);
        Task<List<ShippingAddress>> GetAllShippingAddressForClient(string clientName, int pageSize, int skip);
    }
}

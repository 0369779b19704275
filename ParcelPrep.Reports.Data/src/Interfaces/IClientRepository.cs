/*
 * Adds Client reads by id or by name, plus a full list. CountClientShippingAddresses counts a
 * named client's addresses, narrowed by both a type string and a filter string.
 */
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Models;
using System.Data;
using DaldeZoCore.Common.Utilities;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface IClientRepository : IBaseRepository<Client>
    {
        Task<Client> GetById(int id);
        Task<List<Client>> GetAll();
        Task<Client> GetCurrentClient(string name);
        Task<Client> GetClientShippingAddresses(string name);
        Task<int> CountClientShippingAddresses(string name, string type, string filter);
    }
}

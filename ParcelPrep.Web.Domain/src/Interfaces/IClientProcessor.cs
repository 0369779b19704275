/*
 * Declares the client contract: the dropdown and address lookups return bare collections, while
 * the lookup by name, the grid and the writes come wrapped in IResult.
 */
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Interfaces
{
    /// <summary>
    /// Clients, their grid, publishing and address book.
    /// </summary>
    public interface IClientProcessor
    {
        Task<IEnumerable<SelectItemVM>> GetClients();
        Task<IEnumerable<ShippingAddressVM>> GetShippingAddresses(string clientName);
        Task<IResult<int>> GetClientIdFromClientName(string clientName);
        Task<IResult<IEnumerable<ClientVM>>> GetClientGridAsync();
        /// <summary>
        /// The request bundles the client id, the local start date and both enable switches.
        /// </summary>
        Task<IResult> PublishAsync(ClientPublishRequest request);
        Task<IResult> UpdateClientAsync(ClientVM vm);
        Task<IResult> InsertClientAsync(ClientVM vm);
    }
}

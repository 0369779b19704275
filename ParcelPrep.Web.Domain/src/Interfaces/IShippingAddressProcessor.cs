/*
 * Declares the address book contract. Paged reads return PaginatedResult and start at skip 0;
 * single reads, writes, the existence check and uploads come wrapped in IResult, and the template
 * comes back as raw bytes.
 */
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.Infrastructure;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Interfaces
{
    /// <summary>
    /// The address book of a client: entries, uploads and the template.
    /// </summary>
    public interface IShippingAddressProcessor
    {
        Task<PaginatedResult<ShippingAddressVM>> GetShippingAddresses(string clientName, string type, int skip = 0);
        /// <summary>
        /// Adds a filter string to the paged read; both overloads default skip to 0.
        /// </summary>
        Task<PaginatedResult<ShippingAddressVM>> GetShippingAddresses(string clientName, string type, string filter, int skip = 0);
        Task<IResult<bool>> UploadShippingAddressFileAsync(ShippingAddressUpload upload);
        Task<byte[]> GetShippingAddressTemplateAsync();
        Task<IResult<int>> InsertShippingAddressAsync(ShippingAddressVM shippingAddress);
        Task<IResult> UpdateShippingAddressAsync(ShippingAddressVM shippingAddress);
        Task<IResult<ShippingAddressVM>> GetDefaultShippingAddress(string clientName);
        Task<IResult> DeleteShippingAddressAsync(int Id);
        Task<IResult<List<ShippingAddressVM>>> GetAllShippingAddressesForClient(string clientName);
        /// <summary>
        /// Answers through a bool inside the IResult.
        /// </summary>
        Task<IResult<bool>> ShippingAddressExists(ShippingAddressVM shippingAddress);
    }
}

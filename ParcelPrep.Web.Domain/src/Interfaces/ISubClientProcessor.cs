/*
 * Declares the sub client contract. The dropdown comes in two overloads, one by site id and one by
 * siteNames as a single string. Other reads go by sub client id or name, and markups by carrier
 * plus name.
 */
using DaldeZoCore.Common.Models;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared;

namespace ParcelPrep.Web.Domain.Interfaces
{
    /// <summary>
    /// Sub clients, their markups, billing accounts, publishing and selections.
    /// </summary>
    public interface ISubClientProcessor
    {
        Task<IEnumerable<SelectItemVM>> GetSubclientDropDown(int siteId);
        Task<IEnumerable<SelectItemVM>> GetSubclientDropDown(string siteNames);
        Task<IResult<IEnumerable<SubClientVM>>> GetSubclientsAsync(int siteId);
        Task<IResult<int>> InsertSubclientAsync(SubClientVM subclientVM);
        /// <summary>
        /// Returns an int whether the markup is added or updated.
        /// </summary>
        Task<IResult<int>> AddOrUpdateSubClientCarrierMarkup(SubClientMarkupVM subclientVM);
        Task<IResult> PublishSubclientAsync(SubClientPublishRequest request);
        Task<IResult> UpdateSubclientAsync(SubClientVM subclientVM);
        Task<IResult<SubClientVM>> GetSubClientInfoAsync(int subClientId);
        Task<IResult<SubClientMarkupVM>> GetSubClientMarkup(string carrier, string subClientName);
        /// <summary>
        /// GetSubClientRecurlyAccountAsync and GetSubClientIdsUsingRecurlyAccountAsync map in both
        /// directions between a sub client and its account id; several sub clients can share one
        /// account, hence the list.
        /// </summary>
        Task<IResult<string>> GetSubClientRecurlyAccountAsync(string subClientName);
        Task<IResult<bool>> IsSystemRateEnabled(string subClientName);
        Task<IResult<List<int>>> GetSubClientIdsUsingRecurlyAccountAsync(string recurlyAccountId);
        Task<IResult<string>> GetSiteNameBySubClientName(string subClientName);
        Task<IResult<IEnumerable<SelectItemVM>>> GetSubClientDisplaySelections(List<string> subClients);
        Task<IResult<int>> GetSubClientIdFromName(string subClientName);
    }
}

/*
 * Declares the asynchronous operations on active groups. The list lookups all take a type string,
 * alone or with a site, sub-client, client or list of these; other members fetch, add, delete or
 * copy one group by id or request, or publish. All but one wrap their outcome in IResult.
 */
using ParcelPrep.Reports.Data;
using ParcelPrep.Web.Domain.Models;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Interfaces
{
    /// <summary>
    /// Active groups (dated sets of bins, bin maps, rates, service rules and markups): lists, copies and publishing.
    /// </summary>
    public interface IActiveGroupProcessor
    {
        Task<IResult> Publish(ActiveGroupPublishVM vm);
        Task<IResult> GetCurrentActiveGroupsBySite(string type, string siteName);
        Task<IResult> GetActiveGroupsBySite(string type, string siteName);
        Task<IResult> GetActiveGroupsBySubClient(string type, string subClient);
        Task<IResult> GetActiveGroupsByClient(string type, string client);
        Task<IResult> GetActiveGroupsByType(string type);
        Task<IResult<ActiveGroupVM>> GetActiveGroupById(int Id);
        Task<IResult<int>> AddActiveGroup(ActiveGroupVM activeGroupVM);
        Task<IResult> DeleteUnpublishedActiveGroup(int activeGroupId);
        Task<IResult<int>> CopyActiveGroup(int activeGroupId, string addedBy);
        Task<IResult<int>> CopyActiveGroupToSubClient(ActiveGroupCopyToSubClientRequest request);
        /// <summary>
        /// Unlike the rest, this takes the caller's ReportsDbContext and returns an IQueryable of
        /// grid items rather than an IResult, so the caller composes and runs the query.
        /// </summary>
        Task<IQueryable<ActiveGroupGridItem>> GetGlobalActiveGroup(ReportsDbContext context, string type);
        /// <summary>
        /// Plural counterparts of the single sub-client and site lookups, taking lists of names.
        /// </summary>
        Task<IResult> GetActiveGroupsBySubClients(string type, List<string> subClients);
        Task<IResult> GetActiveGroupsBySites(string type, List<string> sites);
    }
}

/*
 * Declares ActiveGroup lookups on top of the base repository's generic queries and writes. Most of
 * them take a type string and narrow further by an id, a site, client or sub client name, or a
 * list of names. Every result type is nullable, so a caller has to handle a null result as well as
 * an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface IActiveGroupRepository : IBaseRepository<ActiveGroup>
    {
        Task<ActiveGroup?> GetPublishedActiveGroupByType(int id, string type);
        Task<ActiveGroup?> GetPublishedActiveGroup(string type);
        Task<string?> GetSiteTimezoneByActiveGroupId(int id);
        Task<List<ActiveGroup>?> GetPublishedActiveGroupInOrder(string type, string? siteName);
        Task<ActiveGroup?> GetCurrentActiveGroup(string type, string? siteName);
        Task<List<ActiveGroup>?> GetPublishedActiveGroupInOrderBySubClient(string type, string? subClient);
        /// <summary>
        /// Here the client name is non-nullable, while the site and sub client parameters of the
        /// neighbouring lookups accept null.
        /// </summary>
        Task<List<ActiveGroup>?> GetPublishedActiveGroupInOrderByClient(string type, string client);
        Task<List<ActiveGroup>?> GetPublishedActiveGroupInOrderByType(string type);
        Task<ActiveGroup?> GetActiveGroupWithSite(int id);
        Task<List<ActiveGroup>?> GetPublishedActiveGroupInOrderBySubClients(string type, List<string> subClients);
        Task<List<ActiveGroup>?> GetPublishedActiveGroupInOrderBySites(string type, List<string>? sites);
    }
}

/*
 * Adds SubClient reads by id or name, lists overall, by client or by site, and display selections
 * for a list of names. It also returns the site, client and Recurly account names tied to a sub
 * client, and checks whether a Recurly account id exists. Its remaining members link configuration
 * ids to sub clients or unlink them.
 */
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface ISubClientRepository : IBaseRepository<SubClient>
    {
        Task<SubClient> GetById(int id);
        Task<bool> DoesRecurlyAccountExist(string recurlyAccountId);
        Task<SubClient> GetCurrentSubClient(string name);
        Task<string> GetSiteNameBySubClientId(int Id);
        Task<string> GetClientNameBySubClientId(int Id);
        Task<int> GetCurrentSubClientId(string name);
        Task<IEnumerable<SubClient>> GetSubClients();
        Task<IEnumerable<SubClient>> GetSubClientsByClientName(string clientName);
        Task<IEnumerable<SubClient>> GetSubClients(string siteName);
        Task<string> GetRecurlyAccountForSubClient(string subClientName);
        Task RemoveEmailServerConfiguration(int emailServerConfigurationId);
        /// <summary>
        /// The email server and track notification configurations each have an add and a remove.
        /// Each add takes the configuration id with lists of site and sub client names; each remove
        /// takes only the id.
        /// </summary>
        Task AddEmailServerConfiguration(int emailServerConfigurationId, List<string> siteNames, List<string> subClientNames);
        Task RemoveTrackNotificationConfiguration(int trackNotificationConfigurationId);
        Task AddTrackNotificationConfiguration(int trackNotificationConfigurationId, List<string> siteNames, List<string> subClientNames);
        Task<IEnumerable<SubClient>> GetSubClientDisplaySelections(List<string> subClients);
    }
}

/*
 * Adds Site reads by id or name, published sites overall or for one client name, and all sites as
 * an IList. It also returns a site's time zone string and the display selections for a list of
 * site names.
 */
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface ISiteRepository : IBaseRepository<Site>
    {
        Task<Site> GetById(int id);
        Task<List<Site>> GetAllPublishedSitesAsync();
        Task<List<Site>> GetPublishedSitesByClientAsync(string clientName);
        Task<Site> GetCurrentSite(string name);
        Task<IList<Site>> GetAllSites();
        Task<string> GetSiteTimeZone(string name);
        Task<Site> GetSite(string name);
        Task<IEnumerable<Site>> GetSiteDisplaySelections(List<string> sites);
    }
}

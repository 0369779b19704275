/*
 * Declares site lookups, time conversions and edits; the time calls take a site name, and the two
 * day-boundary calls turn a local date into UTC instants.
 */
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Interfaces
{
    /// <summary>
    /// Sites, their local times, publishing and selections.
    /// </summary>
    public interface ISiteProcessor
    {
        /// <summary>
        /// Dropdown reads return bare SelectItemVM sequences, while id-based reads and edits are
        /// wrapped in IResult.
        /// </summary>
        Task<IEnumerable<SelectItemVM>> GetAllSites();
        Task<IEnumerable<SelectItemVM>> GetSitesByClientName(string clientName);
        Task<DateTime> GetSiteLocalTime(string siteName);
        Task<string> GetSiteTimeZone(string siteName);
        Task<DateTime> GetSiteLocalTimeStartOfDayInUtc(string siteName, DateTime localDate);
        Task<DateTime> GetSiteLocalTimeEndOfDayInUtc(string siteName, DateTime localDate);
        Task<IResult<SiteVM>> GetSiteByIdAsync(int siteId);
        Task<IResult<IEnumerable<SiteVM>>> GetSitesAsync(int clientId);
        Task<IResult<int>> InsertSiteAsync(SiteVM siteVM);
        Task<IResult> PublishSiteAsync(SitePublishRequest request);
        Task<IResult> UpdateSiteAsync(SiteVM siteVM);
        /// <summary>
        /// Takes the site names to show as a list of strings.
        /// </summary>
        Task<IResult<IEnumerable<SelectItemVM>>> GetSiteDisplaySelections(List<string> sites);
    }
}

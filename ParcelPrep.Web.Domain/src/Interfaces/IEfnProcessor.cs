/*
 * Declares manifest lookups keyed by the electronic file number, plus a summary query built on a
 * ReportsDbContext the caller passes in.
 */
using ParcelPrep.Reports.Data;
using ParcelPrep.Web.Domain.Models;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Interfaces
{
    /// <summary>
    /// Electronic file numbers (manifests): summaries and scan forms.
    /// </summary>
    public interface IEfnProcessor
    {
        /// <summary>
        /// Returns an IQueryable tied to the passed context; siteNames and subClientNames are each
        /// a single string.
        /// </summary>
        Task<IQueryable<EfnSummaryVM>> GetManifestSummary(ReportsDbContext context, string siteNames, string subClientNames, DateTime startDate, DateTime endDate);
        Task<string> GetSiteNameFromEfn(string electronicFileNumber);
        Task<IResult<byte[]>> DowloadScanForm(string electronicFileNumber);
    }
}

using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Interfaces
{
    /// <summary>
    /// Packages and the reports read from them. Site and sub client parameters named in the plural
    /// take several comma-separated names, or "ALL"; date ranges include both ends.
    /// </summary>
    public interface IPackageRepository : IBaseRepository<Package>
    {
        /// <summary>
        /// The newest package matching every filter that is not "ALL", with its events, tracking,
        /// bin, order shipment and sub client.
        /// </summary>
        Task<Package> GetPackageSearch(string siteName, string subClientName, string trackingNumber, string packageId);
        /// <summary>
        /// The newest packages, at most take, whose tracking number, package id, recipient, firm,
        /// address line or customer reference contains the search string.
        /// </summary>
        Task<List<Package>> GetPackageSearchResults(string siteName, string subClientName, string searchString, int take);
        Task<int> GetPackageSearchCount(string siteName, string subClientName, string searchString);
        /// <summary>
        /// USPS packages of the site that are processed and neither manifested nor deleted.
        /// </summary>
        Task<int> GetPackageCountForEvs(string siteName);
        Task<List<Package>> GetPackageChartData(string siteName, string subClientName, DateTime startDate, DateTime endDate);
        Task<List<Package>> GetUnmanifestedPackagesAsync(string siteName, string subClientName);
        IQueryable<Package> GetUnmanifestedPackages(ReportsDbContext context, string siteName, string subClientName);
        Task<List<Package>> GetUspsUnusedLabels(string siteNames, string subClientNames, DateTime startDate, DateTime endDate);
        Task<List<Package>> GetPackageInvoiceExpenseSummary(string siteNames, string subClientNames, DateTime startDate, DateTime endDate);
        /// <summary>
        /// Tracking numbers are one comma- or line-separated string; an empty one leaves them
        /// unfiltered. The display type does not change which packages come back.
        /// </summary>
        Task<List<Package>> GetAllLatestDetailForPackages(string siteNames, string subClientNames, DateTime startDate, DateTime endDate, string trackingNumbers, int displayType);
        Task<List<Package>> GetPackageDeliverySummary(string siteNames, string subClientNames, DateTime startDate, DateTime endDate);
        Task<decimal> GetPackageProcessedSystemChargeSum(int subClientId, string carrier, DateTime lookbackDateUtc);
        /// <summary>
        /// Packages of the import group that carry an error message.
        /// </summary>
        Task<int> GetNumberOfFailedPackagesForGroupAsync(int importPackageGroupId);
        /// <summary>
        /// Inserts the packages with their events in one save.
        /// </summary>
        Task InsertPackagesAsync(List<Package> packages);
    }
}

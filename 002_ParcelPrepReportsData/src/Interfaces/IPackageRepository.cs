using System.Linq.Expressions;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Interfaces
{
    /// <summary>
    /// Packages and the reports read from them. Site and sub client parameters named in the plural
    /// take several comma-separated names, or "ALL".
    /// </summary>
    public interface IPackageRepository : IBaseRepository<Package>
    {
        Task<Package> GetPackageSearch(string siteName, string subClientName, string trackingNumber, string packageId);
        Task<List<Package>> GetUnmanifestedPackagesAsync(string siteName, string subClientName);
        IQueryable<Package> GetUnmanifestedPackages(ReportsDbContext context, string siteName, string subClientName);
        Task<List<Package>> GetUspsUnusedLabels(string siteNames, string subClientNames, DateTime startDate, DateTime endDate);
        Task<List<Package>> GetPackageInvoiceExpenseSummary(string siteNames, string subClientNames, DateTime startDate, DateTime endDate);
        Task<List<Package>> GetAllLatestDetailForPackages(string siteNames, string subClientNames, DateTime startDate, DateTime endDate, string trackingNumbers, int displayType);
        Task<List<PackageEvent>> GetTrackingEventsForPackageDetail(int fkPackageId);
        Task<List<CarrierEventCode>> GetCarrierTrackingEventCodes();
        Task<List<Package>> GetPackageDeliverySummary(string siteNames, string subClientNames, DateTime startDate, DateTime endDate);
        Task<decimal> GetPackageProcessedSystemChargeSum(int subClientId, string carrier, DateTime lookbackDateUtc);
        Task<int> GetNumberOfFailedPackagesForGroupAsync(int importPackageGroupId);
        IQueryable<Package> GetMany(Expression<Func<Package, bool>> predicate);
    }
}

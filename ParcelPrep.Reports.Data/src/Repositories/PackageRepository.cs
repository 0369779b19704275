/*
 * Answers package search, chart and report queries against the Packages set. Every public method
 * except GetUnmanifestedPackages opens its own context from the factory and disposes it on return.
 * Most queries come from a chain of private helpers. Names turns a comma-separated string into a
 * list, or null when there is no filter, and ForNames applies the site and sub client lists to an
 * untracked query. InRange, Unmanifested and Search then narrow that query, and the public methods
 * add includes and event-status rules before running it.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Repositories
{
    public class PackageRepository : BaseRepository<Package>, IPackageRepository
    {
        public PackageRepository(IReportsDbContextFactory factory, ILogger<PackageRepository> logger) : base(factory, logger)
        {
        }

        /// <summary>
        /// All four arguments pass through Names, so each one may hold a comma list such as "A, B"
        /// that matches either value exactly. Sorting by Id descending means the "newest" package
        /// is the one with the highest Id. FirstOrDefaultAsync yields null when nothing matches.
        /// </summary>
        public async Task<Package> GetPackageSearch(string siteName, string subClientName, string trackingNumber, string packageId)
        {
            using var context = factory.CreateDbContext();
            var sites = Names(siteName);
            var subClients = Names(subClientName);
            var trackingNumbers = Names(trackingNumber);
            var packageIds = Names(packageId);

            return await context.Packages
                .AsNoTracking()
                .Include(p => p.FkPackageEvents)
                .Include(p => p.FkTrackPackages)
                .Include(p => p.FkLatestTrackPackageEvent)
                .Include(p => p.FkBin)
                .Include(p => p.FkOrderShipment)
                .Include(p => p.FkSubClient)
                .Where(p => (sites == null || sites.Contains(p.SiteName))
                    && (subClients == null || subClients.Contains(p.SubClientName))
                    && (trackingNumbers == null || trackingNumbers.Contains(p.TrackingNumber))
                    && (packageIds == null || packageIds.Contains(p.PackageIdCosmos)))
                .OrderByDescending(p => p.Id)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Uses the same Search query as the count below, so the two agree on which packages
        /// qualify. With take 20 and 57 matches, for example, the count gives 57 while only the 20
        /// highest Ids come back.
        /// </summary>
        public async Task<List<Package>> GetPackageSearchResults(string siteName, string subClientName, string searchString, int take)
        {
            using var context = factory.CreateDbContext();
            return await Search(context, siteName, subClientName, searchString).OrderByDescending(p => p.Id).Take(take).ToListAsync();
        }

        public async Task<int> GetPackageSearchCount(string siteName, string subClientName, string searchString)
        {
            using var context = factory.CreateDbContext();
            return await Search(context, siteName, subClientName, searchString).CountAsync();
        }

        /// <summary>
        /// Passing ALL for the sub client leaves the site list as the only name filter. The carrier
        /// must equal "USPS" exactly.
        /// </summary>
        public async Task<int> GetPackageCountForEvs(string siteName)
        {
            using var context = factory.CreateDbContext();
            return await Unmanifested(context, siteName, "ALL").CountAsync(p => p.Carrier == "USPS");
        }

        /// <summary>
        /// Any package with a DELETED event is dropped. ThenInclude also loads the carrier event
        /// code of the latest track event.
        /// </summary>
        public async Task<List<Package>> GetPackageChartData(string siteName, string subClientName, DateTime startDate, DateTime endDate)
        {
            using var context = factory.CreateDbContext();
            return await InRange(context, siteName, subClientName, startDate, endDate)
                .Include(p => p.FkPackageEvents)
                .Include(p => p.FkTrackPackages)
                .Include(p => p.FkLatestTrackPackageEvent).ThenInclude(e => e.FkCarrierEventCode)
                .Where(p => !p.FkPackageEvents.Any(e => e.Status == "DELETED"))
                .ToListAsync();
        }

        /// <summary>
        /// Runs the shared query inside this method's own context and adds the import package
        /// group, so the whole list is loaded before that context is disposed.
        /// </summary>
        public async Task<List<Package>> GetUnmanifestedPackagesAsync(string siteName, string subClientName)
        {
            using var context = factory.CreateDbContext();
            return await GetUnmanifestedPackages(context, siteName, subClientName).Include(p => p.FkImportPackageGroup).ToListAsync();
        }

        /// <summary>
        /// Returns the query without running it, bound to the caller's context. The caller owns
        /// that context and has to enumerate the query before disposing it. AsNoTracking from
        /// ForNames carries through.
        /// </summary>
        public IQueryable<Package> GetUnmanifestedPackages(ReportsDbContext context, string siteName, string subClientName)
        {
            return Unmanifested(context, siteName, subClientName);
        }

        /// <summary>
        /// Unlike Unmanifested, this requires no PROCESSED event. A USPS package with a tracking
        /// number qualifies unless it has a MANIFESTED or DELETED event, or a track package whose
        /// event code is "UA".
        /// </summary>
        public async Task<List<Package>> GetUspsUnusedLabels(string siteNames, string subClientNames, DateTime startDate, DateTime endDate)
        {
            using var context = factory.CreateDbContext();
            return await InRange(context, siteNames, subClientNames, startDate, endDate)
                .Where(p => p.Carrier == "USPS" && p.TrackingNumber != null
                    && !p.FkPackageEvents.Any(e => e.Status == "MANIFESTED" || e.Status == "DELETED")
                    && !p.FkTrackPackages.Any(t => t.EventCode == "UA"))
                .ToListAsync();
        }

        /// <summary>
        /// A FIRST_CLASS package qualifies even with a null tracking number, while every other
        /// package needs one. All of them need a PROCESSED event and no DELETED event.
        /// </summary>
        public async Task<List<Package>> GetPackageInvoiceExpenseSummary(string siteNames, string subClientNames, DateTime startDate, DateTime endDate)
        {
            using var context = factory.CreateDbContext();
            return await InRange(context, siteNames, subClientNames, startDate, endDate)
                .Include(p => p.FkExtraServiceCodes)
                .Where(p => (p.TrackingNumber != null || p.ServiceType == "FIRST_CLASS")
                    && p.FkPackageEvents.Any(e => e.Status == "PROCESSED")
                    && !p.FkPackageEvents.Any(e => e.Status == "DELETED"))
                .ToListAsync();
        }

        public async Task<List<Package>> GetAllLatestDetailForPackages(string siteNames, string subClientNames, DateTime startDate, DateTime endDate, string trackingNumbers, int displayType)
        {
            using var context = factory.CreateDbContext();
            // Splits on comma, carriage return, line feed and space, dropping empty entries, so
            // "A1, A2\r\nA3" gives A1, A2 and A3. A string made only of separators gives an empty
            // list.
            var trackingNumberList = trackingNumbers?.Split(new[] { ',', '\r', '\n', ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            return await InRange(context, siteNames, subClientNames, startDate, endDate)
                .Include(p => p.FkLatestTrackPackageEvent)
                .Include(p => p.FkOrderShipment).ThenInclude(s => s.FkOrder)
                .Where(p => (trackingNumberList == null || trackingNumberList.Count == 0 || trackingNumberList.Contains(p.TrackingNumber))
                    && !p.FkPackageEvents.Any(e => e.Status == "DELETED"))
                .ToListAsync();
        }

        public async Task<List<Package>> GetPackageDeliverySummary(string siteNames, string subClientNames, DateTime startDate, DateTime endDate)
        {
            using var context = factory.CreateDbContext();
            // The tracking number must be non-null and non-empty. An EXTERNAL package then
            // qualifies with no event check at all, so it is kept even if it has a DELETED event.
            // Any other package needs a PROCESSED or IMPORTED event and no DELETED event.
            return await InRange(context, siteNames, subClientNames, startDate, endDate)
                .Include(p => p.FkSubClient)
                .Include(p => p.FkLatestTrackPackageEvent).ThenInclude(e => e.FkCarrierEventCode)
                .Where(p => p.TrackingNumber != null && p.TrackingNumber != ""
                    && (p.PackageSource == "EXTERNAL" || (p.FkPackageEvents.Any(e => e.Status == "PROCESSED" || e.Status == "IMPORTED")
                        && !p.FkPackageEvents.Any(e => e.Status == "DELETED"))))
                .ToListAsync();
        }

        /// <summary>
        /// Unlike the report queries, this one filters by sub client id rather than by names, and
        /// on CreateDateUtc rather than LocalCreateDateCosmos. A package created exactly at
        /// lookbackDateUtc is excluded. Only processed, undeleted packages add their SystemCharge.
        /// </summary>
        public async Task<decimal> GetPackageProcessedSystemChargeSum(int subClientId, string carrier, DateTime lookbackDateUtc)
        {
            using var context = factory.CreateDbContext();
            return await context.Packages
                .Where(p => p.FkSubClientId == subClientId && p.Carrier == carrier && p.CreateDateUtc > lookbackDateUtc
                    && p.FkPackageEvents.Any(e => e.Status == "PROCESSED")
                    && !p.FkPackageEvents.Any(e => e.Status == "DELETED"))
                .SumAsync(p => p.SystemCharge);
        }

        public async Task<int> GetNumberOfFailedPackagesForGroupAsync(int importPackageGroupId)
        {
            using var context = factory.CreateDbContext();
            // A null or empty message does not count, but a message of only spaces does, because
            // only those two values are excluded.
            return await context.Packages.CountAsync(p => p.FkImportPackageGroupId == importPackageGroupId && p.ErrorLabelMessage != null && p.ErrorLabelMessage != "");
        }

        public async Task InsertPackagesAsync(List<Package> packages)
        {
            using var context = factory.CreateDbContext();
            // AddRange puts each package, and every untracked entity reachable from it, into the
            // Added state. The single SaveChangesAsync then writes them all in one transaction, so
            // a failing row leaves none of the batch saved.
            context.Packages.AddRange(packages);
            await context.SaveChangesAsync();
        }

        /// <summary>
        /// Null, standing for no filter, when the names are empty or "ALL".
        /// </summary>
        private static List<string> Names(string names)
        {
            // "ALL" is matched after trimming and ignoring case, so " all " gives null. "Site A,
            // ,Site B" gives Site A and Site B. "ALL" inside a longer list such as "ALL,Site A"
            // stays a literal name. A string of only commas gives an empty list, which matches no
            // package.
            return string.IsNullOrWhiteSpace(names) || names.Trim().Equals("ALL", StringComparison.OrdinalIgnoreCase)
                ? null
                : names.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();
        }

        /// <summary>
        /// Every helper query starts here. A null list makes its condition true and so drops that
        /// filter, while a list becomes a membership test on the column.
        /// </summary>
        private static IQueryable<Package> ForNames(ReportsDbContext context, string siteNames, string subClientNames)
        {
            var sites = Names(siteNames);
            var subClients = Names(subClientNames);
            return context.Packages.AsNoTracking()
                .Where(p => (sites == null || sites.Contains(p.SiteName)) && (subClients == null || subClients.Contains(p.SubClientName)));
        }

        private static IQueryable<Package> InRange(ReportsDbContext context, string siteNames, string subClientNames, DateTime startDate, DateTime endDate)
        {
            // Comparisons include the time of day. For example, an endDate at midnight keeps only
            // packages stamped exactly at that instant on its day, so covering the whole day needs
            // the day's last moment as endDate.
            return ForNames(context, siteNames, subClientNames).Where(p => p.LocalCreateDateCosmos >= startDate && p.LocalCreateDateCosmos <= endDate);
        }

        /// <summary>
        /// A package counts as unmanifested once it has a PROCESSED event and only while it has
        /// neither a MANIFESTED nor a DELETED event.
        /// </summary>
        private static IQueryable<Package> Unmanifested(ReportsDbContext context, string siteName, string subClientName)
        {
            return ForNames(context, siteName, subClientName)
                .Where(p => p.FkPackageEvents.Any(e => e.Status == "PROCESSED")
                    && !p.FkPackageEvents.Any(e => e.Status == "MANIFESTED" || e.Status == "DELETED"));
        }

        private static IQueryable<Package> Search(ReportsDbContext context, string siteName, string subClientName, string searchString)
        {
            // Trimming keeps surrounding spaces out of the match, and a null search string becomes
            // empty text instead of a null argument to Contains.
            var text = searchString?.Trim() ?? string.Empty;
            return ForNames(context, siteName, subClientName)
                .Where(p => p.TrackingNumber.Contains(text) || p.PackageIdCosmos.Contains(text) || p.ToName.Contains(text)
                    || p.ToFirm.Contains(text) || p.ToAddressLine1.Contains(text) || p.CustomerReferenceNumber.Contains(text));
        }
    }
}

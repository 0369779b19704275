/*
 * Builds a deferred query of USPS packages for the listed sites and sub-clients whose local create
 * date falls in the inclusive range, that have a tracking number, and that have neither a
 * "MANIFESTED" package event nor a "UA" tracking event. Each match becomes a PackageDetailVM with
 * a display service type and its package events. The service-type lookup is awaited first so the
 * projection can use it.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared.Models;
using System.Linq.Expressions;
using DaldeZoCore.Common.Models;
using static Microsoft.EntityFrameworkCore.EntityFrameworkQueryableExtensions;

namespace ParcelPrep.Web.Domain.Processor;

public partial class PackageProcessor : IPackageProcessor
{
    /// <param name="startDate">timeframe start date, in reporting time zone that the entries from #p.LocalCreateDateCosmos</param>
    /// <param name="endDate">timeframe end date, in reporting time zone that the entries from #p.LocalCreateDateCosmos</param>
    public async Task<IQueryable<PackageDetailVM>> GetUspsUnusedLabels(DateTime startDate, DateTime endDate, string siteNames, string subClientNames)
    {
        // Stays null if anything before the query is built throws, because the catch only logs.
        var results = default(IQueryable<PackageDetailVM>);

        try
        {
            // Splits on commas with no trimming, so "A, B" yields "A" and " B". An empty string
            // yields one empty name, and a null argument throws into the catch.
            var siteNameList = siteNames.Split(',');
            var subClientNameList = subClientNames.Split(',');

            // Fetched once here so the projection reuses the same USPS map for every row.
            var serviceTypeMap = (await this.serviceTypeProcessor.GetServiceTypeLookup(false, "USPS")).Data;

            results = context.Packages
                .AsNoTracking()
                .Include(p => p.FkTrackPackages)
                .Include(p => p.FkPackageEvents)
                .Where(
                    p => siteNameList.Contains(p.SiteName) &&
                        subClientNameList.Contains(p.SubClientName) &&
                        p.TrackingNumber != null &&
                        p.LocalCreateDateCosmos >= startDate &&
                        p.LocalCreateDateCosmos <= endDate &&
                        p.Carrier == "USPS" &&
                        !p.FkPackageEvents.Any(pe => pe.Status == "MANIFESTED") &&
                        !p.FkTrackPackages.Any(x => x.EventCode == "UA"))
                .Select(p => new PackageDetailVM
                {
                    Id = p.Id,
                    SubClientName = p.FkSubClient.Description,
                    Carrier = p.Carrier,
                    ServiceType = p.ServiceType,
                    ServiceTypeDisplay = MapTypeToDisplayType(serviceTypeMap, p.ServiceType),
                    TrackingNumber = p.TrackingNumber,
                    LocalCreateDateCosmos = p.LocalCreateDateCosmos,
                    PackageDetailEventsVM = GetPackageDetailEventsForUspsNoScanEvent(p.FkPackageEvents).ToList()
                });
        }
        catch (Exception ex)
        {
            this.logger.LogError(ex, $"GetUspsUnusedLabels failed: {ex.Message}.");
        }

        // The query is not run here; it runs only when the caller enumerates it.
        return results;
    }
}

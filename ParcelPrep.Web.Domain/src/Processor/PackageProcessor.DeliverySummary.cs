/*
 * Builds a per-site, per-subclient delivery summary from the reports database. Packages are
 * filtered and projected to detail rows in one database query, then grouped in memory, and each
 * group is handed to a PackageDeliverySummaryVM constructor. Errors are logged and answered with
 * an empty successful result.
 */
using AutoMapper;
using ParcelPrep.Reports.Data.Models;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using ParcelPrep.Reports.Data;
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.Account;
using DaldeZoCore.Common.Enums;
using DaldeZoCore.Common.Models;
using static DaldeZoCore.ParcelPrepExtensions.Constants;
using DaldeZoCore.ParcelPrepExtensions.Models;
using Recurly;
using ParcelPrep.Web.Domain.Models.Package;

namespace ParcelPrep.Web.Domain.Processor;

public partial class PackageProcessor : IPackageProcessor
{
    public async Task<IResult<List<PackageDeliverySummaryVM>>> GetPackageDeliverySummary(DateTime startDate, DateTime endDate, bool useAcceptanceScan, string siteNames, string subClientNames, ReportsDbContext context)
    {
        // Both lists come from a plain comma split with no trimming, so "A, B" yields " B", which
        // will not match a stored name; an empty string yields one empty entry.
        var siteNameList = siteNames.Split(',');
        var subClientNameList = subClientNames.Split(',');
        try
        {
                // A package counts only if it has a non-empty tracking number and was created
                // within the range. It must also be external, or have a PROCESSED or IMPORTED
                // event and no DELETED event.
                var query = context.Packages
                    .Where(p => 
                        siteNameList.Contains(p.SiteName) && 
                        subClientNameList.Contains(p.SubClientName) && 
                        p.TrackingNumber != null &&
                        p.TrackingNumber != "" &&
                        p.LocalCreateDateCosmos >= startDate && 
                        p.LocalCreateDateCosmos < endDate.AddDays(1) && 
                        (
                            p.PackageSource == "EXTERNAL" ||
                            (   
                                (p.FkPackageEvents.Any(pe => pe.Status == "PROCESSED") || p.FkPackageEvents.Any(pe => pe.Status == "IMPORTED")) &&
                                !(p.FkPackageEvents.Any(pe => pe.Status == "DELETED"))
                            )
                        )
                    )
                    .Include(p => p.FkSubClient)
                    .Include(p => p.FkLatestTrackPackageEvent)
                    .ThenInclude(e => e.FkCarrierEventCode)
                    .Select(p => new PackageDeliverySummaryDetailsVM
                    {
                        SiteName = p.SiteName,
                        SubClientName = p.SubClientName,
                        SubClientDescription = p.FkSubClient.Description,
                        ProcessedDate = useAcceptanceScan ? p.LocalAcceptanceScan : p.LocalCreateDateCosmos,
                        DeliveryDate = 
                            p.FkLatestTrackPackageEvent != null &&
                            p.FkLatestTrackPackageEvent.FkCarrierEventCode != null &&
                            p.FkLatestTrackPackageEvent.FkCarrierEventCode.IsStopTheClock == true
                                ? p.FkLatestTrackPackageEvent.EventDate
                                : null
                    });
                var queryString = query.ToQueryString();

                // The query runs here, and grouping below happens in memory on the loaded rows.
                var packageDeliveryDetails = await query.ToListAsync();
            

            // Each distinct site and subclient pair becomes one summary row, built from that
            // pair's detail rows.
            var packageDeliverySummary = packageDeliveryDetails.GroupBy(p =>
                new 
                { 
                    SiteName = p.SiteName,
                    SubClientName = p.SubClientName
                }).Select(g => new PackageDeliverySummaryVM(g)).ToList();

            return Result<List<PackageDeliverySummaryVM>>.Success(packageDeliverySummary ?? new List<PackageDeliverySummaryVM>());
        }
        catch (Exception ex)
        {
            logger.LogError(ex, $"GetPackageDeliverySummary failed: {ex.Message}.");

            // A failure also returns Success with an empty list, so callers see the same result as
            // for no matching packages.
            return Result<List<PackageDeliverySummaryVM>>.Success(new List<PackageDeliverySummaryVM>());
        }
    }
}

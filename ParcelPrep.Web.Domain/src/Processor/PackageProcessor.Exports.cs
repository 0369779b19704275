using AutoMapper;
using ClosedXML.Excel;
using Microsoft.AspNetCore.Http;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Neodynamic.SDK.ZPLPrinter;
using ParcelPrep.Reports.Data;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Linq.Expressions;
using System.IO;
using DaldeZoCore.AzureExtensions.Interfaces;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Common.Utilities;
using DaldeZoCore.LabelExtensions.Interfaces;
using Microsoft.EntityFrameworkCore.Internal; 
using ParcelPrep.Web.Domain.Models.Package;

namespace ParcelPrep.Web.Domain.Processor
{
  public partial class PackageProcessor : IPackageProcessor
  {
    public async Task<IResult<PackageLatestDetailForPackagesExport>> ExportLatestDetailForPackages(
        string siteNames, string subClientNames, DateTime startDate, DateTime endDate, string trackingNumbers,
        DisplayType displayType, bool includeManageOrderFields)
    {
      try
      {
        var result = new PackageLatestDetailForPackagesExport();

        // Moves the end date to the last tick of that day, so the whole end day is included. For
        // example, 2024-03-05 00:00 becomes 2024-03-05 23:59:59.9999999.
        endDate = endDate.AddDays(1).AddTicks(-1);

        var totalTimeStopWatch = Stopwatch.StartNew();
        var stopwatch = Stopwatch.StartNew();
        var packages = await this.packageRepository.GetAllLatestDetailForPackages(siteNames, subClientNames, startDate, endDate, trackingNumbers, (int)displayType);

        var elapsedTime = stopwatch.Elapsed;

        this.logger.LogInformation($"Total Time for GetAllLatestDetailForPackages: {elapsedTime}");

        stopwatch = Stopwatch.StartNew();
        // Service types are updated before mapping, so the export shows the updated values.
        await this.serviceTypeProcessor.UpdateServiceType(packages);

        elapsedTime = stopwatch.Elapsed;
        this.logger.LogInformation($"Total Time for UpdateServiceType: {elapsedTime}");

        var packageDetailsForExport = new List<PackageLatestDetailForPackagesExportVM>();
        var packageDetailsWithOrderInformationForExport = new List<LatestPackageDetailWithOrderInformationExportVM>();
        
        stopwatch = Stopwatch.StartNew();
        // Only one of the two lists is filled; the other stays empty and the export below picks
        // the matching one.
        if (includeManageOrderFields)
        {
          packageDetailsWithOrderInformationForExport = packages
              .Select(package => this.mapper.Map<LatestPackageDetailWithOrderInformationExportVM>(package))
              .OrderByDescending(x => x.ProcessedDate)
              .ToList();
        }
        else
        {
          packageDetailsForExport = packages
              .Select(package => this.mapper.Map<PackageLatestDetailForPackagesExportVM>(package))
              .OrderByDescending(x => x.ProcessedDate)
              .ToList();
        }

        elapsedTime = stopwatch.Elapsed;

        this.logger.LogInformation($"Total Time for mapper.Map<{(includeManageOrderFields ? "LatestPackageDetailWithOrderInformationExportVM" : "PackageLatestDetailForPackagesExportVM")}>: {elapsedTime}");

        stopwatch = Stopwatch.StartNew();
        result.FileContents =
            includeManageOrderFields
            ? await this.excelProcessor.Export(packageDetailsWithOrderInformationForExport)
            : await this.excelProcessor.Export(packageDetailsForExport);

        // The file name uses only the start date, so exports with different end dates but the same
        // start date get the same name.
        result.FileName = $"Package Detail for {startDate:MMddyyyy}.xlsx";

        elapsedTime = stopwatch.Elapsed;

        this.logger.LogInformation($"Total Time for excelProcessor.Export: {elapsedTime}");

        elapsedTime = totalTimeStopWatch.Elapsed;

        this.logger.LogInformation($"Total Time for ExportLatestDetailForPackages: {elapsedTime}");

        return Result<PackageLatestDetailForPackagesExport>.Success(result);
      }
      catch (Exception ex)
      {
        this.logger.LogError(ex, $"ExportLatestDetailForPackages failed: {ex.Message}.");
        // Callers get a generic message; the real exception goes only to the log.
        return Result<PackageLatestDetailForPackagesExport>.Fail("Could not export package information to excel");
      }
    }

    private static IEnumerable<PackageDetailEventsVM> GetPackageDetailEventsForUspsNoScanEvent(IEnumerable<PackageEvent> packageEvents)
    {
      var events = new List<PackageDetailEventsVM>();
      // CreateDateUtc becomes EventDate as is, so these dates are UTC even if the mapped tracking
      // events use another time basis.
      events.AddRange(packageEvents.Select(pe => new PackageDetailEventsVM()
      {
        EventDate = pe.CreateDateUtc,
        EventDescription = pe.Description,
        Status = pe.Status
      }).ToList());

      return events;
    }

    private static string MapTypeToDisplayType(Dictionary<string, string> serviceTypeMap, string serviceType)
    {
      // A missing key leaves result null, so unknown service types map to null rather than
      // throwing. A null serviceType would throw.
      serviceTypeMap.TryGetValue(serviceType, out var result);
      return result;
    }

    private void MapEventCodesToStatus(List<PackageDetailEventsVM> packageDetailsEvents, IEnumerable<ParcelPrep.Reports.Data.Models.CarrierEventCode> eventCodes)
    {
      // Events with no event code keep whatever Status the mapper gave them.
      foreach (var packageEvent in packageDetailsEvents.Where(pde => pde.EventCode.HasValue()))
      {
        packageEvent.Status = EvsCodeToStatus(packageEvent.EventCode, eventCodes);
      }
    }

    private static string EvsCodeToStatus(string EventCode, IEnumerable<ParcelPrep.Reports.Data.Models.CarrierEventCode> eventCodes)
    {
      // Only the first event code whose Code matches is used. An unknown code maps to (false,
      // false), which gives an empty status.
      var (stopTheClock, undeliverable) = eventCodes
        .Where(evs => evs.Code == EventCode)
        .Select(evs => new Tuple<bool, bool>(evs.IsStopTheClock, evs.IsUndeliverable))
        .FirstOrDefault() ?? new Tuple<bool, bool>(false, false);

      // Both flags set gives "STC-Undeliverable"; only one gives "STC" or "Undeliverable"; neither
      // gives an empty string.
      return stopTheClock && undeliverable ? "STC-Undeliverable" :
                    stopTheClock ? "STC" :
                    undeliverable ? "Undeliverable" :
                    string.Empty;
    }

    // Left out of the build: PackageProcessor.TrackingAndUnmanifested.cs defines the same member over the carrier
    // tracking records of the data layer's model; this one needs Package.IsUsps and repository queries that
    // nothing else uses.
#if OLDER_PACKAGE_DETAIL_EVENTS
    public async Task<IResult<List<PackageDetailEventsVM>>> GetTrackingEventsForPackageDetail(int fkPackageId)
    {
      var events = await this.packageRepository.GetTrackingEventsForPackageDetail(fkPackageId);

      var eventCodes = await this.packageRepository.GetCarrierTrackingEventCodes();

      var mappedPackageDetailEvents = this.mapper.Map<List<PackageDetailEventsVM>>(events);

      MapEventCodesToStatus(mappedPackageDetailEvents, eventCodes);

      var mappedList = mappedPackageDetailEvents.OrderByDescending(x => x.EventDate).ToList();

      // Only events whose package is USPS are considered for the extra no-scan rows.
      var packageEvents = events.Where(e => e.FkPackage.IsUsps());
      // True only when there is both a SCAN status event and a "Shipping Label Created" event
      // among the USPS events. Otherwise the raw USPS events are added to the list.
      var hasScanEventLabelGenerated = packageEvents.Any(pe => pe.Status == "SCAN") && packageEvents.Any(pe => pe.Description == "Shipping Label Created");
      if (!hasScanEventLabelGenerated)
      {
        var packageEventsForUspsNoScan = GetPackageDetailEventsForUspsNoScanEvent(packageEvents);
        // The Union is added after sorting, so these extra rows sit at the end and are not in date
        // order. Union also drops duplicates using PackageDetailEventsVM's equality, which is
        // reference equality unless that type overrides it.
        mappedList = mappedList.Union(packageEventsForUspsNoScan).ToList();
      }

      return Result<List<PackageDetailEventsVM>>.Success(mappedList);
    }
#endif

    // Left out of the build: written against a data model the data layer does not have (PackageGroupingRules,
    // SubClient.IsActive/AccountId, postage statement columns, Database.ExecuteReader).
    // PackageProcessor.Fields.cs answers this member from the import groups (PackageProcessor.ImportPackageGroupData.cs).
#if PACKAGE_GROUPING_RULES
    public async Task<IQueryable<ImportPackageGroupVM>> GetPackageGroups(ReportsDbContext context, string subClientName)
    {
      // Returns null when no sub-client matches the description exactly. Callers must handle null
      // as well as an empty result.
      var subClient = context.SubClients.FirstOrDefault(sc => sc.Description == subClientName);
      if (subClient == null)
        return null;

      var rules = await context.PackageGroupingRules.Where(rule => rule.FkSubClientId == subClient.Id).ToListAsync();

      var result = new List<ImportPackageGroupVM>() { };
      foreach (var r in rules)
      {
        string sql = r.GetWhereClause();

        if (subClient.IsActive) // if the subclient is inactive it causes column ambiguity errors.
        {
          // Active sub-clients drop the "[Id], " fragment from the rule's where clause. Inactive
          // ones keep it, rewritten to the joined sub-client Id, because an unqualified Id is
          // ambiguous once the package and sub-client tables are joined.
          sql = sql.Replace($"[{nameof(subClient.Id)}], ", "");
        }
        else
        {
          sql = sql.Replace($"[{nameof(subClient.Id)}]", "[ReducedSubClient].[Id]");
        }

        // Each rule's where clause is inserted into the SQL as raw text; only the lookback date is
        // passed as a parameter. top(1) with "sum(...) OVER ()" returns one row carrying one
        // package Id plus the postage total across every matching package.
        var query =
            @"
select top(1) [Package].Id as LastPackageId, sum([Package].PostageAmount) OVER () as PostageAmount
from [ReducedPackage] as [Package] with(nolock)
join [ReducedSubClient] on [ReducedSubClient].Id = [Package].FkSubClientId
Where " + sql +
            @"
and [Package].IsPurged = 0
and [ReducedSubClient].IsPostPayCc = 1
and [Package].FkCreditCardId IS NULL
and [Package].IsRated = 1
and [Package].CreateDateUtc >= @LookbackDateUtc
and [Package].FkPackageGroupId IS NULL
and [Package].FkPackagePostageStatementId IS NULL
";
        // The query text uses the placeholder names [ReducedPackage] and [ReducedSubClient]. They
        // are swapped for the context's DbSet property names, so the SQL relies on the table names
        // matching those property names.
        query = query.Replace(@"[ReducedPackage]", $"[{nameof(context.Packages)}]");
        query = query.Replace(@"[ReducedSubClient]", $"[{nameof(context.SubClients)}]");

        // Only packages created in the last two months count toward a group. For example, a run on
        // 15 May includes packages created from 15 March onward.
        var lookbackDateUtc = DateTime.UtcNow.AddMonths(-2);

        var packages = await context.Database
            .ExecuteReader<ImportPackageGroupVM>(query, new SqlParameter("@LookbackDateUtc", lookbackDateUtc));

        var package = packages.FirstOrDefault();
        // If a rule's query returns no row, only that rule is skipped; groups built for other
        // rules are kept.
        if (package == null)
          continue; // no packages for this rule

        // A row with no package Id skips only this rule.
        if (package.LastPackageId == null)
          continue;

        var ruleResult = new ImportPackageGroupVM
        {
          LastPackageId = package.LastPackageId,
          PostageAmount = package.PostageAmount,
          GroupName = r.Name,
          RuleId = r.Id,
          Description = r.Name,
          SubClientName = subClientName,
          AccountId = subClient.AccountId
        };

        result.Add(ruleResult);
      }

      return result.AsQueryable();
    }
#endif

    public async Task<IResult<PackageDeliverySummaryExport>> ExportPackageDeliverySummary(
        string siteNames, string subClientNames, DateTime startDate, DateTime endDate, bool useAcceptanceScan)
    {
      try
      {
        var result = new PackageDeliverySummaryExport();

        // The end date is passed unchanged here, unlike the detail export, which extends it to the
        // end of the day.
        var packages = await this.packageRepository.GetPackageDeliverySummary(siteNames, subClientNames, startDate, endDate);

        await this.serviceTypeProcessor.UpdateServiceType(packages);

        var packageDetailsForExport = packages.Select(package => 
        {
          var model = new PackageDeliverySummaryExportVM()
          {
            SubClientName = package.FkSubClient.Description,
            Carrier = package.Carrier,
            ServiceType = package.ServiceType,
            TrackingNumber = package.TrackingNumber
          };

          // The processed date comes from either the acceptance scan or the creation time,
          // depending on the flag. It may be null when there was no acceptance scan.
          model.ProcessedDate = useAcceptanceScan ? package.LocalAcceptanceScan : package.LocalCreateDateCosmos;
          // A delivery date is set only when the latest tracking event has a stop-the-clock
          // carrier code. Otherwise it stays null, even if there is a latest event.
          model.DeliveryDate = package.FkLatestTrackPackageEvent != null && package.FkLatestTrackPackageEvent.FkCarrierEventCode != null && package.FkLatestTrackPackageEvent.FkCarrierEventCode.IsStopTheClock ? package.FkLatestTrackPackageEvent.EventDate : null;
          model.LastEventDate = package.FkLatestTrackPackageEvent?.EventDate;
          model.LastEventDescription = package.FkLatestTrackPackageEvent?.EventDescription;
          model.LastEventLocation = package.FkLatestTrackPackageEvent?.EventLocation;

          return model;
        })
        .OrderBy(p => p.SubClientName).ThenBy(p => p.ProcessedDate)
        .ToList();

        result.FileContents = await this.excelProcessor.Export(packageDetailsForExport);

        result.FileName = $"Package Delivery Summary for {startDate:MMddyyyy}-{endDate:MMddyyyy}.xlsx";

        return Result<PackageDeliverySummaryExport>.Success(result);
      }
      catch (Exception ex)
      {
        this.logger.LogError(ex, $"ExportPackageDeliverySummary failed: {ex.Message}.");
        return Result<PackageDeliverySummaryExport>.Fail();
      }
    }

    public async Task<IResult<BaseDownloadResponse>> DownloadFirstClassPdf(int sqlId)
    {
      var package = await packageRepository.QueryFirstOrDefaultAsync(x => x.Id == sqlId);

      if (package != null)
      {
        var container = configuration["PackageLabelBlob"];
        // The blob name is the package's Cosmos Id plus its label type in lower case.
        var blobName = $"{package.PackageIdCosmos}.{package.OutputLabelType.ToLower()}";
        var file = await fileHelper.DownloadBlobAsByteArrayAsync(container, blobName);

        // ZPL labels are rendered to PDF. Any other label type is returned as downloaded, but the
        // file is still named .pdf.
        if(package.OutputLabelType == "ZPL")
        {
            var labelString = Encoding.UTF8.GetString(file);
            var pdfLabelStream = await labelGeneratorService.GenerateLabelAsync(labelString, RenderOutputFormat.PDF);

            using (MemoryStream ms = new MemoryStream())
            {
                // The rendered stream is copied from its current position. pdfLabelStream is never
                // disposed here.
                pdfLabelStream.CopyTo(ms);
                file = ms.ToArray();
            }
        }

        return Result<BaseDownloadResponse>.Success(new BaseDownloadResponse()
        {
          FileContents = file,
          FileName = $"{package.PackageIdCosmos}.pdf"
        });
      }

      // An unknown package Id gives a failed result with no message.
      return Result<BaseDownloadResponse>.Fail();
    }

    // Left out of the build: written against a data model the data layer does not have (CarrierServiceTypes,
    // Package.FkLatestPackageEvent) and summary members PackageDeliverySummaryVM no longer has.
    // PackageProcessor.Fields.cs forwards these members to PackageProcessor.DeliverySummary.cs,
    // .DeliverySummaryByCarrier.cs and .DeliverySummaryDetailsByServiceType.cs.
#if CARRIER_SERVICE_TYPES
    public async Task<IResult<List<PackageDeliverySummaryVM>>> GetPackageDeliverySummary(ReportsDbContext context,
        string siteNames, string subClientNames, DateTime startDate, DateTime endDate, bool useAcceptanceScan)
    {
      try
      {

        // This is an inner join on carrier plus service code, so packages with no matching
        // CarrierServiceTypes row are left out of every count.
        var query = context.Packages
        .Join(context.CarrierServiceTypes,
            pkg => new { Carrier = pkg.Carrier, ServiceCode = pkg.ServiceType },
            cst => new { Carrier = cst.Carrier, ServiceCode = cst.ServiceCode },
            (pkg, cst) => new { pkg, cst })
        .Where(x =>
                x.pkg.FkSubClient.FkSite.SiteName.Contains(siteNames) &&
                x.pkg.FkSubClient.Description.Contains(subClientNames) &&
                x.pkg.CreateDateCosmos >= startDate && x.pkg.CreateDateCosmos <= endDate)
        .GroupBy(x => new {
          x.pkg.Carrier,
          x.cst.ServiceType
        })
        .Select(x => new PackageDeliverySummaryVM()
        {
          Carrier = x.Key.Carrier,
          DisplayType = x.Key.ServiceType,
          TotalProcessed = x.Count(),
          TotalShippedRideAlong = x.Count(p => p.pkg.LocalAcceptanceScan >= startDate && p.pkg.LocalAcceptanceScan <= endDate),
          TotalDelivered = x.Count(p => p.pkg.FkLatestTrackPackageEvent.FkCarrierEventCode.IsStopTheClock
                                  && (useAcceptanceScan ? (p.pkg.LocalAcceptanceScan >= startDate && p.pkg.LocalAcceptanceScan <= endDate)
                                                        : (p.pkg.LocalCreateDateCosmos >= startDate && p.pkg.LocalCreateDateCosmos <= endDate))),
          TotalInTransit = x.Count(p => !p.pkg.FkLatestTrackPackageEvent.FkCarrierEventCode.IsStopTheClock
                                  && (useAcceptanceScan ? (p.pkg.LocalAcceptanceScan >= startDate && p.pkg.LocalAcceptanceScan <= endDate)
                                                        : (p.pkg.LocalCreateDateCosmos >= startDate && p.pkg.LocalCreateDateCosmos <= endDate))),
        });

        var result = await query.OrderBy(x => x.Carrier).ThenBy(x => x.DisplayType)
                          .ToListAsync();

        return Result<List<PackageDeliverySummaryVM>>.Success(result);

      }
      catch (Exception ex)
      {
        // Errors come back as a failed result carrying the exception message and are not logged.
        return Result<List<PackageDeliverySummaryVM>>.Fail(ex.Message);
      }

    }

    public async Task<IResult<List<PackageDeliverySummaryVM>>> GetPackageDeliverySummaryByCarrier(ReportsDbContext context,
        string siteName, string subClientName, DateTime startDate, DateTime endDate, bool useAcceptanceScan)
    {
      try
      {
        var query = context.Packages
        .Join(context.CarrierServiceTypes,
            pkg => new { Carrier = pkg.Carrier, ServiceCode = pkg.ServiceType },
            cst => new { Carrier = cst.Carrier, ServiceCode = cst.ServiceCode },
            (pkg, cst) => new { pkg, cst })
        .Where(x =>
                x.pkg.FkSubClient.FkSite.SiteName.Contains(siteName) &&
                x.pkg.FkSubClient.Description.Contains(subClientName) &&
                x.pkg.CreateDateCosmos >= startDate && x.pkg.CreateDateCosmos <= endDate)
        .GroupBy(x => x.pkg.Carrier)
        .Select(x => new PackageDeliverySummaryVM()
        {
          Carrier = x.Key,
          TotalProcessed = x.Count(),
          TotalShippedRideAlong = x.Count(p => p.pkg.LocalAcceptanceScan >= startDate && p.pkg.LocalAcceptanceScan <= endDate),
          TotalDelivered = x.Count(p => p.pkg.FkLatestTrackPackageEvent.FkCarrierEventCode.IsStopTheClock
                                  && (useAcceptanceScan ? (p.pkg.LocalAcceptanceScan >= startDate && p.pkg.LocalAcceptanceScan <= endDate)
                                                        : (p.pkg.LocalCreateDateCosmos >= startDate && p.pkg.LocalCreateDateCosmos <= endDate))),
          TotalInTransit = x.Count(p => !p.pkg.FkLatestTrackPackageEvent.FkCarrierEventCode.IsStopTheClock
                                  && (useAcceptanceScan ? (p.pkg.LocalAcceptanceScan >= startDate && p.pkg.LocalAcceptanceScan <= endDate)
                                                        : (p.pkg.LocalCreateDateCosmos >= startDate && p.pkg.LocalCreateDateCosmos <= endDate))),
        });

        var result = await query.OrderBy(x => x.Carrier)
                          .ToListAsync();

        return Result<List<PackageDeliverySummaryVM>>.Success(result);

      }
      catch (Exception ex)
      {
        return Result<List<PackageDeliverySummaryVM>>.Fail(ex.Message);
      }

    }

    public async Task<IResult<List<PackageDeliverySummaryVM>>> GetPackageDeliverySummaryByServiceType(ReportsDbContext context,
        string siteName, string subClientName, string carrier, DateTime startDate, DateTime endDate, bool useAcceptanceScan)
    {
      try
      {
        var query = context.Packages
        .Join(context.CarrierServiceTypes,
            pkg => new { Carrier = pkg.Carrier, ServiceCode = pkg.ServiceType },
            cst => new { Carrier = cst.Carrier, ServiceCode = cst.ServiceCode },
            (pkg, cst) => new { pkg, cst })
        .Where(x =>
                x.pkg.FkSubClient.FkSite.SiteName.Contains(siteName) &&
                x.pkg.FkSubClient.Description.Contains(subClientName) &&
                x.pkg.Carrier == carrier &&
                x.pkg.CreateDateCosmos >= startDate && x.pkg.CreateDateCosmos <= endDate)
        .GroupBy(x => x.cst.ServiceType)
        .Select(x => new PackageDeliverySummaryVM()
        {
          Carrier = carrier,
          DisplayType = x.Key,
          TotalProcessed = x.Count(),
          TotalShippedRideAlong = x.Count(p => p.pkg.LocalAcceptanceScan >= startDate && p.pkg.LocalAcceptanceScan <= endDate),
          TotalDelivered = x.Count(p => p.pkg.FkLatestTrackPackageEvent.FkCarrierEventCode.IsStopTheClock
                                  && (useAcceptanceScan ? (p.pkg.LocalAcceptanceScan >= startDate && p.pkg.LocalAcceptanceScan <= endDate)
                                                        : (p.pkg.LocalCreateDateCosmos >= startDate && p.pkg.LocalCreateDateCosmos <= endDate))),
          TotalInTransit = x.Count(p => !p.pkg.FkLatestTrackPackageEvent.FkCarrierEventCode.IsStopTheClock
                                  && (useAcceptanceScan ? (p.pkg.LocalAcceptanceScan >= startDate && p.pkg.LocalAcceptanceScan <= endDate)
                                                        : (p.pkg.LocalCreateDateCosmos >= startDate && p.pkg.LocalCreateDateCosmos <= endDate))),
        });

        var result = await query.OrderBy(x => x.DisplayType)
                          .ToListAsync();

        return Result<List<PackageDeliverySummaryVM>>.Success(result);

      }
      catch (Exception ex)
      {
        return Result<List<PackageDeliverySummaryVM>>.Fail(ex.Message);
      }

    }

    public async Task<IQueryable<PackageDeliverySummaryDetailsVM>> GetPackageDeliverySummaryDetailsByServiceType(ReportsDbContext context,
    string siteName, string subClientName, string carrier, string serviceType, DateTime startDate, DateTime endDate, bool useAcceptanceScan)
    {
      try
      {

        var query = context.Packages
        .Join(context.CarrierServiceTypes,
            pkg => new { Carrier = pkg.Carrier, ServiceCode = pkg.ServiceType },
            cst => new { Carrier = cst.Carrier, ServiceCode = cst.ServiceCode },
            (pkg, cst) => new { pkg, cst })
        .Where(x =>
                x.pkg.FkSubClient.FkSite.SiteName.Contains(siteName) &&
                x.pkg.FkSubClient.Description.Contains(subClientName) &&
                x.pkg.Carrier == carrier &&
                x.cst.ServiceType == serviceType &&
                x.pkg.CreateDateCosmos >= startDate && x.pkg.CreateDateCosmos <= endDate)
        .Select(x => new PackageDeliverySummaryDetailsVM
        {
          CreateDateCosmos = x.pkg.CreateDateCosmos,
          SubClientName = x.pkg.FkSubClient.Description,
          SiteName = x.pkg.FkSubClient.FkSite.SiteName,
          Carrier = x.pkg.Carrier,
          ServiceType = x.pkg.ServiceType,
          Status = x.pkg.FkLatestPackageEvent.Status,
          Description = x.pkg.FkLatestPackageEvent.Description,
          EventDate = x.pkg.FkLatestPackageEvent.CreateDateUtc,
          TrackingNumber = x.pkg.TrackingNumber,
          StopTheClock = x.pkg.FkLatestTrackPackageEvent.FkCarrierEventCode.IsStopTheClock,
          AcceptanceScan = x.pkg.LocalAcceptanceScan.Value,
          DeliveryDate = x.pkg.FkLatestTrackPackageEvent.EventDate
        });

        // The query runs to completion here, so the IQueryable returned only wraps an in-memory
        // list and further filters do not reach the database.
        var result = await query.OrderByDescending(x => x.EventDate)
                            .ToListAsync();
        return result.AsQueryable();

      }
      catch (Exception ex)
      {
        // Any failure returns null without being logged, so callers must check for null.
        return null;
      }

    }
#endif

    public async Task<decimal> GetPackageProcessedSystemChargeSum(int subClientId, string carrier, DateTime lookbackDateUtc)
    {
      return await this.packageRepository.GetPackageProcessedSystemChargeSum(subClientId, carrier, lookbackDateUtc);
    }
  }
}

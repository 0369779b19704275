/*
 * Reads package data for search, dashboard and report screens, and asks an outside package API to
 * delete USPS labels. Every method except GetPackageDetailReport awaits its work inside a try
 * block, logs any exception and returns a fallback: 0, an empty list, false or a failed Result.
 * Rows come from the package repository or a ReportsDbContext, are mapped to view models with the
 * mapper, and are then handed to the service type or container type processors to fill in display
 * names. The DELETED events written by ProcessUspsRestfulDelete are what the search, chart and
 * report queries use to leave packages out.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Enums.Package;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.Package;
using ParcelPrep.Web.Shared.Models;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Common.Utilities;
using System.Net.Http.Json;

namespace ParcelPrep.Web.Domain.Processor
{
    public partial class PackageProcessor : IPackageProcessor
    {
        /// <summary>
        /// The typeahead shows at most this many suggestions.
        /// </summary>
        private const int PackageSearchResultCount = 5;

        /// <summary>
        /// USPS packages of the site waiting for the next EVS manifest: processed, and neither
        /// manifested nor deleted. Failures count as 0.
        /// </summary>
        public async Task<int> GetPackageCountForEvs(string siteName)
        {
            try
            {
                return await packageRepository.GetPackageCountForEvs(siteName);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"GetPackageCountForEvs failed: {ex.Message}.");
                return 0;
            }
        }

        /// <summary>
        /// Finds one package of the request's site and sub client by package id or, failing that,
        /// by tracking number, with its carrier tracking and internal events newest first. Status
        /// is the newest internal event's, ProcessedDate the UTC time of the first PROCESSED event.
        /// </summary>
        public async Task<Result<PackageSearchResultVM>> GetPackageSearch(PackageSearchRequestVM request)
        {
            try
            {
                var searchString = request.SearchString?.Trim();
                // Trim runs before this check, so a search string made only of spaces is rejected
                // like an empty one.
                if (searchString.HasNoValue())
                {
                    return Result<PackageSearchResultVM>.Fail("Please enter a tracking number or package id");
                }

                // The second lookup swaps which argument gets the search string and runs only when
                // the first returns null, so a match from the first lookup wins even if the second
                // would also match.
                var package = await packageRepository.GetPackageSearch(request.SiteName, request.SubClientName, "ALL", searchString)
                    ?? await packageRepository.GetPackageSearch(request.SiteName, request.SubClientName, searchString, "ALL");

                if (package == null)
                {
                    return Result<PackageSearchResultVM>.Fail("No package found");
                }

                var result = mapper.Map<PackageSearchResultVM>(package);
                var packageEvents = package.FkPackageEvents.OrderByDescending(e => e.CreateDateUtc).ToList();
                // The mapped carrier events and the internal package events are merged into one
                // list and sorted again by date, so both kinds interleave newest first.
                result.Events = result.Events.Concat(packageEvents.Select(e => new PackageSearchEventsVM
                {
                    EventDescription = e.Description,
                    EventStatus = e.Status,
                    EventDate = e.CreateDateUtc
                })).OrderByDescending(e => e.EventDate).ToList();
                // packageEvents is sorted newest first, so this is the latest internal status, or
                // null when the package has no internal events.
                result.Status = packageEvents.FirstOrDefault()?.Status;
                // Because packageEvents is newest first, LastOrDefault picks the oldest PROCESSED
                // event; with no PROCESSED event the result is null.
                result.ProcessedDate = packageEvents.Where(e => e.Status == PackageStatus.PROCESSED.ToString()).Select(e => (DateTime?)e.CreateDateUtc).LastOrDefault();

                // Display names are filled in only after mapping and event merging, because the
                // lookup works on the finished result.
                await serviceTypeProcessor.UpdateServiceTypeDisplay(result);

                return Result<PackageSearchResultVM>.Success(result);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"GetPackageSearch failed: {ex.Message}.");
                return Result<PackageSearchResultVM>.Fail("Could not search for the package at this time");
            }
        }

        /// <summary>
        /// Typeahead suggestions, newest first. Every row carries the number of all matches and the
        /// Id of the last suggestion, under which the client shows that number.
        /// </summary>
        public async Task<Result<List<PackageSearchSimpleResultVM>>> GetPackageSearchResults(PackageSearchRequestVM request)
        {
            try
            {
                var searchString = request.SearchString?.Trim();
                if (searchString.HasNoValue())
                {
                    // Empty input gives a successful empty list rather than a failure, so the
                    // typeahead clears instead of showing an error.
                    return Result<List<PackageSearchSimpleResultVM>>.Success(new List<PackageSearchSimpleResultVM>());
                }

                // The count covers every match, while the next call returns at most
                // PackageSearchResultCount rows, so the two can differ.
                var count = await packageRepository.GetPackageSearchCount(request.SiteName, request.SubClientName, searchString);
                var packages = await packageRepository.GetPackageSearchResults(request.SiteName, request.SubClientName, searchString, PackageSearchResultCount);
                var results = packages.Select(p => mapper.Map<PackageSearchSimpleResultVM>(p)).ToList();
                // Example: 12 matches give 5 rows, each with SearchCount 12 and LastId equal to
                // the fifth row's Id; with no rows lastId is 0 and nothing is updated.
                var lastId = results.LastOrDefault()?.Id ?? 0;
                results.ForEach(r => { r.LastId = lastId; r.SearchCount = count; });

                return Result<List<PackageSearchSimpleResultVM>>.Success(results);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"GetPackageSearchResults failed: {ex.Message}.");
                return Result<List<PackageSearchSimpleResultVM>>.Fail("Could not search for packages at this time");
            }
        }

        /// <summary>
        /// The sub client's packages created in the range, deleted ones left out, one row each for
        /// the dashboard. Failures give an empty list.
        /// </summary>
        public async Task<List<PackageChartDataVM>> GetPackageChartData(string siteName, string subClientName, DateTime startDate, DateTime endDate)
        {
            try
            {
                var packages = await packageRepository.GetPackageChartData(siteName, subClientName, startDate, endDate);
                var data = packages.Select(p =>
                {
                    var chartData = mapper.Map<PackageChartDataVM>(p);
                    // PackageChartDataVM hides the inherited Carrier; the display lookups read the
                    // inherited one.
                    chartData.Carrier = p.Carrier;
                    ((ServiceTypeDisplayVM)chartData).Carrier = p.Carrier;
                    // Each step of the chain can be null; a missing latest event or missing event
                    // code counts as no stop the clock.
                    chartData.HasStopTheClock = p.FkLatestTrackPackageEvent?.FkCarrierEventCode?.IsStopTheClock ?? false;
                    return chartData;
                }).ToList();

                // Both display updates run on the whole list after every row is mapped and its
                // Carrier is set.
                await serviceTypeProcessor.UpdateServiceTypeDisplayForDashboard(data);
                await packageContainerTypeProcessor.UpdatePackageContainerTypeDisplay(data);

                return data;
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"GetPackageChartData failed: {ex.Message}.");
                return new List<PackageChartDataVM>();
            }
        }

        /// <summary>
        /// Packages created from the start of StartDate to the end of EndDate, deleted ones left
        /// out, with their latest tracking event. Empty or "ALL" names and no tracking numbers leave
        /// that filter off. The query is tied to the context passed in.
        /// </summary>
        public async Task<IQueryable<PackageDetailVM>> GetPackageDetailReport(ReportsDbContext context, PackageDetailRequest request)
        {
            // A null list means that filter is off in the Where clause below.
            var siteNames = SplitNames(request.SiteNames);
            var subClientNames = SplitNames(request.SubClientNames);
            // Carriage returns and line feeds become commas so one tracking number per line works;
            // "A\r\nB" becomes "A,,B" and the empty entry is dropped, giving A and B.
            var trackingNumbers = SplitNames(request.TrackingNumbers?.Replace("\r", ",").Replace("\n", ","));
            var startDate = request.StartDate.Date;
            // The end bound is the midnight after EndDate and is compared with <, so an EndDate of
            // 5 March at 14:00 includes every package created on 5 March.
            var endDate = request.EndDate.Date.AddDays(1);
            // A failed lookup with null Data falls back to an empty map rather than stopping the
            // report.
            var serviceTypeMap = (await serviceTypeProcessor.GetServiceTypeLookup(false)).Data ?? new Dictionary<string, string>();

            // Nothing runs here; the caller executes the query while the passed context is still
            // alive. No catch surrounds this method, so a failure in the service type lookup
            // reaches the caller. MapTypeToDisplayType sits in the final projection, which EF Core
            // evaluates on the client for each row.
            return context.Packages
                .AsNoTracking()
                .Where(p => (siteNames == null || siteNames.Contains(p.SiteName))
                    && (subClientNames == null || subClientNames.Contains(p.SubClientName))
                    && (trackingNumbers == null || trackingNumbers.Contains(p.TrackingNumber))
                    && p.LocalCreateDateCosmos >= startDate && p.LocalCreateDateCosmos < endDate
                    && !p.FkPackageEvents.Any(e => e.Status == "DELETED"))
                .OrderByDescending(p => p.LocalCreateDateCosmos)
                .Select(p => new PackageDetailVM
                {
                    Id = p.Id,
                    PackageIdCosmos = p.PackageIdCosmos,
                    SiteName = p.SiteName,
                    SubClientName = p.SubClientName,
                    TrackingNumber = p.TrackingNumber,
                    Carrier = p.Carrier,
                    ServiceType = p.ServiceType,
                    ServiceTypeDisplay = MapTypeToDisplayType(serviceTypeMap, p.ServiceType),
                    PackageContainerType = p.PackageContainerType,
                    OutputLabelType = p.OutputLabelType,
                    ToName = p.ToName,
                    ToFirm = p.ToFirm,
                    ToAddressLine1 = p.ToAddressLine1,
                    ToAddressLine2 = p.ToAddressLine2,
                    ToCity = p.ToCity,
                    ToState = p.ToState,
                    ToZip5 = p.ToZip5,
                    WeightInOunces = p.WeightInOunces,
                    Length = p.Length,
                    Width = p.Width,
                    Height = p.Height,
                    Zone = p.Zone,
                    Cost = p.Cost,
                    Charge = p.Charge,
                    ShipDate = p.ShipDate,
                    LocalCreateDateCosmos = p.LocalCreateDateCosmos,
                    EventDate = p.FkLatestTrackPackageEvent.EventDate,
                    EventDescription = p.FkLatestTrackPackageEvent.EventDescription,
                    EventLocation = p.FkLatestTrackPackageEvent.EventLocation
                });
        }

        /// <summary>
        /// One row per service type of the carrier for a site and sub client, counted like the
        /// carrier rows of PackageProcessor.DeliverySummaryByCarrier.cs.
        /// </summary>
        public async Task<IResult<List<PackageDeliverySummaryVM>>> GetPackageDeliverySummaryByServiceType(ReportsDbContext ctx, string siteName, string subclientName, string carrier, DateTime startDate, DateTime endDate, bool useAcceptanceScan)
        {
            try
            {
                // The grouping in the filter means the DELETED exclusion applies only to packages
                // that are not EXTERNAL; EXTERNAL packages count whatever their events. The end
                // bound is the midnight after endDate, exclusive. DeliveryDate is set only when
                // the latest tracking event's code is stop the clock, otherwise it is null.
                // ToListAsync loads these rows before the grouping below, which runs in memory.
                var details = await ctx.Packages
                    .Where(p => p.SiteName == siteName && p.SubClientName == subclientName && p.Carrier == carrier
                        && p.TrackingNumber != null && p.TrackingNumber != ""
                        && p.LocalCreateDateCosmos >= startDate && p.LocalCreateDateCosmos < endDate.AddDays(1)
                        && (p.PackageSource == "EXTERNAL"
                            || (p.FkPackageEvents.Any(pe => pe.Status == "PROCESSED" || pe.Status == "IMPORTED")
                                && !p.FkPackageEvents.Any(pe => pe.Status == "DELETED"))))
                    .Select(p => new PackageDeliverySummaryDetailsVM
                    {
                        SiteName = p.SiteName,
                        SubClientName = p.SubClientName,
                        Carrier = p.Carrier,
                        ServiceType = p.ServiceType,
                        ProcessedDate = useAcceptanceScan ? p.LocalAcceptanceScan : p.LocalCreateDateCosmos,
                        DeliveryDate = p.FkLatestTrackPackageEvent != null && p.FkLatestTrackPackageEvent.FkCarrierEventCode != null
                            && p.FkLatestTrackPackageEvent.FkCarrierEventCode.IsStopTheClock ? p.FkLatestTrackPackageEvent.EventDate : null
                    })
                    .ToListAsync();

                // Each group of rows sharing a service type is passed whole to the
                // PackageDeliverySummaryVM constructor; the rows are then ordered by service type
                // name.
                var summary = details
                    .GroupBy(p => p.ServiceType)
                    .Select(g => new PackageDeliverySummaryVM(g)
                    {
                        Carrier = carrier, ServiceType = g.Key, StartDate = startDate, EndDate = endDate, UseAcceptanceScan = useAcceptanceScan
                    })
                    .OrderBy(x => x.ServiceType)
                    .ToList();

                await serviceTypeProcessor.UpdateServiceTypeDisplay(summary);

                return Result<List<PackageDeliverySummaryVM>>.Success(summary);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"GetPackageDeliverySummaryByServiceType failed: {ex.Message}.");
                // Unlike the other methods here, the failure carries the exception message itself.
                return Result<List<PackageDeliverySummaryVM>>.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Asks the package API to delete the USPS label, which refunds its postage, and records a
        /// DELETED event when the API accepts. False when the package is unknown or the API refuses.
        /// </summary>
        public async Task<bool> ProcessUspsRestfulDelete(string trackingNumber)
        {
            try
            {
                // Only a USPS package with this exact tracking number qualifies; if several match,
                // the first one returned is used.
                var package = await packageRepository.QueryFirstOrDefaultAsync(p => p.TrackingNumber == trackingNumber && p.Carrier == "USPS");
                if (package == null)
                {
                    return false;
                }

                var deleteRequest = new DeletePackageRequest
                {
                    ClientConsolidationFacility = package.SubClientName,
                    TrackingNumber = trackingNumber,
                    PackageId = package.PackageIdCosmos,
                    Id = package.Id
                };
                // The API key is read from configuration on every call and sent in the X-Api-Key
                // header.
                var apiRequest = new HttpRequestMessage(HttpMethod.Post, "/api/Package/DeletePackage/DeletePackage");
                apiRequest.Headers.Add("X-Api-Key", configuration.GetSection("CreatePackageApiKey")?.Value);
                apiRequest.Content = new StringContent(JsonUtility<DeletePackageRequest>.Serialize(deleteRequest), null, "application/json");

                // The body is read as a DeletePackageResponse without checking the HTTP status; a
                // null body or an IsSuccessful that is not true counts as a refusal, and a body
                // that cannot be parsed throws into the catch below.
                var response = await (await httpClient.SendAsync(apiRequest)).Content.ReadFromJsonAsync<DeletePackageResponse>();
                if (response?.IsSuccessful != true)
                {
                    logger.LogWarning($"USPS refund for {trackingNumber} refused: {response?.Message}");
                    return false;
                }

                // This event carries the DELETED status, so afterwards the package drops out of
                // the search, chart and detail report queries that exclude DELETED events. No
                // event is written when the API refuses.
                await packageEventRepository.InsertAsync(new PackageEvent
                {
                    CreateDateUtc = DateTime.UtcNow,
                    Description = "Refund requested by WEB request",
                    Source = "WEB",
                    Type = "REFUND_REQUESTED",
                    PackageIdCosmos = package.PackageIdCosmos,
                    FkPackageId = package.Id,
                    Status = PackageStatus.DELETED.ToString()
                });

                // True means the API accepted and the event was inserted; an exception from the
                // insert after acceptance returns false through the catch.
                return true;
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"ProcessUspsRestfulDelete failed: {ex.Message}.");
                return false;
            }
        }

        /// <summary>
        /// Null, standing for no filter, when the comma-separated names are empty or "ALL".
        /// </summary>
        private static List<string> SplitNames(string names)
        {
            // Example: " all " gives null, while "A, B,,C" gives A, B and C, since empty entries
            // are dropped and each name is trimmed.
            return names.HasNoValue() || names.Trim().Equals("ALL", StringComparison.OrdinalIgnoreCase)
                ? null
                : names.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();
        }
    }
}

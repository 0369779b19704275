/*
 * Builds a per-carrier delivery summary for one site and sub-client over a date range. Matching
 * packages are filtered and projected in the database into rows holding carrier, processed date
 * and an optional delivery date. Those rows are then grouped by carrier in memory, and each group
 * is handed to a summary model together with the request parameters.
 */
using System.Threading.Tasks;
using System.Text.Json;
using ParcelPrep.Reports.Data;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models.Package;
using ClosedXML.Excel;
using DaldeZoCore.Common.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using ParcelPrep.Web.Shared.Models;
using ParcelPrep.Reports.Data.Models;
using DaldeZoCore.Integrations;
using System.Linq.Expressions;

namespace ParcelPrep.Web.Domain.Processor
{
    public partial class PackageProcessor
    {
        /// <summary>
        /// Returns a successful result in both the normal and the exception path; the context is
        /// supplied by the caller.
        /// </summary>
        public async Task<IResult<List<PackageDeliverySummaryVM>>> GetPackageDeliverySummaryByCarrier(string siteName, string subClientName, DateTime startDate, DateTime endDate, bool useAcceptanceScan, ReportsDbContext context)
        {
            IResult<List<PackageDeliverySummaryVM>> result;
            try
            {
                // Packages count only if they have a non-empty tracking number and were created
                // from startDate up to but not including the day after endDate, so an endDate at
                // midnight covers that whole day. By operator grouping, an EXTERNAL package always
                // passes, while any other package needs a PROCESSED or IMPORTED event and no
                // DELETED event. The date filter always uses the create date, even when
                // useAcceptanceScan switches ProcessedDate to the acceptance scan. DeliveryDate is
                // set only when the latest tracking event's carrier code stops the clock;
                // otherwise it stays null.
                var packageDeliverySummaryDetails = await context.Packages.Where(p => p.SiteName == siteName &&
                                                                                    p.SubClientName == subClientName &&
                                                                                    p.TrackingNumber != null && p.TrackingNumber != "" &&
                                                                                    p.LocalCreateDateCosmos >= startDate &&
                                                                                    p.LocalCreateDateCosmos < endDate.AddDays(1) &&
                                                                                    (p.PackageSource == "EXTERNAL" ||
                                                                                    (p.FkPackageEvents.Any(pe => pe.Status == "PROCESSED") ||
                                                                                    p.FkPackageEvents.Any(pe => pe.Status == "IMPORTED")) &&
                                                                                    !p.FkPackageEvents.Any(pe => pe.Status == "DELETED")))
                                                                        .Include(p => p.FkLatestTrackPackageEvent)
                                                                        .ThenInclude(e => e.FkCarrierEventCode)
                                                                        .Select(p => new PackageDeliverySummaryDetailsVM
                                                                        {
                                                                            SiteName = p.SiteName,
                                                                            SubClientName = p.SubClientName,
                                                                            Carrier = p.Carrier,
                                                                            ProcessedDate = useAcceptanceScan ? p.LocalAcceptanceScan : p.LocalCreateDateCosmos,
                                                                            DeliveryDate = (p.FkLatestTrackPackageEvent != null &&
                                                                                          p.FkLatestTrackPackageEvent.FkCarrierEventCode != null &&
                                                                                          p.FkLatestTrackPackageEvent.FkCarrierEventCode.IsStopTheClock &&                                                                                          
                                                                                          p.FkLatestTrackPackageEvent.EventDate != null ? p.FkLatestTrackPackageEvent.EventDate : null),
                                                                        })
                                                                        .ToListAsync();

                // Grouping runs on the materialized list; each carrier value, including null,
                // forms one group whose rows go to the summary constructor, with the range and
                // scan choice copied onto it.
                var summary = packageDeliverySummaryDetails
                    .GroupBy(p => p.Carrier)
                    .Select(p => new PackageDeliverySummaryVM(p)
                    {
                        Carrier = p.Key, StartDate = startDate, EndDate = endDate, UseAcceptanceScan = useAcceptanceScan
                    })
                    .ToList();

                result = Result<List<PackageDeliverySummaryVM>>.Success(summary ?? new List<PackageDeliverySummaryVM>());
            }
            catch (Exception ex)
            {
                // Any query or grouping exception is logged with its message, and an empty list is
                // returned as a successful result.
                this.logger.LogError(ex, $"GetPackageDeliverySummaryByCarrier failed: {ex.Message}.");
                result = Result<List<PackageDeliverySummaryVM>>.Success(new List<PackageDeliverySummaryVM>());
            }
            
            return result;
        }
    }
}

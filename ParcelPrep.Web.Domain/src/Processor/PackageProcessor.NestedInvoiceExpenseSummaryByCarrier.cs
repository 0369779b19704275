using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using DaldeZoCore.Common.Models;
using ParcelPrep.Reports.Data;
using ParcelPrep.Web.Domain.Models.Package;
using ParcelPrep.Web.Domain.Interfaces;

namespace ParcelPrep.Web.Domain.Processor
{
    public partial class PackageProcessor : IPackageProcessor
    {
        #region
        /// <summary>
        /// Retrieves a summary of package expenses per carrier for a specified date range.
        /// The caller determines whether to include costs.
        /// </summary>
        /// <param name="startDate">Start of the date range.</param>
        /// <param name="endDate">End of the date range.</param>
        /// <param name="hideCosts">Determines whether costs should be excluded from the results.</param>
        /// <param name="siteNames">Comma-separated list of site names.</param>
        /// <param name="subClientNames">Comma-separated list of subclient names.</param>
        /// <param name="context">EF context</param>
        /// <returns>
        /// Summary of package costs by carrier or an empty list if no data is found or an error occurs.
        /// </returns>
        public async Task<IResult<List<NestedInvoiceExpenseSummaryByCarrierVM>?>> GetNestedInvoiceExpenseSummaryByCarrier(DateTime startDate, DateTime endDate, bool hideCosts, string siteNames, string subClientNames, ReportsDbContext context)
        {
            try
            {
                // Names are split on commas without trimming, so "A, B" looks for " B" and will
                // not match a site named "B". A null argument throws here, and the catch turns
                // that into an empty list.
                var siteNameList = siteNames.Split(',');
                var subClientNameList = subClientNames.Split(',');
                // The end date counts as a whole day: rows are kept up to, but not including,
                // midnight after endDate. A package must have a tracking number or be FIRST_CLASS,
                // have at least one PROCESSED event, and have no DELETED event at all.
                var packages = await context.Packages.Where(p => siteNameList.Contains(p.SiteName)
                                                             && subClientNameList.Contains(p.SubClientName)
                                                             && (p.TrackingNumber != null
                                                             || p.ServiceType == "FIRST_CLASS")
                                                            && p.LocalCreateDateCosmos >= startDate
                                                            && p.LocalCreateDateCosmos < endDate.AddDays(1)
                                                            && p.FkPackageEvents.Any(pe => pe.Status == "PROCESSED")
                                                            && !p.FkPackageEvents.Any(pe => pe.Status == "DELETED")
                                                   )
                                  .Select(p => new NestedInvoiceExpenseSummaryByCarrierVM
                                  {
                                      Carrier = p.Carrier,
                                      Cost = hideCosts
                                                ? 0
                                                : p.Cost,
                                      Charge = p.Charge,
                                      ExtraServiceFee = p.FkExtraServiceCodes.Sum(x => x.Fee)
                                  })
                                  .ToListAsync();
                var summary = new List<NestedInvoiceExpenseSummaryByCarrierVM>();
                // Each group holds at least one package, so Average never sees an empty sequence.
                // No matching packages gives an empty summary.
                packages.GroupBy(p => p.Carrier).ToList().ForEach(grp =>
                {
                    // Get the averages for this carrier
                    var costAverageAll = grp
                            .Average(x => x.Cost);

                    var chargeAverageAll = grp
                                    .Average(x => x.Charge);

                    // Fees are summed per package in the query, so this is the average of
                    // per-package totals, not of single fees.
                    var extraServiceFee = grp
                                          .Average(x => x.ExtraServiceFee);

                    // Averages are rounded to four places, e.g. 1.23456 becomes 1.2346. Cost is
                    // zeroed again when hidden, even though every input cost is already 0.
                    summary.Add(new NestedInvoiceExpenseSummaryByCarrierVM
                    {
                        Carrier = grp.Key,
                        Cost = hideCosts ? 0 : Math.Round(costAverageAll, 4),
                        Charge = Math.Round(chargeAverageAll, 4),
                        ExtraServiceFee = Math.Round(extraServiceFee, 4),
                        Count = grp.Count()
                    });
                }
                );

                return Result<List<NestedInvoiceExpenseSummaryByCarrierVM>?>.Success(summary);


            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"GetNestedInvoiceExpenseSummary failed: {ex.Message}.");
                // Failures still return Success, so callers cannot tell an error from a range with
                // no packages.
                return Result<List<NestedInvoiceExpenseSummaryByCarrierVM>?>.Success(new List<NestedInvoiceExpenseSummaryByCarrierVM>());
            }
        }
        #endregion
    }
}

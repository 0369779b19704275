using AutoMapper;
using DaldeZoCore.AzureExtensions;
using DaldeZoCore.Integrations;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models.Package;
using DaldeZoCore.Common.Models;
using System.Linq.Expressions;
using ParcelPrep.Reports.Data;
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Web.Shared.Utility;

namespace ParcelPrep.Web.Domain.Processor
{
    public partial class PackageProcessor : IPackageProcessor
    {

        /// <summary>
        /// Totals qualifying packages per calendar day of LocalCreateDateCosmos. The filtering
        /// happens in the query and the grouping happens in memory.
        /// </summary>
        public async Task<IResult<List<NestedInvoiceExpenseSummaryVM>>> GetNestedInvoiceExpenseSummary(DateTime startDate, DateTime endDate, bool hideCosts,string siteNames,string subClientNames, ReportsDbContext context)
        {
            try
            {
               // The split does no trimming, so each name must match exactly. "A, B" yields " B",
               // which matches no site named "B".
               var siteNameList = siteNames.Split(',');
                var subClientNameList = subClientNames.Split(',');
                // The upper bound is endDate plus one day, exclusive, so an endDate at midnight
                // covers that whole day. A package needs a tracking number unless it is
                // FIRST_CLASS. It also needs at least one PROCESSED event and no DELETED event.
                var summary = await context.Packages.Where(p => siteNameList.Contains(p.SiteName) && subClientNameList.Contains(p.SubClientName) && (p.TrackingNumber != null || p.ServiceType == "FIRST_CLASS") && p.LocalCreateDateCosmos >= startDate && p.LocalCreateDateCosmos < endDate.AddDays(1) && p.FkPackageEvents.Any(pe => pe.Status == "PROCESSED") && !p.FkPackageEvents.Any(pe => pe.Status == "DELETED"))
                    .Select(p => new NestedInvoiceExpenseSummaryVM
                    {
                        ProcessedDate = p.LocalCreateDateCosmos.Date,
                        Cost = hideCosts ? 0 : p.Cost,
                        Charge = p.Charge,
                        ExtraServiceFee = p.FkExtraServiceCodes.Sum(x => x.Fee)
                    }).ToListAsync();

                var result = new 
                    List<NestedInvoiceExpenseSummaryVM>();

                // Each distinct date becomes one row summing Cost, Charge and ExtraServiceFee.
                // Rows appear in the order their dates first occur, with no sorting applied. With
                // hideCosts set, Cost was already projected as 0, so every Cost total is 0.
                summary.GroupBy(p => p.ProcessedDate).ToList().ForEach(  x => 
                {
                    result.Add(new NestedInvoiceExpenseSummaryVM
                    {
                        ProcessedDate = x.Key,
                        Cost = x.Sum(p => p.Cost),
                        Charge = x.Sum(p => p.Charge),
                        ExtraServiceFee = x.Sum(p => p.ExtraServiceFee)
                    });
                });
                return Result<List<NestedInvoiceExpenseSummaryVM>>.Success(result);
            }
            catch (Exception e)
            {
                logger.LogError(e, $"GetNestedInvoiceExpenseSummary failed: {e.Message}.");
                // On failure the error is logged, but the caller still gets Success with an empty
                // list. That looks the same as a range with no packages.
                return Result<List<NestedInvoiceExpenseSummaryVM>>.Success(new List<NestedInvoiceExpenseSummaryVM>());
            }
        }

        // Left out of the build: rows per date and carrier need a ProcessedDate that
        // NestedInvoiceExpenseSummaryByCarrierVM does not have; the per-carrier summary of
        // PackageProcessor.NestedInvoiceExpenseSummaryByCarrier.cs fits the view model.
#if NESTED_SUMMARY_BY_DATE_AND_CARRIER
        /// <summary>
        /// Same as the daily summary, but each row totals one date and carrier pair.
        /// </summary>
        public async Task<IResult<List<NestedInvoiceExpenseSummaryByCarrierVM>>> GetNestedInvoiceExpenseSummaryByCarrier(DateTime startDate, DateTime endDate, bool hideCosts, string siteNames, string subClientNames, ReportsDbContext context)
        {
            try
            {
                var siteNameList = siteNames.Split(',');
                var subClientNameList = subClientNames.Split(',');
                // A package qualifies if both its site and its sub-client are listed. It needs a
                // tracking number unless it is FIRST_CLASS.
                var summary = await context.Packages.Where(p => siteNameList.Contains(p.SiteName) && subClientNameList.Contains(p.SubClientName) && (p.TrackingNumber != null || p.ServiceType == "FIRST_CLASS") && p.LocalCreateDateCosmos >= startDate && p.LocalCreateDateCosmos < endDate.AddDays(1) && p.FkPackageEvents.Any(pe => pe.Status == "PROCESSED") && !p.FkPackageEvents.Any(pe => pe.Status == "DELETED"))
                    .Select(p => new NestedInvoiceExpenseSummaryByCarrierVM
                    {
                        ProcessedDate = p.LocalCreateDateCosmos.Date,
                        Carrier = p.Carrier,
                        Cost = hideCosts ? 0 : p.Cost,
                        Charge = p.Charge,
                        ExtraServiceFee = p.FkExtraServiceCodes.Sum(x => x.Fee)
                    }).ToListAsync();

                var result = new
                    List<NestedInvoiceExpenseSummaryByCarrierVM>();

                // The key is date plus carrier. Two carriers shipping on the same day give two
                // rows for that date.
                summary.GroupBy(p => new { Date = p.ProcessedDate, p.Carrier }).ToList().ForEach(x =>
                {
                    result.Add(new NestedInvoiceExpenseSummaryByCarrierVM
                    {
                        ProcessedDate = x.Key.Date,
                        Carrier = x.Key.Carrier,
                        Cost = x.Sum(p => p.Cost),
                        Charge = x.Sum(p => p.Charge),
                        ExtraServiceFee = x.Sum(p => p.ExtraServiceFee)
                    });
                });

                return Result<List<NestedInvoiceExpenseSummaryByCarrierVM>>.Success(result);
            }
            catch (Exception e)
            {
                logger.LogError(e, $"GetNestedInvoiceExpenseSummaryByCarrier failed: {e.Message}.");
                // The error is logged and an empty Success is returned, just as in the daily
                // summary.
                return Result<List<NestedInvoiceExpenseSummaryByCarrierVM>>.Success(new List<NestedInvoiceExpenseSummaryByCarrierVM>());
            }
        }
#endif
    }
}

/*
 * Builds report view models from package data: a nested invoice expense tree, and delivery-time
 * summaries per carrier or per service type. The expense method runs one database query that
 * filters and groups expense rows, then regroups those groups in memory by site and sub-client, by
 * carrier and service type, and by package. The two static delivery helpers each turn one already
 * grouped set of delivery details into a single summary row of day-bucket counts and an average.
 * The methods share no state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using System.Text.Json;
using System.Linq;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models.Site;
using ParcelPrep.Web.Domain.Models.Site.Entities;
using ParcelPrep.Web.Domain.Models.SubClient.Entities;
using DaldeZoCore.Common.Models;
using ParcelPrep.Web.Shared;
using ParcelPrep.Web.Shared.Enums;
using ParcelPrep.Web.Domain.Models.Account.Entities;
using ParcelPrep.Web.Domain.Models.Newstar;
using ParcelPrep.Web.Domain.Models.Newstar.Entites;
using System.Data.Common;
using System.Data;
using System.Linq.Expressions;
using ParcelPrep.Web.Domain.Models.Package;
using DaldeZoCore.Integrations;
using ParcelPrep.Web.Domain.Models.Package.Entities;
using ParcelPrep.Web.Domain.Models.Shipment;
using ParcelPrep.Web.Domain.Models.Invoice.Entities;
using System.Collections.Concurrent;
using ParcelPrep.Web.Domain.Models.Xpo;
using ParcelPrep.Web.Domain.Models.Invoice;
using ParcelPrep.Web.Domain.Models.Xpo.Entities;
using Auth0.ManagementApi.Models.Connections;
using System.Net.Http;
using Newtonsoft.Json;
using System.Net.Http.Json;
using System.Text.Json.Serialization;
using System.ComponentModel.Design;
using Neodynamic.SDK.Printing;
using Neodynamic.SDK.ZPLPrinter.Printing;
using Auth0.ManagementApi.Models;
using System.ComponentModel.DataAnnotations;
using ParcelPrep.Web.Domain.Models.Account;
using ParcelPrep.Web.Domain.Models.SubClient;
using Microsoft.Extensions.Logging.Abstractions;
using ClosedXML.Excel;
using DevExpress.Spreadsheet;
using DevExpress.Docs.Model.ContentTypes;
using DevExpress.Office.Utils;
using DevExpress.Office.Model;
using ParcelPrep.Web.Shared.Models.Report.Responses;
using RedLockNet;
using DevExpress.Spreadsheet.DataTools;

namespace ParcelPrep.Web.Domain.Processor
{
    public partial class PackageProcessor : IPackageProcessor
    {
        /// <summary>
        /// The whole end day is included, because an endDate of 10 March at midnight becomes a
        /// bound of 10 March 23:59:59.9999999. siteNames and subClientNames are single strings, so
        /// a name passes when it occurs anywhere inside that string, and a null argument skips that
        /// filter. Only Fees, Material and Shipping expenses are kept. When hideCosts is true,
        /// every Cost is the literal "hide" rather than a currency string in the current culture.
        /// </summary>
        public async Task<IResult<List<NestedInvoiceExpenseSummaryVM>>> NestedInvoiceExpenseSummaryVMAsync(
            DateTime startDate, DateTime endDate, bool hideCosts, string siteNames, string subClientNames, ReportsDbContext context)
        {
            // Data is the only member of this result assigned here.
            var output = new Result<List<NestedInvoiceExpenseSummaryVM>>();

            // Fetch filtered domain objects
            var expense = context.PackageExpenses
                .Include(x => x.Package)
                .Include(x => x.Site)
                .Include(x => x.SubClient)
                .Include(x => x.Carrier)
                .Include(x => x.ServiceType)
                .OrderByDescending(x => x.Site!.Name).ThenByDescending(x => x.SubClient!.Name)
                .Where(pe =>
                       pe.Package!.ScanDateTime >= startDate
                    && pe.Package!.ScanDateTime <= endDate.AddDays(1).AddTicks(-1)
                    && (siteNames == null || siteNames.Contains(pe.Site!.Name))
                    && (subClientNames == null || subClientNames.Contains(pe.SubClient!.Name))
                    && (pe.ExpenseType == "Fees" || pe.ExpenseType == "Material" || pe.ExpenseType == "Shipping"))
                .OrderByDescending(pe =>
                        pe.ExpenseType == "Fees" ? 1 :
                        pe.ExpenseType == "Material" ? 2 :
                        pe.ExpenseType == "Shipping" ? 3 : 4)
                .GroupBy(pe => new {
                    SiteName = pe.Site.Name,
                    SubClientName = pe.SubClient.Name,
                    pe.Carrier.CarrierCode,
                    pe.ServiceType.ServiceTypeCode,
                    pe.PackageId,
                    pe.AmountInCents,
                    pe.ExpenseType
                }).ToList();

            // Each database group is one distinct combination of site, sub-client, carrier,
            // service type, package, amount and expense type. Costs are summed over these groups,
            // not rows, so two identical 250-cent Shipping rows for one package count once, giving
            // $2.50. Within a carrier and service group, the package, amount and type key is
            // therefore unique, which is why Single() always finds one element. Dividing by 100m
            // turns cents into decimal currency.
            var nestedSummaryVM = expense.GroupBy(e => new { e.Key.SiteName, e.Key.SubClientName })
                .Select(g => new NestedInvoiceExpenseSummaryVM{
                    SiteName = g.Key.SiteName,
                    SubClientName = g.Key.SubClientName,
                    Cost = hideCosts ? "hide" : string.Format("{0:C}", g.Select(u => u.Key.AmountInCents).ToList().Sum(x => x / 100m)),
                    Children = g.GroupBy(x => new {x.Key.CarrierCode, x.Key.ServiceTypeCode}).
                        Select(g => new IndividualInvoiceExpenseSummaryVM{
                            CarrierName = g.Key.CarrierCode,
                            ServiceType = g.Key.ServiceTypeCode,
                            Cost = hideCosts ? "hide" : string.Format("{0:C}", g.Select(u => u.Key.AmountInCents).ToList().Sum(x => x / 100m)),
                            Children = g.GroupBy(e => new {e.Key.PackageId, e.Key.AmountInCents, e.Key.ExpenseType})
                                .Select(g => new IndividualPackageExpense{
                                    PackageId = g.Key.PackageId,
                                    ExpenseType = g.Single().Key.ExpenseType,
                                    Cost = hideCosts ? "hide" : string.Format("{0:C}", g.Key.AmountInCents / 100m)
                            }).ToList()
                    }).ToList()
                }).ToList();

            // response
            output.Data = nestedSummaryVM;
            // The list holds one entry per site and sub-client pair with at least one matching
            // expense, and it is empty when nothing matches.
            return output;
        }

        /// <summary>
        /// Builds one summary row for a group keyed by carrier, copying site, sub-client, dates and
        /// the acceptance-scan flag from the caller. A null DeliveryDays matches no day bucket but
        /// still counts in PackageCount.
        /// </summary>
        private static PackageDeliverySummaryVM CreateCarrierDeliverySummary(IGrouping<string, PackageDeliverySummaryDetailsVM> g,
            string siteName, string subClientName, DateTime startDate, DateTime endDate, bool useAcceptanceScan)
        {
            // Day1Pkgs takes every value up to 1, including 0, and Day7Pkgs takes every value from
            // 7 up. AvgDays divides the days of packages with a DeliveryDate by their count, using
            // 1 when none are delivered so that the result is 0: days 2, 3 and 4 give 9 / 3 = 3.
            // Sum over nullable values skips nulls and never returns null, so .Value does not
            // throw. DeliveredPkgs plus NoSTCPkgs equals PackageCount.
            return new PackageDeliverySummaryVM
            {
                UseAcceptanceScan = useAcceptanceScan,
                Site = siteName,
                SubClient = subClientName,
                Carrier = g.Key,
                StartDate = startDate,
                EndDate = endDate,
                PackageCount = g.Count(),
                Day1Pkgs = g.Count(p => p.DeliveryDays <= 1),
                Day2Pkgs = g.Count(p => p.DeliveryDays == 2),
                Day3Pkgs = g.Count(p => p.DeliveryDays == 3),
                Day4Pkgs = g.Count(p => p.DeliveryDays == 4),
                Day5Pkgs = g.Count(p => p.DeliveryDays == 5),
                Day6Pkgs = g.Count(p => p.DeliveryDays == 6),
                Day7Pkgs = g.Count(p => p.DeliveryDays >= 7),
                DeliveredPkgs = g.Count(p => p.DeliveryDate.HasValue),
                AvgDays = (decimal)g.Sum(p => p.DeliveryDate.HasValue ? p.DeliveryDays : 0).Value
                    / (g.Count(p => p.DeliveryDate.HasValue) == 0 ? 1 : g.Count(p => p.DeliveryDate.HasValue)),
                NoSTCPkgs = g.Count(p => !p.DeliveryDate.HasValue)
            };
        }

        /// <summary>
        /// Uses the same buckets and average as the carrier version, but the group key is the
        /// service type and the carrier comes from the caller.
        /// </summary>
        private static PackageDeliverySummaryVM CreateServiceTypeDeliverySummary(IGrouping<string, PackageDeliverySummaryDetailsVM> g,
            string siteName, string subClientName, string carrier, DateTime startDate, DateTime endDate)
        {
            // UseAcceptanceScan is not set here, so it keeps the view model's default. A delivered
            // package with a null DeliveryDays adds 0 to the sum but still counts in the divisor,
            // which lowers AvgDays.
            return new PackageDeliverySummaryVM
            {
                Site = siteName,
                SubClient = subClientName,
                Carrier = carrier,
                ServiceType = g.Key,
                StartDate = startDate,
                EndDate = endDate,
                PackageCount = g.Count(),
                Day1Pkgs = g.Count(p => p.DeliveryDays <= 1),
                Day2Pkgs = g.Count(p => p.DeliveryDays == 2),
                Day3Pkgs = g.Count(p => p.DeliveryDays == 3),
                Day4Pkgs = g.Count(p => p.DeliveryDays == 4),
                Day5Pkgs = g.Count(p => p.DeliveryDays == 5),
                Day6Pkgs = g.Count(p => p.DeliveryDays == 6),
                Day7Pkgs = g.Count(p => p.DeliveryDays >= 7),
                DeliveredPkgs = g.Count(p => p.DeliveryDate.HasValue),
                AvgDays = (decimal)g.Sum(p => p.DeliveryDate.HasValue ? p.DeliveryDays : 0).Value
                    / (g.Count(p => p.DeliveryDate.HasValue) == 0 ? 1 : g.Count(p => p.DeliveryDate.HasValue)),
                NoSTCPkgs = g.Count(p => !p.DeliveryDate.HasValue)
            };
        }
    }
}

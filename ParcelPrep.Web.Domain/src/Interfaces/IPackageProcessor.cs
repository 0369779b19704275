/*
 * Declares package search, deletion and reporting by site and sub client. Most report families
 * come in two shapes. A Get method takes a caller-supplied ReportsDbContext and returns an
 * IQueryable or list, while an Export method takes only the filters and returns an IResult-wrapped
 * export object. Several filters are single strings with plural names, such as siteNames and
 * subClientNames, and are paired with a start and end DateTime.
 */
using DaldeZoCore.Common.Models;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ParcelPrep.Reports.Data;
using ParcelPrep.Web.Domain.Models.Package;
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Web.Shared.Models;

namespace ParcelPrep.Web.Domain.Interfaces
{
	public interface IPackageProcessor
	{
        /// <summary>
        /// Returns a bare int count for one site name, with no result wrapper to report failure.
        /// </summary>
        Task<int> GetPackageCountForEvs(string siteName);
		Task<Result<PackageSearchResultVM>> GetPackageSearch(PackageSearchRequestVM request);
        Task<Result<List<PackageSearchSimpleResultVM>>> GetPackageSearchResults(PackageSearchRequestVM request);
        Task<List<PackageChartDataVM>> GetPackageChartData(string siteName, string subClientName, DateTime startDate, DateTime endDate);
        Task<IResult<DeletePackageResponse>> DeletePackage(DeletePackageRequest request);

        Task<IResult<UnmanifestedPackageExport>> ExportUnmanifestedPackages(string siteName, string subClientName);
        Task<IQueryable<PackageVM>> GetUnmanifestedPackages(ReportsDbContext context, string siteName, string subClientName);
        Task<IQueryable<PackageDetailVM>> GetUspsUnusedLabels(ReportsDbContext context, string siteNames, string subClientNames, DateTime startDate, DateTime endDate);
        /// <summary>
        /// Export form of the unused USPS labels query, taking the same filters without a context.
        /// </summary>
        Task<IResult<UspsUnusedLabelsExport>> ExportUspsUnusedLabels(string siteNames, string subClientNames, DateTime startDate, DateTime endDate);
        /// <summary>
        /// Adds a carrier filter and a hideCosts flag to the site, sub client and date filters. The
        /// nested summaries and the export keep hideCosts but take no carrier.
        /// </summary>
        Task<IQueryable<PackageInvoiceExpenseSummaryVM>> GetPackageInvoiceExpenseSummary(ReportsDbContext context, string siteNames, string subClientNames, DateTime startDate, DateTime endDate, string carrier, bool hideCosts);
        Task<IResult<List<NestedInvoiceExpenseSummaryVM>>> GetNestedInvoiceExpenseSummary(ReportsDbContext context, string siteNames, string subClientNames, DateTime startDate, DateTime endDate, bool hideCosts);
        /// <summary>
        /// Takes the same arguments as GetNestedInvoiceExpenseSummary and differs only in its
        /// result element type.
        /// </summary>
        Task<IResult<List<NestedInvoiceExpenseSummaryByCarrierVM>>> GetNestedInvoiceExpenseSummaryByCarrier(ReportsDbContext context, string siteNames, string subClientNames, DateTime startDate, DateTime endDate, bool hideCosts);
        Task<IResult<PackageInvoiceExpenseSummaryExport>> ExportPackageInvoiceExpenseSummary(string siteNames, string subClientNames, DateTime startDate, DateTime endDate, bool hideCosts);
        /// <summary>
        /// Unlike the other exports, this one also takes tracking numbers as one string, a
        /// DisplayType and a flag for including order fields.
        /// </summary>
        Task<IResult<PackageLatestDetailForPackagesExport>> ExportLatestDetailForPackages(string siteNames, string subClientNames, DateTime startDate, DateTime endDate, string trackingNumbers, DisplayType displayType, bool includeManageOrderFields);
        Task<IQueryable<PackageDetailVM>> GetPackageDetailReport(ReportsDbContext context, PackageDetailRequest request);
        Task<IResult<List<PackageDetailEventsVM>>> GetTrackingEventsForPackageDetail(int fkPackageId);
        Task<IQueryable<ImportPackageGroupVM>> GetPackageGroups(ReportsDbContext context, string subClientName);
        /// <summary>
        /// useAcceptanceScan is passed to every delivery summary member, from this export down to
        /// the details query.
        /// </summary>
        Task<IResult<PackageDeliverySummaryExport>> ExportPackageDeliverySummary(string siteNames, string subClientNames, DateTime startDate, DateTime endDate, bool useAcceptanceScan);
        /// <summary>
        /// Delivery summaries narrow step by step: all packages, then by carrier, then by service
        /// type for one carrier, and finally the detail rows for one service type as an IQueryable.
        /// </summary>
        Task<IResult<List<PackageDeliverySummaryVM>>> GetPackageDeliverySummary(ReportsDbContext ctx, string siteNames, string subclientNames, DateTime startDate, DateTime endDate, bool useAcceptanceScan);
        Task<IResult<List<PackageDeliverySummaryVM>>> GetPackageDeliverySummaryByCarrier(ReportsDbContext ctx, string siteName, string subclientName, DateTime startDate, DateTime endDate, bool useAcceptanceScan);
        Task<IResult<List<PackageDeliverySummaryVM>>> GetPackageDeliverySummaryByServiceType(ReportsDbContext ctx, string siteName, string subclientName, string carrier, DateTime startDate, DateTime endDate, bool useAcceptanceScan);
        Task<IQueryable<PackageDeliverySummaryDetailsVM>> GetPackageDeliverySummaryDetailsByServiceType(ReportsDbContext ctx, string siteName, string subclientName, string carrier, string serviceType, DateTime startDate, DateTime endDate, bool useAcceptanceScan);
        /// <summary>
        /// Returns an unwrapped decimal sum for one sub client id and carrier since a lookback date
        /// supplied by the caller.
        /// </summary>
        Task<decimal> GetPackageProcessedSystemChargeSum(int subClientId, string carrier, DateTime lookbackDateUtc);
        Task<IResult<BaseDownloadResponse>> DownloadFirstClassPdf(int sqlId);
        /// <summary>
        /// DOES NOT DEAL WITH SCAC, only call if SCAC not populated on PackageTracking Number
        /// </summary>
        /// <param name="trackingNumber"></param>
        /// <returns></returns>
        Task<bool> ProcessUspsRestfulDelete(string trackingNumber);
    }
}

/*
 * Builds an untracked query of processed, non-deleted packages for an invoice and expense summary,
 * projecting each into a view model with address, references, cost, charge, summed extra service
 * fees and a service type display name. The service type lookup is loaded first and captured by
 * the projection. The query is returned unexecuted and runs when the caller enumerates it.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared.Models;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Integrations.Interfaces;
using Auth0.ManagementApi.Models;
using Package = ParcelPrep.Reports.Data.Models.Package;
using PackageEvent = ParcelPrep.Reports.Data.Models.PackageEvent;
using DaldeZoCore.AzureExtensions;
using ParcelPrep.Web.Domain.Models.Package;
using System.Linq.Expressions;

namespace ParcelPrep.Web.Domain.Processor
{
    public partial class PackageProcessor : IPackageProcessor
    {
        /// <summary>
        /// A null carrier admits every carrier; hideCosts zeroes Cost only, while Charge is still
        /// returned.
        /// </summary>
        public async Task<IQueryable<PackageInvoiceExpenseSummaryVM>> GetPackageInvoiceExpenseSummary(string carrier,
                    DateTime startDate, DateTime endDate, bool hideCosts, string siteNames, string subClientNames, ReportsDbContext context)
        {
            try
            {
                // Names are split on commas without trimming, so "A, B" yields "A" and " B"; a
                // null argument throws here and ends in the catch.
                var siteNameList = siteNames.Split(',');
                var subClientNameList = subClientNames.Split(',');
                var serviceTypeMap = (await serviceTypeProcessor.GetServiceTypeLookup(false)).Data;
                // A package qualifies if it has a tracking number or is FIRST_CLASS, and has a
                // PROCESSED event but no DELETED event. The upper bound is endDate plus one day,
                // inclusive, so an endDate at midnight admits packages up to midnight of the next
                // day.
                return context.Packages
                    .AsNoTracking().Include(p => p.FkTrackPackages).Include(p => p.FkPackageEvents)
                    .Where(p => siteNameList.Contains(p.SiteName) && subClientNameList.Contains(p.SubClientName) &&
                       (p.TrackingNumber != null || p.ServiceType == "FIRST_CLASS") &&
                       (carrier == null || p.Carrier == carrier) &&
                       p.LocalCreateDateCosmos >= startDate && p.LocalCreateDateCosmos <= endDate.AddDays(1) &&
                       p.FkPackageEvents.Any(pe => pe.Status == "PROCESSED") &&
                       !p.FkPackageEvents.Any(pe => pe.Status == "DELETED"))
                    .Select(p => new PackageInvoiceExpenseSummaryVM
                    {
                        Id=p.Id,
                        ProcessedDate = p.LocalCreateDateCosmos,
                        ToName = p.ToName,
                        ToAddressLine1 = p.ToAddressLine1,
                        ToAddressLine2 = p.ToAddressLine2,
                        ToCity = p.ToCity,
                        ToState = p.ToState,
                        ToZip5 = p.ToZip5,
                        TrackingNumber = p.TrackingNumber,
                        CustomerReferenceNumber1 = p.CustomerReferenceNumber,
                        CustomerReferenceNumber2 = p.CustomerReferenceNumber2,
                        Cost = hideCosts ? 0 : p.Cost,
                        Charge = p.Charge,
                        ExtraServiceFee = p.FkExtraServiceCodes.Sum(esc => esc.Fee),
                        Carrier=p.Carrier,
                        ServiceType=p.ServiceType,
                        ServiceTypeDisplay=MapTypeToDisplayType(serviceTypeMap, p.ServiceType)
                    });
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"GetPackageInvoiceExpenseSummary failed: {ex.Message}.");
                // On failure, callers get null rather than an empty query.
                return null;
            }
        }
    }
}

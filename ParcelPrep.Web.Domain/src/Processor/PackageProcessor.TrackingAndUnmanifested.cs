using Auth0.ManagementApi;
using AutoMapper;
using ClosedXML.Excel;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared;
using ParcelPrep.Web.Shared.Models;
using Recurly;
using System.Data;
using System.Linq;
using System.Net.Http.Json;
using DaldeZoCore.Common;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Integrations.Interfaces;
using DaldeZoCore.LabelExtensions;

namespace ParcelPrep.Web.Domain.Processor
{
    public partial class PackageProcessor : IPackageProcessor
    {
        /// <summary>
        /// Returns the carrier tracking events of one package, each marked External and tagged by
        /// its carrier event code's stop-the-clock and undeliverable flags. Any exception is logged
        /// and turned into a failed result instead of being thrown.
        /// </summary>
        public async Task<IResult<List<PackageDetailEventsVM>>> GetTrackingEventsForPackageDetail(int fkPackageId)
        {
            try
            {
                // The projection runs inside the query for this one package, so the events and
                // their carrier-code flags come back without loading the whole package.
                var tpEvents = await packageRepository.QueryAsync(
                    x => x.Id == fkPackageId,
                    x => x.FkTrackPackages.Select(x => new PackageDetailEventsVM
                    {
                        EventDate = x.EventDate,
                        EventCode = x.EventCode,
                        EventLocation = x.EventLocation,
                        EventDescription = x.EventDescription,
                        EventType = PackageDetailEventType.External,

                        LocalEventDate = x.EventDate,
                        Status = x.FkCarrierEventCode.IsStopTheClock && !x.FkCarrierEventCode.IsUndeliverable ? "STC"
                            : x.FkCarrierEventCode.IsStopTheClock && x.FkCarrierEventCode.IsUndeliverable ? "STC-Undeliverable"
                            : x.FkCarrierEventCode.IsUndeliverable && !x.FkCarrierEventCode.IsStopTheClock ? "Undeliverable"
                            : string.Empty
                    }).ToList());

                // QueryAsync yields one list per matching package; an id that matches nothing
                // gives an empty list rather than a failure, so callers can tell "no events" apart
                // from a load error.
                return Result<List<PackageDetailEventsVM>>.Success(tpEvents.FirstOrDefault() ?? new List<PackageDetailEventsVM>());
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"GetTrackingEventsForPackageDetail failed: {ex.Message}.");

                return Result<List<PackageDetailEventsVM>>.Fail("Could not load tracking details for selected package");
            }
        }

        public async Task<IQueryable<PackageVM>> GetUnmanifestedPackages(ReportsDbContext ctx, string siteName, string subClientName)
        {
            try
            {
                // Only a query is built here; it runs when the caller enumerates it, so errors in
                // the database show up there and not in this catch block.
                return packageRepository.GetUnmanifestedPackages(ctx, siteName, subClientName)
                    .Select(x => new PackageVM
                    {
                        Id = x.Id,
                        Description = x.FkImportPackageGroup.Description ?? string.Empty,
                        PackageIdCosmos = x.PackageIdCosmos,
                        TrackingNumber = x.TrackingNumber,
                        Carrier = x.Carrier,
                        ServiceType = x.ServiceType,
                        PackageContainerType = x.PackageContainerType,
                        Cost = x.Cost + (x.FkExtraServiceCodes != null ? x.FkExtraServiceCodes.Sum(x => x.Fee) : 0),
                        Charge = x.Charge + (x.FkExtraServiceCodes != null ? x.FkExtraServiceCodes.Sum(x => x.Fee) : 0),
                        WeightInOunces = x.WeightInOunces,
                        Width = x.Width,
                        Length = x.Length,
                        Height = x.Height,
                        ShipDate = x.ShipDate,
                        Zpl = x.Zpl,
                        OutputLabelType = x.OutputLabelType,
                        Base64Label = x.Base64Label,
                        FkImportPackageGroupId = x.FkImportPackageGroupId,
                        LocalCreateDateCosmos = x.LocalCreateDateCosmos
                    });
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"GetUnmanifestedPackages failed: {ex.Message}.");
                // Callers get null, not an empty query, when building the query fails, and must
                // check for it.
                return null;
            }
        }

        // Left out of the build: written against a data model the data layer does not have (Package.ScanDate,
        // FkPackageBatch, FkManifestGroup, address and delivery columns, ImportPackageGroup.Site and
        // .Client). GetPackageDetailReport (PackageProcessor.Search.cs) is the package detail report.
#if PACKAGE_BATCH_MODEL
        public async Task<IQueryable<PackageDetailVM>> GetPackageDetail(DateTime startDate, DateTime endDate, string siteNames, string subClientNames, ReportsDbContext context)
        {
            try
            {
                // A comma-separated list becomes a filter; a null, empty or whitespace string
                // means no filter on that field. The parts are not trimmed, so "A, B" matches "A"
                // and " B".
                var siteNamesList = !siteNames.IsNullOrEmptyOrWhiteSpace() ? siteNames.Split(",") : new string[0];
                var subClientNamesList = !subClientNames.IsNullOrEmptyOrWhiteSpace() ? subClientNames.Split(",") : new string[0];
                
                // The range covers whole days, from the start of the start date to the end of the
                // end date, so equal dates select a single day.
                var query = packageRepository.GetMany(x => x.ScanDate >= startDate.GetStartOfDay()
                                                           && x.ScanDate <= endDate.GetEndOfDay())
                    .Select(x => new PackageDetailVM
                    {
                        Id = x.Id,
                        FkPackageIdCosmos = x.PackageIdCosmos,
                        PackageBatchId = x.FkPackageBatch != null ? x.FkPackageBatch.Id : 0,
                        SiteName = x.FkPackageBatch != null ? x.FkPackageBatch.Site.Name : x.FkImportPackageGroup.Site.Name,
                        SubClient = x.FkPackageBatch != null ? x.FkPackageBatch.SubClient : x.FkImportPackageGroup.Company,
                        Company = x.FkPackageBatch != null ? x.FkPackageBatch.Client : x.FkImportPackageGroup.Client.Name,
                        ShipDate = x.ShipDate,
                        ReturnToSender = x.ReturnToSender,
                        AddresseeName = x.AddresseeName,
                        AddressLine1 = x.AddressLine1,
                        AddressLine2 = x.AddressLine2,
                        City = x.City,
                        State = x.State,
                        Zipcode = x.Zipcode,
                        TrackingNumber = x.FkManifestGroup == null || x.FkManifestGroup.TrackingNumber == null ? x.TrackingNumber : x.FkManifestGroup.TrackingNumber,
                        Cost = x.Cost,
                        Charge = x.Charge,
                        WeightInOunces = x.WeightInOunces,
                        Width = x.Width ?? 0,
                        Length = x.Length ?? 0,
                        Height = x.Height ?? 0,
                        DeliveryDate = x.DeliveryDate.HasValue ? x.DeliveryDate : null,
                        ReturnTrackingNumber = x.ReturnTrackingNumber,
                        ScanDate = x.ScanDate,
                        Carrier = x.Carrier,
                        ServiceType = x.ServiceType,
                        Zone = x.Zone,
                        Base64Label = x.Base64Label,
                        OutputLabelType = x.OutputLabelType,
                        Latitude = x.Latitude,
                        Longitude = x.Longitude,
                        PackageContainerType = x.PackageContainerType,
                        LocalCreateDateCosmos = (DateTime?)x.LocalCreateDateCosmos
                    });

                // The filters are applied after the projection, so they compare against the
                // resolved site and sub-client names.
                if(siteNamesList.Length > 0)
                    query = query.Where(x => siteNamesList.Contains(x.SiteName));
                if(subClientNamesList.Length > 0)
                    query = query.Where(x => subClientNamesList.Contains(x.SubClient));
                
                return query;
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"GetPackageDetail failed: {ex.Message}.");
                return null;
            }
        }
#endif
    }
}

/*
 * Serves the package screens and reports by passing requests to the package processor, with one
 * action that does more: CreatePackage asks the label processor for a single package and, when
 * that succeeds, writes a Package row with one created event and uploads the decoded label to blob
 * storage. Report actions open a reports database context per request, turn date strings into
 * DateTime through ParseDate, and pass the caller's financial-visibility flag where costs appear.
 * Grid actions hand the processor's result to DevExtreme for the client's paging and filtering.
 * Counts and chart data are returned as typed values, not wrapped results.
 */
using System.Globalization;
using System.Text;
using DaldeZoCore.AzureExtensions.Interfaces;
using DaldeZoCore.Common.Utilities;
using DevExtreme.AspNet.Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models.Package;
using ParcelPrep.Web.Shared.Models;
using ParcelPrep.Web.Shared.Utility;

namespace ParcelPrep.Web.Server.Controllers
{
    /// <summary>
    /// Packages: create one with its label, search, delete, stored labels, dashboard charts, the
    /// EVS count and the reports. Dates arrive in the invariant sortable format, and
    /// site and sub-client lists as one comma-joined value.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("package/[action]")]
    public class PackageController : ControllerBase
    {
        /// <summary>
        /// Read only for the PackageLabelBlob setting, which names the blob location StorePackage
        /// uploads labels to.
        /// </summary>
        private readonly IConfiguration configuration;
        private readonly IFileHelper fileHelper;
        /// <summary>
        /// Used only by CreatePackage, to create the package and its label.
        /// </summary>
        private readonly ILabelProcessor labelProcessor;
        private readonly IPackageProcessor packageProcessor;
        /// <summary>
        /// Used only by StorePackage, to insert the new package row.
        /// </summary>
        private readonly IPackageRepository packageRepository;
        private readonly IReportsDbContextFactory reportsDbContextFactory;
        /// <summary>
        /// Supplies the sub-client whose site, client, id and time zone fill the stored package.
        /// </summary>
        private readonly ISubClientRepository subClientRepository;

        public PackageController(IConfiguration configuration, IFileHelper fileHelper, ILabelProcessor labelProcessor, IPackageProcessor packageProcessor,
            IPackageRepository packageRepository, IReportsDbContextFactory reportsDbContextFactory, ISubClientRepository subClientRepository)
        {
            this.configuration = configuration;
            this.fileHelper = fileHelper;
            this.labelProcessor = labelProcessor;
            this.packageProcessor = packageProcessor;
            this.packageRepository = packageRepository;
            this.reportsDbContextFactory = reportsDbContextFactory;
            this.subClientRepository = subClientRepository;
        }

        [HttpPost]
        public async Task<IActionResult> GetPackageSearch(PackageSearchRequestVM request)
        {
            return this.Ok(await this.packageProcessor.GetPackageSearch(request));
        }

        [HttpPost]
        public async Task<IActionResult> GetPackageSearchResults(PackageSearchRequestVM request)
        {
            return this.Ok(await this.packageProcessor.GetPackageSearchResults(request));
        }

        /// <summary>
        /// The package API answers with the tracking number and the label only, so a created
        /// package is recorded here, and its label stored where DownloadFirstClassPdf reads it.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> CreatePackage(CreatePackageRequest request)
        {
            var result = await this.labelProcessor.CreateSinglePackage(request);
            // Storing happens only when the result succeeded and its data reports success; a null
            // Data compares as not true and skips storing, and the result is returned unchanged
            // either way.
            if (result.Succeeded && result.Data?.IsSuccessful == true)
            {
                // Storing is awaited before the response, so if the insert or the upload throws,
                // the caller gets the exception rather than the created label.
                await this.StorePackage(request, result.Data);
            }

            return this.Ok((object)result);
        }

        [HttpPost]
        public async Task<IActionResult> DeletePackage(DeletePackageRequest request)
        {
            return this.Ok((object)await this.packageProcessor.DeletePackage(request));
        }

        /// <summary>
        /// Returns a bare number rather than a Result, serialized directly as the body.
        /// </summary>
        [HttpGet]
        public async Task<int> GetPackageCountForEvs(string siteName)
        {
            return await this.packageProcessor.GetPackageCountForEvs(siteName);
        }

        [HttpGet]
        public async Task<List<PackageChartDataVM>> GetPackageChartData(string siteName, string subClientName, string startDate, string endDate)
        {
            // Both dates go through ParseDate, so an empty start or end date becomes today.
            return await this.packageProcessor.GetPackageChartData(siteName, subClientName, ParseDate(startDate), ParseDate(endDate));
        }

        [HttpGet]
        public async Task<IActionResult> GetPackageDetailTracking(int packageId)
        {
            return this.Ok((object)await this.packageProcessor.GetTrackingEventsForPackageDetail(packageId));
        }

        /// <summary>
        /// Costs are left out for a user whose role hides financial information.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> GetNestedInvoiceExpenseSummaryByCarrier(string sites, string subClients, string startDate, string endDate)
        {
            // Each report action creates its own context, passes it to the processor and disposes
            // it when the action ends.
            using var context = this.reportsDbContextFactory.CreateDbContext();
            return this.Ok((object)await this.packageProcessor.GetNestedInvoiceExpenseSummaryByCarrier(context, sites, subClients, ParseDate(startDate), ParseDate(endDate), this.User.HideFinancials()));
        }

        [HttpGet]
        public async Task<IActionResult> GetPackageInvoiceExpenseSummary(string sites, string subClients, string startDate, string endDate, string carrier, DataSourceLoadOptions loadOptions)
        {
            // The using var ends only with the action, so the context is still open while
            // LoadAsync applies the grid options to the processor's result.
            using var context = this.reportsDbContextFactory.CreateDbContext();
            // The carrier narrows the rows, and the financials flag is passed here too, as for the
            // nested summary.
            var packages = await this.packageProcessor.GetPackageInvoiceExpenseSummary(context, sites, subClients, ParseDate(startDate), ParseDate(endDate), carrier, this.User.HideFinancials());
            return this.Ok(await DataSourceLoader.LoadAsync(packages, loadOptions));
        }

        [HttpGet]
        public async Task<IActionResult> GetPackageDeliverySummaryByCarrier(string site, string subClient, string startDate, string endDate, bool useAcceptanceScan)
        {
            using var context = this.reportsDbContextFactory.CreateDbContext();
            return this.Ok((object)await this.packageProcessor.GetPackageDeliverySummaryByCarrier(context, site, subClient, ParseDate(startDate), ParseDate(endDate), useAcceptanceScan));
        }

        [HttpGet]
        public async Task<IActionResult> GetPackageDeliverySummaryByServiceType(string site, string subClient, string carrier, string startDate, string endDate, bool useAcceptanceScan)
        {
            using var context = this.reportsDbContextFactory.CreateDbContext();
            return this.Ok((object)await this.packageProcessor.GetPackageDeliverySummaryByServiceType(context, site, subClient, carrier, ParseDate(startDate), ParseDate(endDate), useAcceptanceScan));
        }

        [HttpGet]
        public async Task<IActionResult> GetPackageDeliverySummaryDetailsByServiceType(string site, string subClient, string carrier, string serviceType, string startDate, string endDate, bool useAcceptanceScan, DataSourceLoadOptions loadOptions)
        {
            using var context = this.reportsDbContextFactory.CreateDbContext();
            var packages = await this.packageProcessor.GetPackageDeliverySummaryDetailsByServiceType(context, site, subClient, carrier, serviceType, ParseDate(startDate), ParseDate(endDate), useAcceptanceScan);
            return this.Ok(await DataSourceLoader.LoadAsync(packages, loadOptions));
        }

        [HttpGet]
        public async Task<IActionResult> DownloadFirstClassPdf(int sqlId)
        {
            return this.Ok((object)await this.packageProcessor.DownloadFirstClassPdf(sqlId));
        }

        /// <summary>
        /// An empty value (a date the client left null) is today.
        /// </summary>
        private static DateTime ParseDate(string value)
        {
            // Null, empty or whitespace-only values take this branch, e.g. an empty endDate yields
            // today at local midnight.
            if (string.IsNullOrWhiteSpace(value))
            {
                return DateTime.Today;
            }

            // The current culture is tried first; a string it rejects is parsed with the invariant
            // culture, which throws a FormatException if that fails too, so an unreadable date
            // ends the request with an error rather than a default.
            return DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out var date)
                ? date
                : DateTime.Parse(value, CultureInfo.InvariantCulture);
        }

        private async Task StorePackage(CreatePackageRequest request, CreatePackageResponse response)
        {
            // The sub-client is found by the request's consolidation facility, which is also
            // stored as SubClientName.
            var subClient = await this.subClientRepository.GetCurrentSubClient(request.ClientConsolidationFacility);
            // A null Base64 becomes an empty string, so the label decodes to zero bytes and an
            // empty blob is uploaded rather than failing here.
            var label = Convert.FromBase64String(response.Base64 ?? string.Empty);
            // The comparison ignores case, so zpl or Zpl also count; only then are the label bytes
            // decoded as UTF-8 text into Zpl.
            var isZpl = string.Equals(response.OutputLabelType, "ZPL", StringComparison.OrdinalIgnoreCase);
            // One UTC timestamp is reused for the ship-date fallback, both create dates, the local
            // date and the event, so all of them agree.
            var now = DateTime.UtcNow;
            // Charge starts equal to Cost. Weight arrives in ounces, and pounds are rounded to two
            // places, e.g. 40 oz gives 2.50 and 25 oz gives 1.5625, stored as 1.56; a missing
            // weight or measurement becomes 0. A sub-client id of 0 or less is stored as a null
            // foreign key. The ship date falls back to the current UTC date and is stored as a
            // yyyy-MM-dd string.
            await this.packageRepository.InsertAsync(new Package
            {
                PackageIdCosmos = response.PackageId,
                TrackingNumber = response.TrackingNumber,
                Carrier = response.Carrier,
                ServiceType = response.ServiceType,
                Cost = response.Cost,
                Charge = response.Cost,
                CustomerReferenceNumber = response.CustomerReferenceNumber,
                CustomerReferenceNumber2 = request.CustomerReferenceNumber2,
                OutputLabelType = response.OutputLabelType,
                Base64Label = response.Base64,
                Zpl = isZpl ? Encoding.UTF8.GetString(label) : null,
                ClientName = subClient.FkSite?.FkClient?.Name,
                SiteName = subClient.FkSite?.Name,
                SubClientName = request.ClientConsolidationFacility,
                FkSubClientId = subClient.Id > 0 ? subClient.Id : null,
                BusinessRuleType = request.BusinessRuleType,
                ProcessingCategory = request.ProcessingCategory?.ToString(),
                PackageContainerType = request.PackageContainerType,
                WeightInOunces = request.Weight ?? 0,
                WeightInPounds = Math.Round((request.Weight ?? 0) / 16m, 2),
                Length = request.LengthMeasurement ?? 0,
                Width = request.WidthMeasurement ?? 0,
                Height = request.HeightMeasurement ?? 0,
                Girth = request.GirthMeasurement ?? 0,
                IsOrmd = request.IsOrmd,
                IsPoBox = request.IsPoBox,
                ToIsResidential = request.ToIsResidential,
                Machinable = request.Machinable.ToString(),
                ShipDate = (request.ShipDateSelection ?? now).ToString("yyyy-MM-dd"),
                InsuredAmount = request.InsuredAmount,
                PriceOptions = request.PriceOptions,
                AddressHygieneType = request.AddressHygieneType,
                ApiRevision = request.ApiRevision,
                FromName = request.FromName,
                FromFirm = request.FromFirm,
                FromAddressLine1 = request.FromAddressLine1,
                FromAddressLine2 = request.FromAddressLine2,
                FromCity = request.FromCity,
                FromState = request.FromState,
                FromZip5 = request.FromZip5,
                FromZip4 = request.FromZip4,
                FromPhone = request.FromPhone,
                ToName = request.ToName,
                ToFirm = request.ToFirm,
                ToAddressLine1 = request.ToAddressLine1,
                ToAddressLine2 = request.ToAddressLine2,
                ToCity = request.ToCity,
                ToState = request.ToState,
                ToZip5 = request.ToZip5,
                ToZip4 = request.ToZip4,
                ToPhone = request.ToPhone,
                ToEmailAddress = request.ToEmailAddress,
                CreateDateUtc = now,
                CreateDateUtcCosmos = now,
                LocalCreateDateCosmos = TimeZoneUtility.GetLocalTimeFromUTC(now, subClient.TimeZone),
                // A package whose label was made counts as processed, as search and the reports read it.
                FkPackageEvents = new List<PackageEvent>
                {
                    new PackageEvent { PackageIdCosmos = response.PackageId, Type = "CREATED", Status = "PROCESSED", Source = "WEB", Description = "Label created", CreateDateUtc = now }
                },
            });
            // The upload follows the insert, so a failed upload leaves the row already saved. The
            // blob name is the package id plus the lowercased label type, e.g. id abc with type
            // PDF gives abc.pdf, and the stream is disposed when the method ends.
            using var stream = new MemoryStream(label);
            await this.fileHelper.UploadStreamToBlobAsync(stream, this.configuration["PackageLabelBlob"], $"{response.PackageId}.{response.OutputLabelType?.ToLower()}");
        }
    }
}

/*
 * Turns package operations into HTTP calls and browser downloads. Search, create and delete POST a
 * request model and read a Result from the body; counts, chart data, tracking and summaries GET
 * with query strings, while two summary methods build an absolute URI and return a DevExpress grid
 * data source that fetches on demand. Label downloads ask PrintLabelClient for a PDF stream, and
 * the private Download step hands a successful stream to a named JavaScript function; a failed
 * result downloads nothing.
 */
using DevExpress.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using ParcelPrep.Web.Client.Internal;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.Package;
using ParcelPrep.Web.Shared.Models;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Client
{
    /// <summary>
    /// Client for the package endpoints: search, create, delete, label downloads, reports and
    /// dashboard charts. Dates travel in the invariant sortable form, names URL encoded, and lists
    /// as one comma-joined value, like the other clients.
    /// </summary>
    public class PackageManager
    {
        private readonly HttpClient httpClient;
        /// <summary>
        /// Used only by Download, to pass a stream to JavaScript.
        /// </summary>
        private readonly IJSRuntime jsRuntime;
        /// <summary>
        /// Used only to make the grid data source URIs absolute.
        /// </summary>
        private readonly NavigationManager navigationManager;
        /// <summary>
        /// Source of the PDF streams behind all three label downloads.
        /// </summary>
        private readonly PrintLabelClient printLabelClient;

        public PackageManager(HttpClient httpClient, IJSRuntime jsRuntime, NavigationManager navigationManager, PrintLabelClient printLabelClient)
        {
            this.httpClient = httpClient;
            this.jsRuntime = jsRuntime;
            this.navigationManager = navigationManager;
            this.printLabelClient = printLabelClient;
        }

        public async Task<Result<PackageSearchResultVM>> GetPackageSearch(PackageSearchRequestVM request)
        {
            var response = await httpClient.PostAsJsonAsync("package/GetPackageSearch", request);
            return await response.Content.ReadFromJsonAsync<Result<PackageSearchResultVM>>();
        }

        /// <summary>
        /// Posts the same request model as GetPackageSearch but reads back a plain list of simple
        /// rows instead of the full search result.
        /// </summary>
        public async Task<Result<List<PackageSearchSimpleResultVM>>> GetPackageSearchResults(PackageSearchRequestVM request)
        {
            var response = await httpClient.PostAsJsonAsync("package/GetPackageSearchResults", request);
            return await response.Content.ReadFromJsonAsync<Result<List<PackageSearchSimpleResultVM>>>();
        }

        /// <summary>
        /// Posts to package/CreatePackage; the label carried in the response can then go to
        /// DownloadPdfFromZpl.
        /// </summary>
        public async Task<Result<CreatePackageResponse>> GetSinglePackageResponse(CreatePackageRequest request)
        {
            var response = await httpClient.PostAsJsonAsync("package/CreatePackage", request);
            return await response.Content.ReadFromJsonAsync<Result<CreatePackageResponse>>();
        }

        /// <summary>
        /// Deletion is a POST carrying the request model, not an HTTP DELETE.
        /// </summary>
        public async Task<Result<DeletePackageResponse>> DeletePackage(DeletePackageRequest request)
        {
            var response = await httpClient.PostAsJsonAsync("package/DeletePackage", request);
            return await response.Content.ReadFromJsonAsync<Result<DeletePackageResponse>>();
        }

        /// <summary>
        /// Returns a bare count rather than a Result, so any failure surfaces as an exception from
        /// GetFromJsonAsync.
        /// </summary>
        public async Task<int> GetPackageCountForEvs(string siteName)
        {
            return await httpClient.GetFromJsonAsync<int>($"package/GetPackageCountForEvs?siteName={Uri.EscapeDataString(siteName ?? string.Empty)}");
        }

        public async Task<List<PackageChartDataVM>> GetPackageChartData(string siteName, string subClientName, DateTime startDate, DateTime endDate)
        {
            // Dates use the sortable pattern yyyy-MM-ddTHH:mm:ss with no zone offset, and names
            // are escaped, so a site called North & South is sent as North%20%26%20South.
            return await httpClient.GetFromJsonAsync<List<PackageChartDataVM>>(
                $"package/GetPackageChartData?siteName={Uri.EscapeDataString(siteName ?? string.Empty)}&subClientName={Uri.EscapeDataString(subClientName ?? string.Empty)}&startDate={startDate:s}&endDate={endDate:s}");
        }

        public async Task<Result<List<PackageDetailEventsVM>>> GetPackageDetailTracking(int packageId)
        {
            return await httpClient.GetFromJsonAsync<Result<List<PackageDetailEventsVM>>>($"package/GetPackageDetailTracking?packageId={packageId}");
        }

        public async Task<Result<List<NestedInvoiceExpenseSummaryByCarrierVM>>> GetNestedInvoiceExpenseSummaryByCarrier(string sites, string subClients, DateTime? startDate, DateTime? endDate)
        {
            // The dates are nullable here: a null date interpolates as an empty string, leaving
            // startDate= with no value. Escaping turns a joined list such as A,B into A%2CB.
            return await httpClient.GetFromJsonAsync<Result<List<NestedInvoiceExpenseSummaryByCarrierVM>>>(
                $"package/GetNestedInvoiceExpenseSummaryByCarrier?sites={Uri.EscapeDataString(sites ?? string.Empty)}&subClients={Uri.EscapeDataString(subClients ?? string.Empty)}&startDate={startDate:s}&endDate={endDate:s}");
        }

        public object GetPackageInvoiceExpenseSummary(string sites, string subClients, DateTime? startDate, DateTime? endDate, string carrier)
        {
            // ToAbsoluteUri resolves the relative path against the app's base URI, because the
            // data source is handed a full Uri of its own.
            var uri = navigationManager.ToAbsoluteUri(
                $"package/GetPackageInvoiceExpenseSummary?sites={Uri.EscapeDataString(sites ?? string.Empty)}&subClients={Uri.EscapeDataString(subClients ?? string.Empty)}&startDate={startDate:s}&endDate={endDate:s}&carrier={carrier}");
            // No request is made here; the grid calls the endpoint itself when it loads, pages,
            // sorts or filters.
            return new GridDevExtremeDataSource<PackageInvoiceExpenseSummaryVM>(httpClient, uri);
        }

        public async Task<Result<List<PackageDeliverySummaryVM>>> GetPackageDeliverySummaryByCarrier(string site, string subClient, DateTime? startDate, DateTime? endDate, bool useAcceptanceScan)
        {
            // The bool is written with its ToString, so the query carries True or False.
            return await httpClient.GetFromJsonAsync<Result<List<PackageDeliverySummaryVM>>>(
                $"package/GetPackageDeliverySummaryByCarrier?site={Uri.EscapeDataString(site ?? string.Empty)}&subClient={Uri.EscapeDataString(subClient ?? string.Empty)}&startDate={startDate:s}&endDate={endDate:s}&useAcceptanceScan={useAcceptanceScan}");
        }

        public async Task<Result<List<PackageDeliverySummaryVM>>> GetPackageDeliverySummaryByServiceType(string site, string subClient, string carrier, DateTime? startDate, DateTime? endDate, bool useAcceptanceScan)
        {
            // Narrows the by-carrier summary to one carrier's service types; the carrier goes into
            // the query as given.
            return await httpClient.GetFromJsonAsync<Result<List<PackageDeliverySummaryVM>>>(
                $"package/GetPackageDeliverySummaryByServiceType?site={Uri.EscapeDataString(site ?? string.Empty)}&subClient={Uri.EscapeDataString(subClient ?? string.Empty)}&carrier={carrier}&startDate={startDate:s}&endDate={endDate:s}&useAcceptanceScan={useAcceptanceScan}");
        }

        public object GetPackageDeliverySummaryDetailsByServiceType(string site, string subClient, string carrier, string serviceType, DateTime? startDate, DateTime? endDate, bool useAcceptanceScan)
        {
            var uri = navigationManager.ToAbsoluteUri(
                $"package/GetPackageDeliverySummaryDetailsByServiceType?site={Uri.EscapeDataString(site ?? string.Empty)}&subClient={Uri.EscapeDataString(subClient ?? string.Empty)}&carrier={carrier}&serviceType={serviceType}&startDate={startDate:s}&endDate={endDate:s}&useAcceptanceScan={useAcceptanceScan}");
            // As with the invoice summary grid, the detail rows are fetched later by the grid
            // through this URI, not by this method.
            return new GridDevExtremeDataSource<PackageDeliverySummaryDetailsVM>(httpClient, uri);
        }

        /// <summary>
        /// The stored label of a package, as the server renders it to PDF.
        /// </summary>
        public async Task DownloadStoredLabel(int packageId)
        {
            // Only the package id is sent; the stream comes from what the server has stored for
            // that package.
            var result = await printLabelClient.GetLabelStreamFirstClass(packageId);
            await Download(result, $"{packageId}.pdf");
        }

        public async Task DownloadPDFByZpl(string zpl, string trackingNumber, string packageContainerType)
        {
            // The ZPL text and container type go to PrintLabelClient, and the tracking number
            // names the file, so tracking number 123 yields 123.pdf.
            var result = await printLabelClient.GetLabelStream(zpl, packageContainerType);
            await Download(result, $"{trackingNumber}.pdf");
        }

        public async Task DownloadPdfFromZpl(CreatePackageResponse response, string packageContainerType)
        {
            // The response's Base64 value is passed as the zpl argument, and its tracking number
            // names the file.
            await DownloadPDFByZpl(response.Base64, response.TrackingNumber, packageContainerType);
        }

        private async Task Download(Result<Stream> result, string fileName)
        {
            // On a failed result the method returns without invoking JavaScript or raising an
            // error.
            if (result.Succeeded)
            {
                // The using disposes the stream reference after the awaited interop call returns.
                using var streamRef = new DotNetStreamReference(result.Data);
                // The JavaScript function is found by this name, with the file name first and the
                // stream reference second; renaming or reordering either side breaks all three
                // downloads.
                await jsRuntime.InvokeVoidAsync("downloadFileFromStream", fileName, streamRef);
            }
        }
    }
}

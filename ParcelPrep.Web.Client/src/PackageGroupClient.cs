using Microsoft.JSInterop;
using ParcelPrep.Web.Domain.Models;
using System.Net.Http.Json;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Client
{
    /// <summary>
    /// Client class for handling package group operations including imports, downloads, and group management
    /// </summary>
    public class PackageGroupClient
    {
        /// <summary>
        /// HTTP client for making API requests
        /// </summary>
        private readonly HttpClient httpClient;

        /// <summary>
        /// JavaScript runtime for interacting with browser APIs
        /// </summary>
        private readonly IJSRuntime JS;

        /// <summary>
        /// Initializes a new instance of the PackageGroupClient class
        /// </summary>
        /// <param name="httpClient">The HTTP client to use for API requests</param>
        /// <param name="jsruntime">JavaScript runtime for browser interactions</param>
        public PackageGroupClient(HttpClient httpClient, IJSRuntime jsruntime)
        {
            this.httpClient = httpClient;
            JS = jsruntime;
        }

        /// <summary>
        /// Retrieves a list of package imports for a specific subclient
        /// Gets all import groups associated with the specified subclient name
        /// </summary>
        /// <param name="subclientName">The name of the subclient to retrieve imports for</param>
        /// <returns>A result containing a list of import package groups</returns>
        public async Task<Result<List<ImportPackageGroupVM>>> GetPackageImports(string subclientName)
        {
            // The subclient name is URL encoded in the query string. The status code
            // is not checked, so an error response is parsed as a Result and may throw or yield
            // null.
            return await (await httpClient.GetAsync($"Group/GetImportPackageGroups?subclientName={Uri.EscapeDataString(subclientName ?? string.Empty)}")).Content.ReadFromJsonAsync<Result<List<ImportPackageGroupVM>>>();
        }

        /// <summary>
        /// Retrieves Excel file headers and column information from a client's uploaded spreadsheet
        /// </summary>
        /// <param name="form">The transform Excel form containing file information</param>
        /// <returns>A result containing the transform Excel response with header information</returns>
        public async Task<Result<TransformExcelResponse>> GetHeadersFromClientFile(TransformExcel form)
        {
            // No status check is made; the body is always read as a Result, so an error response
            // without that shape may throw or give null.
            HttpResponseMessage response = await httpClient.PostAsJsonAsync("/Group/ProcessExcelHeaders", form);
            return await response.Content.ReadFromJsonAsync<Result<TransformExcelResponse>>();
        }

        /// <summary>
        /// Imports a group of packages based on the provided import package group view model
        /// </summary>
        /// <param name="form">The import package group view model containing package data</param>
        /// <returns>A result indicating success or failure of the package import operation</returns>
        public async Task<Result> ImportPackages(ImportPackageGroupVM form)
        {
            // The response body is read whatever the status code, so the server's Result reports
            // success or failure.
            var response = await httpClient.PostAsJsonAsync($"/Group/ImportPackages", form);
            return await response.Content.ReadFromJsonAsync<Result>();
        }

        /// <summary>
        /// Downloads a template file of the specified type for package import operations
        /// </summary>
        /// <param name="type">The type of template to download, also used as the file extension</param>
        /// <returns>A result indicating success or failure of the template download operation</returns>
        public async Task<IResult> DownloadTemplateAsync(string type)
        {
            // The type goes into the query string as given, with no encoding.
            var httpResponse = await httpClient.GetAsync($"Group/DownloadImportTemplate?type=" + type);

            if (httpResponse.IsSuccessStatusCode)
            {
                // The stream is handed to the browser through a stream reference so the JavaScript
                // function can read it; the using disposes it once the awaited call returns.
                using var streamRef = new DotNetStreamReference(stream: httpResponse.Content.ReadAsStream());

                // The type is used as both the query value and the extension, so "xlsx" produces
                // ImportPackageTemplate.xlsx.
                await JS.InvokeVoidAsync("downloadFileFromStream", "ImportPackageTemplate" + "." + type, streamRef);
                return Result.Success();
            }

            return Result.Fail();
        }

        /// <summary>
        /// Deletes a package import group by its unique identifier
        /// Removes the specified import group from the system
        /// </summary>
        /// <param name="id">The unique identifier of the package import group to delete</param>
        /// <returns>A result indicating success or failure of the deletion operation</returns>
        public async Task<IResult> DeletePackageImportGroupId(int id)
        {
            var response = await httpClient.DeleteAsync($"Group/DeleteImportPackageGroup/{id}");
            if (response.IsSuccessStatusCode)
            {
                // Even on a success status the body's own Result is returned, so the server can
                // still report a failed delete.
                return await response.Content.ReadFromJsonAsync<Result>();
            }

            // Only non-success status codes reach this message; a failure from the server's body
            // is passed back unchanged above.
            return Result.Fail("Could not delete package import group");
        }

        /// <summary>
        /// Downloads error file for a specific package import group
        /// Retrieves and downloads a file containing error records from the specified import operation
        /// </summary>
        /// <param name="ImportPackageGroupId">The unique identifier of the package import group</param>
        /// <returns>A result indicating success or failure of the error file download</returns>
        public async Task<IResult> DownloadErrorFile(int ImportPackageGroupId)
        {
            var httpResponse = await httpClient.GetAsync($"Group/DownloadImportPackageGroupErrors?importPackageGroupId={ImportPackageGroupId}");

            if (httpResponse.IsSuccessStatusCode)
            {
                // The reference is disposed when this block ends, which is only after the awaited
                // JavaScript call has finished with the stream.
                using var streamRef = new DotNetStreamReference(stream: httpResponse.Content.ReadAsStream());

                // The file name carries the local time down to the second on the 24-hour clock. For
                // example 03:05:09 on 7 April 2024 gives Errored_Packages_04072024030509.xlsx.
                await JS.InvokeVoidAsync("downloadFileFromStream","Errored_Packages_" + DateTime.Now.ToString("MMddyyyyHHmmss") +".xlsx", streamRef);
                return Result.Success();
            }

            return Result.Fail();
        }

        /// <summary>
        /// Retrieves all events associated with a specific package import group
        /// </summary>
        /// <param name="importPackageGroupId">The unique identifier of the package import group</param>
        /// <returns>A result containing a list of import package group events</returns>
        public async Task<Result<List<ImportPackageGroupEventsVM>>> GetGroupEvents(int importPackageGroupId)
        {
            // As with the import list, the status code is not checked before the body is read as a
            // Result.
            return await (await httpClient.GetAsync($"Group/GetGroupEvents?importPackageGroupId={importPackageGroupId}")).Content.ReadFromJsonAsync<Result<List<ImportPackageGroupEventsVM>>>();
        }

        /// <summary>
        /// Downloads a ZIP file containing all files associated with a specific import package group
        /// Provides a bulk download option for all group-related files
        /// </summary>
        /// <param name="importPackageGroupId">The unique identifier of the package import group</param>
        /// <param name="filename">The name to save the downloaded ZIP file as</param>
        /// <returns>A result indicating success or failure of the ZIP file download</returns>
        public async Task<IResult> DownloadImportPackageGroupZip(int importPackageGroupId, string filename)
        {
            var httpResponse = await httpClient.GetAsync($"Group/DownloadImportPackageGroupZip?importPackageGroupId={importPackageGroupId}");

            if (httpResponse.IsSuccessStatusCode)
            {
                using var streamRef = new DotNetStreamReference(stream: httpResponse.Content.ReadAsStream());

                // The caller's file name is used unchanged, so it must already include any
                // extension.
                await JS.InvokeVoidAsync("downloadFileFromStream", filename, streamRef);
                return Result.Success();
            }

            return Result.Fail();
        }

        /// <summary>
        /// Retrieves the 'Download File Age Limit' value from configuration via API.
        /// </summary>
        public async Task<IResult<decimal>> GetDownloadAgeLimit()
        {
            var response = await httpClient.GetAsync("Group/GetDownloadAgeLimit");
            // A non-success status is turned into a failure here instead of reading the body,
            // which might not be a Result payload.
            if (!response.IsSuccessStatusCode)
                return Result<decimal>.Fail("Could not retrieve download age limit");
            // The API wraps the value in its own Result; a success status code alone does not mean
            // the lookup succeeded, so Succeeded is checked next.
            var result = await response.Content.ReadFromJsonAsync<Result<decimal>>();
            if (result != null && result.Succeeded)
                return Result<decimal>.Success(result.Data);
            // An empty message is sent when the body is null or the failed result carries no
            // messages, so callers always get a failure with some string.
            return Result<decimal>.Fail(result?.Messages?.FirstOrDefault() ?? string.Empty);
        }
    }
}

/*
 * Gets shipping label PDFs from the server and wraps them as streams for the browser. One path
 * posts base64 ZPL together with a container type to a conversion endpoint, and the other
 * downloads a stored first-class PDF by package id. Both return a Result holding a MemoryStream
 * over the returned bytes. The reference methods wrap that stream in a DotNetStreamReference for
 * JS interop. An error status, an unsuccessful result or a null body each becomes a failed result
 * with a fixed message.
 */
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared.Models;
using DaldeZoCore.Common.Models;
using Microsoft.JSInterop;
using System.IO;

namespace ParcelPrep.Web.Client.Internal
{
    public class PrintLabelClient
    {
        private readonly HttpClient httpClient;

        private readonly IJSRuntime jsRuntime;

        public PrintLabelClient(HttpClient httpClient, IJSRuntime jsRuntime)
        {
            this.httpClient = httpClient;
            this.jsRuntime = jsRuntime;
        }

        public async Task<Result<Stream>> GetLabelStream(string base64Zpl, string packageContainerType)
        {
            var request = new DownloadPdfFromZplRequest()
            {
                Base64ZPL = base64Zpl,
                PackageContainerType = packageContainerType
            };

            var response = await httpClient.PostAsJsonAsync($"Label/DownloadPdfForZpl", request);

            if (!response.IsSuccessStatusCode)
            {
                return Result<Stream>.Fail("Label generation failed.");
            }

            // A null body skips the check below and fails in the final conditional.
            var result = await response.Content.ReadFromJsonAsync<Result<byte[]>>();

            if (result != null && !result.Succeeded)
            {
                return Result<Stream>.Fail("Label generation failed.");
            }

            // The stream is built over the byte array returned in the response, so the whole PDF
            // is held in memory.
            return result != null && result.Succeeded
                ? Result<Stream>.Success(new MemoryStream(result.Data))
                : Result<Stream>.Fail("Label generation failed.");
        }

        public async Task<Result<Stream>> GetLabelStreamFirstClass(int packageId)
        {
            var response = await httpClient.GetAsync($"package/DownloadFirstClassPdf?sqlid={packageId}");

            if (!response.IsSuccessStatusCode)
            {
                return Result<Stream>.Fail("Label generation failed.");
            }

            // The PDF bytes come from the FileContents of the returned download response, not
            // straight from Data.
            var result = await response.Content.ReadFromJsonAsync<Result<BaseDownloadResponse>>();

            if (result != null && !result.Succeeded)
            {
                return Result<Stream>.Fail("Label generation failed.");
            }

            return result != null && result.Succeeded
            ? Result<Stream>.Success(new MemoryStream(result.Data.FileContents))
            : Result<Stream>.Fail("Label generation failed.");
        }

        /// <summary>
        /// Any failure message from GetLabelStream is replaced by "Could not retrieve PDF"; on
        /// success the stream is wrapped so JS can read it.
        /// </summary>
        public async Task<Result<DotNetStreamReference>> GetLabelStreamReference(string base64Zpl, string packageContainerType)
        {
            var result = await GetLabelStream(base64Zpl, packageContainerType);

            return result.Succeeded
                ? Result<DotNetStreamReference>.Success(new DotNetStreamReference(result.Data))
                : Result<DotNetStreamReference>.Fail("Could not retrieve PDF");
        }
        public async Task<Result<DotNetStreamReference>> GetLabelStreamReferenceForPackage(int id)
        {
            var result = await GetLabelStreamFirstClass(id);

            return result.Succeeded
                ? Result<DotNetStreamReference>.Success(new DotNetStreamReference(result.Data))
                : Result<DotNetStreamReference>.Fail("Could not retrieve PDF");
        }
    }
}

/*
 * Uploads carrier markup files to the server and saves downloaded ones in the browser. Upload
 * posts the form as JSON and returns the server's Result<int>. Download fetches a Result carrying
 * the file's bytes and name. It wraps the bytes in a stream and passes that stream through
 * IJSRuntime to a page script. Both paths begin with a slash, so they resolve from the host root
 * of the HttpClient's base address rather than below any path the base address has.
 */
using ParcelPrep.Web.Domain.Models;
using System;
using System.IO;
using System.Net.Http.Json;
using System.Threading.Tasks;
using DaldeZoCore.Common.Models;
using Microsoft.JSInterop;

namespace ParcelPrep.Web.Client
{
    public class CarrierMarkupClient
    {
        private readonly HttpClient httpClient;
        private readonly ILogger<CarrierMarkupClient> logger;
        private readonly IJSRuntime JS;

        public CarrierMarkupClient(HttpClient httpClient, ILogger<CarrierMarkupClient> logger, IJSRuntime jS)
        {
            this.httpClient = httpClient;
            this.logger = logger;
            JS = jS;
        }

        public async Task<Result<int>> UploadCarrierMarkupFileRequest(CarrierMarkupVM rateForm)
        {
            var response = await httpClient.PostAsJsonAsync("/CarrierMarkup/UploadCarrierMarkupFile", rateForm);
            return await response.Content.ReadFromJsonAsync<Result<int>>();
        }

        /// <summary>
        /// A non-success status returns Fail without reading the body. Success is returned only
        /// after the awaited JavaScript call has finished.
        /// </summary>
        public async Task<IResult> CarrierMarkupDownload(string fileName)
        {
            var response = await httpClient.GetAsync($"/CarrierMarkup/CarrierMarkupDownloadFile?fileName={fileName}");
            IResult result;
            if (response.IsSuccessStatusCode)
            {
                // A successful response should carry a non-null Result whose Data holds the
                // file. A null body or null Data is reported as a failed result.
                var clientDownload = await response.Content.ReadFromJsonAsync<Result<BaseDownloadResponse>>();
                if (clientDownload?.Data?.FileContents == null)
                {
                    return Result.Fail();
                }
                var ms = new MemoryStream(clientDownload.Data.FileContents);
                // The using disposes the stream reference when the method returns. By then the
                // awaited JavaScript call has already received the stream.
                using var streamRef = new DotNetStreamReference(stream: ms);
                // Calls the script function named downloadFileFromStream, passing the file name
                // from the response and the stream reference.
                await JS.InvokeVoidAsync("downloadFileFromStream", clientDownload.Data.FileName, streamRef);
                result = Result.Success();
            }
            else
            {
                result = Result.Fail();
            }
            return result;
        }
    }
}

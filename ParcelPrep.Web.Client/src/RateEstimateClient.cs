/*
 * Wraps the server's rate estimate endpoints for the web client. Most methods send one HTTP
 * request and deserialize the response body into a Result wrapper. The two download methods also
 * hand the file bytes to browser JavaScript through IJSRuntime. Requests that carry a body are
 * sent as JSON, and lookups pass their ids or names in the query string. Calls share no state
 * beyond the injected HttpClient and JS runtime.
 */
using Microsoft.JSInterop;
using ParcelPrep.Web.Domain.Models;
using System.IO;
using System.Net.Http.Json;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Client
{
    public class RateEstimateClient
    {
        private HttpClient httpClient;
        private readonly IJSRuntime JS;

        public RateEstimateClient(HttpClient httpClient, IJSRuntime jS)
        {
            this.httpClient = httpClient;
            this.JS = jS; 
        }
        /// <summary>
        /// Posts the request as JSON and returns the server's Result&lt;int&gt;. The body is read
        /// whatever the status code, so an error response must still contain Result-shaped JSON to
        /// deserialize.
        /// </summary>
        public async Task<Result<int>> RateEstimateRequest(RateEstimateRequest rateEstimateRequest)
        {
            var response = await this.httpClient.PostAsJsonAsync($"/RateEstimate/RateEstimateRequest", rateEstimateRequest);
            return await response.Content.ReadFromJsonAsync<Result<int>>();
        }

        public async Task<IResult> RateEstimateDownload(RateEstimateDownloadRequest rateEstimateRequest)
        {
            var response = await this.httpClient.GetAsync($"/RateEstimate/RateEstimateDownload?RateEstimateGroupId={rateEstimateRequest.RateEstimateGroupId}");

            // The body is read only on a success status; any other status returns a failed result
            // without touching the content.
            if (response.IsSuccessStatusCode)
            {
                var result = await response.Content.ReadFromJsonAsync<Result<BaseDownloadResponse>>();

                // Wraps the downloaded bytes in a memory stream so DotNetStreamReference can pass
                // them to JavaScript under the file name the server supplied.
                var filestream = new MemoryStream(result.Data.FileContents);
                // The using declaration disposes the stream reference when the method returns,
                // which is after the awaited interop call has finished.
                using var streamRef = new DotNetStreamReference(stream: filestream);
                await JS.InvokeVoidAsync("downloadFileFromStream", result.Data.FileName, streamRef);
                
                return Result.Success();
            }
            else
                return Result.Fail();
        }

        public async Task<IResult> RateEstimateTemplateDownload()
        {
            var response = await this.httpClient.GetAsync($"/RateEstimate/RateEstimateTemplateDownload");

            if (response.IsSuccessStatusCode)
            {
                var result = await response.Content.ReadFromJsonAsync<Result<byte[]>>();

                // Unlike RateEstimateDownload, the server sends only the bytes here, so the file
                // name the browser receives is fixed on the client.
                var filestream = new MemoryStream(result.Data);
                using var streamRef = new DotNetStreamReference(stream: filestream);
                await JS.InvokeVoidAsync("downloadFileFromStream", "RateEstimate-Template.xlsx", streamRef);

                return Result.Success();
            }
            else
                return Result.Fail();
        }

        public async Task<Result<List<RateEstimateEventsVM>>> ViewRateEstimateGroupEvents(int fkRateEstimateGroupId)
        {
            var response = await this.httpClient.GetAsync($"/RateEstimate/ViewEvents?groupId={fkRateEstimateGroupId}");
            return await response.Content.ReadFromJsonAsync<Result<List<RateEstimateEventsVM>>>();
        }

        public async Task<Result<SingleRateResponse>> SingleRateRequest(ParcelPrep.Web.Domain.Models.RateEstimates.SingleRateEstimateRequest request)
        {
            var response = await httpClient.PostAsJsonAsync($"/RateEstimate/SingleRateRequest", request);
            return await response.Content.ReadFromJsonAsync<Result<SingleRateResponse>>();
        }

        public async Task<IResult<List<RateEstimateManagementGridVM>>> ViewRateEstimateGroup(string name)
        {
            // The name is URL encoded so characters such as '&' or '#' in it stay part of the value.
            var response = await this.httpClient.GetAsync("/RateEstimate/ViewRateEstimateGroups?subClientName=" + Uri.EscapeDataString(name ?? string.Empty));
            return await response.Content.ReadFromJsonAsync<Result<List<RateEstimateManagementGridVM>>>();
        }

        public async Task<Result<TransformExcelResponse>> GetHeadersFromClientFile (TransformExcel form)
        {
            var response = await this.httpClient.PostAsJsonAsync($"/RateEstimate/ProcessExcelHeaders", form);
            return await response.Content.ReadFromJsonAsync<Result<TransformExcelResponse>>();
        }
    }
}

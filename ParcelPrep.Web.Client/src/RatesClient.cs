/*
 * Gives the web client typed calls to the server's rate endpoints: fetch by active group, insert,
 * update, delete, two file uploads and a template download. Each create, read, update and delete
 * call maps to one HTTP verb and returns the Result deserialized from the body. The template
 * download instead streams the raw response to browser JavaScript.
 */
using Microsoft.JSInterop;
using ParcelPrep.Web.Domain.Models;
using System.Net.Http.Json;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Client
{
    public class RatesClient
    {
        private HttpClient httpClient;
        private readonly IJSRuntime JS;

        public RatesClient(HttpClient httpClient, IJSRuntime jS)
        {
            this.httpClient = httpClient;
            JS = jS;
        }

        public async Task<Result<List<RateVM>>> GetRates(int activeGroupId)
        {
            // A path without a leading slash resolves against the HttpClient base address
            // including its path, while the upload paths starting with "/" resolve from the host
            // root. The two forms give the same URL only when the base address has no path.
            var response = await this.httpClient.GetAsync($"Rate/GetRates?activeGroupId={activeGroupId}");
            return await response.Content.ReadFromJsonAsync<Result<List<RateVM>>>();
        }

        public async Task<Result<int>> InsertRate(RateVM vm)
        {
            var response = await this.httpClient.PostAsJsonAsync($"Rate/InsertRate", vm);
            return await response.Content.ReadFromJsonAsync<Result<int>>();
        }

        public async Task<Result> UpdateRate(RateVM vm)
        {
            var response = await httpClient.PutAsJsonAsync($"Rate/UpdateRate", vm);
            return await response.Content.ReadFromJsonAsync<Result>();
        }

        public async Task<Result<int>> UploadRateFileRequest(RateUpload rateForm)
        {
            var response = await this.httpClient.PostAsJsonAsync($"/Rate/UploadRateFile", rateForm);
            return await response.Content.ReadFromJsonAsync<Result<int>>();
        }

        public async Task<Result<int>> UploadContainerRates (ContainerRateUpload form)
        {
            var response = await this.httpClient.PostAsJsonAsync($"/Rate/ContainerRateUpload", form);
            return await response.Content.ReadFromJsonAsync<Result<int>>();
        }

        public async Task<Result> DeleteRate(int id)
        {
            var response = await httpClient.DeleteAsync($"Rate/DeleteRate/{id}");
            return await response.Content.ReadFromJsonAsync<Result>();
        }

        public async Task<IResult> DownloadTemplateAsync()
        {
            var response = await this.httpClient.GetAsync("Rate/DownloadImportTemplate");

            if (response.IsSuccessStatusCode)
            {
                // The response body is passed on as a stream with no Result wrapper, so the
                // template is not copied into a byte array here. The reference is disposed when
                // the method returns.
                using var streamRef = new DotNetStreamReference(stream: response.Content.ReadAsStream());
                await JS.InvokeVoidAsync("downloadFileFromStream", "RateImportTemplate.xlsx", streamRef);
                return Result.Success();
            }
            else
                return Result.Fail();
        }
    }
}

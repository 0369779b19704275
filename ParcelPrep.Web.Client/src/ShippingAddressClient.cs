/*
 * Gives client-side access to the server's shipping address endpoints: a multipart file upload, a
 * default address lookup, a template download, insert, update, delete and an existence check. Most
 * methods send one request and deserialize a Result from the body. The upload builds a multipart
 * form from an already opened file stream plus two text fields. The template download passes the
 * raw response stream to browser JavaScript.
 */
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using ParcelPrep.Web.Client.Internal;
using ParcelPrep.Web.Domain.Models;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Client
{
    public class ShippingAddressClient
    {
        private HttpClient httpClient;
        private ClientManager _clientClient;
        private readonly IJSRuntime JS;

        public ShippingAddressClient(HttpClient httpClient, IJSRuntime jS)
        {
            this.httpClient = httpClient;
            JS = jS;
        }

        public async Task<Result<bool>> UploadShippingAddressFileRequest(StreamContent _current, IBrowserFile _currentFile, ShippingAddressUpload form)
        {
            // Disposing the multipart content at the end of the method also disposes the parts
            // added to it, including the caller's stream content, so _current cannot be reused
            // after this call.
            using var content = new MultipartFormDataContent();

            _current.Headers.ContentType = MediaTypeHeaderValue.Parse("multipart/form-data");

            // AddedBy, ClientName and FileToProcess are the form field names the server receives,
            // and the file part also carries the browser file's name.
            content.Add(new StringContent(form.AddedBy), "AddedBy");
            content.Add(new StringContent(form.ClientName), "ClientName");
            content.Add(_current, "FileToProcess", _currentFile.Name);

            var response = await this.httpClient.PostAsync($"/ShippingAddress/UploadShippingAddressFile", content);
            return await response.Content.ReadFromJsonAsync<Result<bool>>();
        }

        /// <summary>
        /// A null clientName is sent as an empty value, because Uri.EscapeDataString throws on
        /// null.
        /// </summary>
        public async Task<Result<ShippingAddressVM>> GetDefaultShippingAddress(string clientName)
        {
            // clientName is URL encoded before it is appended.
            var response = await httpClient.GetAsync("ShippingAddress/GetDefaultShippingAddress?clientName=" + Uri.EscapeDataString(clientName ?? string.Empty));
            return await response.Content.ReadFromJsonAsync<Result<ShippingAddressVM>>();
        }

        public async Task<IResult> DownloadTemplateAsync()
        {
            var response = await this.httpClient.GetAsync("ShippingAddress/DownloadImportTemplate");

            if (response.IsSuccessStatusCode)
            {
                // As in the other template downloads, the body is handed on as a stream, and the
                // reference is disposed once the method returns.
                using var streamRef = new DotNetStreamReference(stream: response.Content.ReadAsStream());
                await JS.InvokeVoidAsync("downloadFileFromStream", "ShippingAddressImportTemplate.xlsx", streamRef);
                return Result.Success();
            }
            else
                return Result.Fail();
        }

        public async Task<Result<int>> InsertShippingAddress(ShippingAddressVM shippingAddress)
        {
            var response = await this.httpClient.PostAsJsonAsync($"ShippingAddress/InsertShippingAddress", shippingAddress);
            return await response.Content.ReadFromJsonAsync<Result<int>>();
        }

        public async Task<Result> UpdateShippingAddress(ShippingAddressVM shippingAddress)
        {
            var response = await httpClient.PutAsJsonAsync($"ShippingAddress/UpdateShippingAddress", shippingAddress);
            return await response.Content.ReadFromJsonAsync<Result>();
        }

        public async Task<Result> DeleteShippingAddress(int id)
        {
            var response = await httpClient.DeleteAsync($"ShippingAddress/DeleteShippingAddress/{id}");
            return await response.Content.ReadFromJsonAsync<Result>();
        }

        public async Task<bool> ShippingAddressExists (ShippingAddressVM shippingAddress)
        {
            var response = await httpClient.PostAsJsonAsync($"ShippingAddress/ShippingAddressExists", shippingAddress);
            var result = await response.Content.ReadFromJsonAsync<Result<bool>>();

            // Only the Data flag is returned, so the caller gets the boolean without the Result's
            // success status or messages.
            return result.Data;
        }
    }
}

/*
 * Wraps the SubClient HTTP endpoints for sub-clients, their carrier markups, billing account and
 * site name lookups. Each method sends one request through the injected HttpClient on a relative
 * path and deserializes the JSON body into a Result wrapper. No state is kept between calls, so
 * they can run in any order. Status codes are not inspected, so the outcome comes only from the
 * returned Result.
 */
using ParcelPrep.Web.Domain.Models;
using System.Net.Http.Json;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Client.Internal
{
    public class SubClientManager
    {
        /// <summary>
        /// The relative request paths below resolve against this client's BaseAddress, so the
        /// caller must supply a client that has one set; otherwise each request throws
        /// InvalidOperationException.
        /// </summary>
        private readonly HttpClient _httpClient;

        public SubClientManager(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        /// <summary>
        /// This is to get SubClientList from SubClient entity.
        /// </summary>
        public async Task<Result<List<SubClientVM>>> GetSubClients(int siteId)
        {
            // siteId is an int, so it is interpolated without escaping; for example, 7 gives
            // SubClient/GetSubclients?siteId=7.
            var response = await _httpClient.GetAsync($"SubClient/GetSubclients?siteId={siteId}");
            // If the body is the JSON literal null, this returns null rather than a failed Result;
            // only GetSiteNameBySubClientName guards against that.
            return await response.Content.ReadFromJsonAsync<Result<List<SubClientVM>>>();
        }

        public async Task<Result<SubClientVM>> GetSubClientInfo(int subclientId)
        {
            var response = await _httpClient.GetAsync($"SubClient/GetSubclientInfo?subclientId={subclientId}");
            return await response.Content.ReadFromJsonAsync<Result<SubClientVM>>();
        }

        public async Task<Result<SubClientMarkupVM>> GetSubClientCarrierMarkup(string carrier, string subClientName)
        {
            // The sub-client name is URL encoded; the carrier goes into the query as passed.
            var response = await _httpClient.GetAsync("SubClient/GetSubClientMarkup?carrier=" + carrier + "&subClientName=" + Uri.EscapeDataString(subClientName ?? string.Empty));

            return await response.Content.ReadFromJsonAsync<Result<SubClientMarkupVM>>();
        }

        public async Task<Result<int>> InsertSubClient(SubClientVM vm)
        {
            var response = await _httpClient.PostAsJsonAsync("SubClient/InsertSubClient", vm);
            return await response.Content.ReadFromJsonAsync<Result<int>>();
        }

        public async Task<Result> UpdateSubClient(SubClientVM vm)
        {
            // JsonContent.Create serializes vm into the request body with the content type
            // application/json.
            var json = JsonContent.Create(vm);
            var response = await _httpClient.PutAsync("SubClient/UpdateSubClient", json);
            return await response.Content.ReadFromJsonAsync<Result>();
        }

        public async Task<Result> Publish(SubClientPublishRequest vm)
        {
            var response = await _httpClient.PostAsJsonAsync("SubClient/Publish", vm);
            return await response.Content.ReadFromJsonAsync<Result>();
        }

        public async Task<Result<string>> GetSubClientRecurlyAccount(string subClientName)
        {
            // EscapeDataString throws on null, hence the empty-string fallback, which sends
            // subClientName= with no value; a name like A&B is sent as A%26B, so it stays one
            // parameter.
            var response = await _httpClient.GetAsync("SubClient/GetSubClientRecurlyAccount?subClientName=" + Uri.EscapeDataString(subClientName ?? string.Empty));
            return await response.Content.ReadFromJsonAsync<Result<string>>();
        }

        public async Task<Result<bool>> IsSystemRateEnabled(string subClientName)
        {
            var response = await _httpClient.GetAsync("SubClient/IsSystemRateEnabled?subClientName=" + Uri.EscapeDataString(subClientName ?? string.Empty));
            return await response.Content.ReadFromJsonAsync<Result<bool>>();
        }

        public async Task<Result<int>> AddOrUpdateSubClientMarkup(SubClientMarkupVM vm)
        {
            var response = await _httpClient.PostAsJsonAsync("SubClient/AddOrUpdateSubClientCarrierMarkup", vm);
            return await response.Content.ReadFromJsonAsync<Result<int>>();
        }

        public async Task<Result<string>> GetSiteNameBySubClientName(string subClientName)
        {
            var response = await _httpClient.GetAsync("SubClient/GetSiteNameBySubClientName?subClientName=" + Uri.EscapeDataString(subClientName ?? string.Empty));
            // The fallback turns a null deserialization result into a failure with a fixed
            // message, so this method yields a non-null Result whenever the read itself succeeds.
            return await response.Content.ReadFromJsonAsync<Result<string>>() ?? Result<string>.Fail("Could not retrieve site name");
        }
    }
}

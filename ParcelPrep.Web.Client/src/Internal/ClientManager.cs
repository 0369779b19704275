/*
 * Sends HTTP calls for client records: looking up an id by name, listing, inserting, updating and
 * publishing. Each method makes one request on the injected HttpClient and reads the response body
 * as a Result or Result<T> envelope. Paths without a leading slash resolve relative to the
 * HttpClient base address.
 */
using System.Net.Http.Json;
using Microsoft.Extensions.Logging;
using ParcelPrep.Web.Domain.Models;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Client.Internal
{
    public class ClientManager
    {
        private readonly HttpClient _httpClient;
        private readonly ILogger<ClientManager> _logger;

        public ClientManager(HttpClient httpClient, ILogger<ClientManager> logger)
        {
            _httpClient = httpClient;
            _logger = logger;
        }

        public async Task<int> GetClientIdFromClientName(string clientName)
        {
            // A null name is sent as an empty value. Escaping keeps reserved characters from being
            // read as query syntax; for example, "A&B" goes out as "A%26B".
            var response = await _httpClient.GetAsync($"Client/GetClientIdFromClientName?clientName={Uri.EscapeDataString(clientName ?? string.Empty)}");
            Result<int> result = await response.Content.ReadFromJsonAsync<Result<int>>();

            // Only Data is handed back, so Succeeded and Messages from the envelope go no further
            // than this method.
            return result.Data;
        }

        internal async Task<Result> Publish(ClientPublishRequest vm)
        {
            var response = await _httpClient.PostAsJsonAsync("Client/Publish", vm);
            return await response.Content.ReadFromJsonAsync<Result>();
        }

        internal async Task<Result<List<ClientVM>>> GetClients()
        {
            var response = await _httpClient.GetAsync("Client/GetClients");
            return await response.Content.ReadFromJsonAsync<Result<List<ClientVM>>>();
        }

        internal async Task<Result> UpdateClient(ClientVM vm)
        {
            // PutAsync takes HttpContent, so the view model is wrapped in JsonContent by hand to
            // get the JSON body that PostAsJsonAsync builds for the other calls.
            JsonContent body = JsonContent.Create(vm);
            var response = await _httpClient.PutAsync("Client/UpdateClient", body);
            return await response.Content.ReadFromJsonAsync<Result>();
        }

        internal async Task<Result> InsertClient(ClientVM vm)
        {
            var response = await _httpClient.PostAsJsonAsync($"Client/InsertClient", vm);
            return await response.Content.ReadFromJsonAsync<Result>();
        }
    }
}

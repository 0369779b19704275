/*
 * Wraps the server's binmap endpoints for the client. Each method sends one HTTP request through
 * the injected HttpClient and deserializes the JSON body into a Result, or into a Result carrying
 * BinMapVM data. The paths are relative, so they resolve against the HttpClient's base address.
 * The body is read whatever status code comes back.
 */
using ParcelPrep.Web.Domain.Models;
using System.Net.Http.Json;
using System.Text.Json;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Client
{
    public class BinMapClient
    {
        private readonly HttpClient httpClient;

        public BinMapClient(HttpClient httpClient)
        {
            this.httpClient = httpClient;
        }

        /// <summary>
        /// activeGroupId goes in the query string, so 7 gives binmap/GetBinMaps?activeGroupId=7.
        /// </summary>
        public async Task<Result<List<BinMapVM>>> GetBinMaps(int activeGroupId)
        {
            var response = await httpClient.GetAsync($"binmap/GetBinMaps?activeGroupId={activeGroupId}");
            return await response.Content.ReadFromJsonAsync<Result<List<BinMapVM>>>();
        }

        /// <summary>
        /// Sends the whole list as one JSON array in a single POST.
        /// </summary>
        public async Task<Result> InsertOrUpdateBinMaps(List<BinMapVM> vm)
        {
            var response = await httpClient.PostAsJsonAsync("binmap/InsertOrUpdateBinMaps", vm);
            return await response.Content.ReadFromJsonAsync<Result>();
        }

        public async Task<Result<BinMapVM>> GetBinMap(int id)
        {
            // The id is a path segment, so 3 gives binmap/GetBinMap/3.
            var response = await httpClient.GetAsync($"binmap/GetBinMap/{id}");
            return await response.Content.ReadFromJsonAsync<Result<BinMapVM>>();
        }

        public async Task<Result> DeleteBinMap(int id)
        {
            var response = await httpClient.DeleteAsync($"binmap/DeleteBinMap/{id}");
            return await response.Content.ReadFromJsonAsync<Result>();
        }

        public async Task<Result> UpdateBinMap(BinMapVM vm)
        {
            // Builds the JSON body with JsonContent and sends it with PUT, while bulk insert or
            // update uses POST.
            var c = JsonContent.Create(vm);
            var response = await httpClient.PutAsync("binmap/UpdateBinMap", c);
            return await response.Content.ReadFromJsonAsync<Result>();
        }
    }
}

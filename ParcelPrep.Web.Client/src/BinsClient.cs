/*
 * Wraps the server's bins endpoints for getting, listing, updating, inserting and deleting bins.
 * Each method makes one HTTP call through the injected HttpClient and reads the JSON body as its
 * return value, whatever the status code. GetBin returns a bare BinVM, and the other methods
 * return Result wrappers.
 */
using System.Net.Http;
using System.Net.Http.Json;
using ParcelPrep.Web.Domain.Models;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Client
{
    public class BinsClient
    {
        private readonly HttpClient httpClient;
        private readonly ILogger<BinsClient> logger;

        public BinsClient(HttpClient httpClient, ILogger<BinsClient> logger)
        {
            this.httpClient = httpClient;
            this.logger = logger;
        }

        /// <summary>
        /// The id is a path segment, so 12 gives bins/GetBinById/12. The body is read as a BinVM
        /// with no Result around it.
        /// </summary>
        public async Task<BinVM> GetBin(int id)
        {
            var response = await httpClient.GetAsync($"bins/GetBinById/{id}");
            return await response.Content.ReadFromJsonAsync<BinVM>();
        }

        public async Task<Result<List<BinVM>>> GetAllBinsByActiveGroupId(int activeGroupId)
        {
            // The method name says "by active group", but the server path is GetAllBins with
            // activeGroupId in the query string.
            var response = await httpClient.GetAsync($"bins/GetAllBins?activeGroupId={activeGroupId}");
            return await response.Content.ReadFromJsonAsync<Result<List<BinVM>>>();
        }

        public async Task<Result> UpdateBin(BinVM binEditRequest)
        {
            var c = JsonContent.Create(binEditRequest);
            var response = await httpClient.PutAsync("bins/UpdateBin", c);
            // If the body deserializes to null, a new Result is returned in its place, so callers
            // get an object rather than null.
            return await response.Content.ReadFromJsonAsync<Result>() ?? new Result();
        }

        public async Task<Result> InsertBin(BinVM vm)
        {
            var response = await httpClient.PostAsJsonAsync("bins/InsertBin", vm);
            return await response.Content.ReadFromJsonAsync<Result>();
        }

        public async Task<Result> DeleteBin(int binId)
        {
            // binId goes in the path, so 5 gives bins/DeleteBin/5.
            var response = await httpClient.DeleteAsync($"bins/DeleteBin/{binId}");
            return await response.Content.ReadFromJsonAsync<Result>();
        }
    }
}

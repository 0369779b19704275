/*
 * Typed wrapper over the server's service rule endpoints: list by active group, insert, update and
 * delete. Each sends one request and returns the Result deserialized from the response body.
 */
using ParcelPrep.Web.Domain.Models;
using System.Net.Http.Json;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Client
{
    public class ServiceRuleClient
    {
        private HttpClient httpClient;

        public ServiceRuleClient (HttpClient httpClient)
        {
            this.httpClient = httpClient;
        }

        public async Task<Result<List<ServiceRuleVM>>> GetRules(int activeGroupId)
        {
            var response = await this.httpClient.GetAsync($"ServiceRule/GetRules?activeGroupId={activeGroupId}");
            return await response.Content.ReadFromJsonAsync<Result<List<ServiceRuleVM>>>();
        }

        public async Task<Result<int>> InsertRule(ServiceRuleVM vm)
        {
            var response = await this.httpClient.PostAsJsonAsync($"ServiceRule/InsertRule", vm);
            // Insert returns Result<int>, while update and delete return a plain Result that
            // carries no data.
            return await response.Content.ReadFromJsonAsync<Result<int>>();
        }

        public async Task<Result> UpdateRule(ServiceRuleVM vm)
        {
            var response = await httpClient.PutAsJsonAsync($"ServiceRule/UpdateRule", vm);
            return await response.Content.ReadFromJsonAsync<Result>();
        }

        public async Task<Result> DeleteRule(int id)
        {
            // The id goes in the URL path, giving ServiceRule/DeleteRule/42 for id 42.
            var response = await httpClient.DeleteAsync($"ServiceRule/DeleteRule/{id}");
            return await response.Content.ReadFromJsonAsync<Result>();
        }
    }
}

/*
 * Posts a container search request as JSON to Container/ContainerSearch and returns the server's
 * Result holding the search results, whatever the status code.
 */
using ParcelPrep.Web.Shared.Models;
using System;
using System.Net.Http.Json;
using System.Threading.Tasks;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Client
{
    public class ContainerClient
    {
        private readonly HttpClient httpClient;

        public ContainerClient(HttpClient httpClient)
        {
            this.httpClient = httpClient;
        }

        public async Task<Result<ContainerSearchResultVM>> ContainerSearch(ContainerSearchRequestVM vm)
        {
            var response = await httpClient.PostAsJsonAsync("Container/ContainerSearch", vm);
            return await response.Content.ReadFromJsonAsync<Result<ContainerSearchResultVM>>();
        }
    }
}

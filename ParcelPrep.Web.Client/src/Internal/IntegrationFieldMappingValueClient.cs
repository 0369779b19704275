/*
 * Fetches the integration field mapping values for one order of a sub-client. It sends the order
 * id, base URL, sub-client name and integration type as query parameters and reads the JSON reply
 * into a Result.
 */
using ParcelPrep.Web.Domain.Models.IntegrationConfiguration;
using System.Net.Http.Json;

namespace ParcelPrep.Web.Client.Internal;

public class IntegrationFieldMappingValueClient
{
    private readonly HttpClient httpClient;


    public IntegrationFieldMappingValueClient(HttpClient httpClient)
    {
        this.httpClient = httpClient;
    }

    /// <summary>
    /// Both baseUrl and subClientName must be non-null, because Uri.EscapeDataString throws
    /// ArgumentNullException for a null string.
    /// </summary>
    public async Task<Result<GetIntegrationFieldMappingValueResponse>> GetIntegrationFieldMappingValues(
        int orderId,
        string baseUrl,
        string subClientName,
        DaldeZoCore.ParcelPrepExtensions.Models.Integration.IntegrationType integrationType)
    {
        // The base URL and sub-client name are escaped so any '?', '&' or '#' inside them stays
        // within their own query parameters.
        string queryString = $"orderId={orderId}&baseUrl={Uri.EscapeDataString(baseUrl)}&subClientName={Uri.EscapeDataString(subClientName)}&integrationType={integrationType}";
        var response = await httpClient.GetAsync($"integrationconfiguration/GetIntegrationFieldMappingValuesForSubClientOrder?" +  queryString);
        // A JSON null body is replaced by a new Result, so a completed call does not return null.
        return await response.Content.ReadFromJsonAsync<Result<GetIntegrationFieldMappingValueResponse>>()??new Result<GetIntegrationFieldMappingValueResponse>();
    }
}

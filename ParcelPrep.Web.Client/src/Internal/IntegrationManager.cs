/*
 * Adds, lists, tests and removes integration connections through the IntegrationConnection
 * endpoints on the injected HttpClient, and returns each deserialized Result as it arrives.
 */
namespace ParcelPrep.Web.Client.Internal;
using System.Net.Http.Json;
using ParcelPrep.Web.Domain.Models;
public class IntegrationManager
{
    private readonly HttpClient httpClient;

    public IntegrationManager(HttpClient httpClient)
    {
        this.httpClient = httpClient;
    }

    public async Task<IResult<string>> AddConnection(IntegrationConnectionVM? connection)
    {
        
        var response = await httpClient.PostAsJsonAsync($"IntegrationConnection/ConnectIntegration", connection);
        // No fallback is applied, so a body of JSON null reaches the caller as null.
        return await response.Content.ReadFromJsonAsync<Result<string>>();
    }

    public async Task<IResult<List<IntegrationConnectionVM>>?> GetConnections(string subClientName)
    {
        var response = await httpClient.GetAsync($"IntegrationConnection/GetConnections?subClientName={Uri.EscapeDataString(subClientName ?? string.Empty)}");
        return await response.Content.ReadFromJsonAsync<Result<List<IntegrationConnectionVM>>>();
    }

    public async Task<IResult<bool>> TestConnection(int Id, string baseUrl ="")
    {
        // The id and base URL go into the query as given. When baseUrl is omitted it defaults to
        // an empty string, so the parameter is sent with no value.
        var response = await httpClient.GetAsync($"IntegrationConnection/TestConnection?id={Id}&baseUrl={baseUrl}");
        return await response.Content.ReadFromJsonAsync<Result<bool>>();
    }

    public async Task<IResult<bool>> RemoveConnection(int Id)
    {
        // Removal is requested with a GET carrying the id in the query.
        var response = await httpClient.GetAsync($"IntegrationConnection/RemoveConnection?id={Id}");
        return await response.Content.ReadFromJsonAsync<Result<bool>>();
    }


}

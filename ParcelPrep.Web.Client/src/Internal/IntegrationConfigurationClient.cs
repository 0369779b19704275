/*
 * Calls the server's integration configuration endpoints for sub-clients: one call saves a
 * configuration, and the others read a whole configuration or a single named setting. The base URL
 * lookup is built on the setting read. Requests use relative paths on the injected HttpClient, so
 * its base address picks the server, and each JSON reply is read into a Result wrapper.
 */
using ParcelPrep.Web.Domain.Models.IntegrationConfiguration;
using System.Net.Http.Json;

namespace ParcelPrep.Web.Client.Internal;

public class IntegrationConfigurationClient
{
    private readonly HttpClient httpClient;


    public IntegrationConfigurationClient(HttpClient httpClient)
    {
        this.httpClient = httpClient;
    }


    public async Task<Result<BaseResponse>> SetIntegrationConfigurationForSubClient(IntegrationConfigurationVM integrationConfiguration)
    {
        var response = await httpClient.PostAsJsonAsync($"integrationconfiguration/SetIntegrationConfigurationForSubClient", integrationConfiguration);
        // A body that deserializes to null is replaced by a newly constructed Result, so callers
        // get an object rather than null.
        return await response.Content.ReadFromJsonAsync<Result<BaseResponse>>()??new Result<BaseResponse>();
    }

    public async Task<Result<GetIntegrationConfigurationResponse>> GetIntegrationConfigurationForSubClient(string subClientName, DaldeZoCore.ParcelPrepExtensions.Models.Integration.IntegrationType integrationType)
    {
         // The sub-client name is URL encoded, so '&', '=' or '#' in it do not change the
         // query the server receives.
         var response = await httpClient.GetAsync($"integrationconfiguration/GetIntegrationConfigurationForSubClient?subClientName={Uri.EscapeDataString(subClientName ?? string.Empty)}&integrationType={integrationType}");
        return await response.Content.ReadFromJsonAsync<Result<GetIntegrationConfigurationResponse>>()??new Result<GetIntegrationConfigurationResponse>();
    }

    public async Task<Result<GetIntegrationSettingResponse>> GetIntegrationSettingForSubClient(string subClientName, DaldeZoCore.ParcelPrepExtensions.Models.Integration.IntegrationType integrationType, string setting)
    {
         // The integration type enum is interpolated, so its name from ToString goes into the
         // query.
         var response = await httpClient.GetAsync($"integrationconfiguration/GetIntegrationSetting?subClientName={Uri.EscapeDataString(subClientName ?? string.Empty)}&integrationType={integrationType}&setting={setting}");
        return await response.Content.ReadFromJsonAsync<Result<GetIntegrationSettingResponse>>()??new Result<GetIntegrationSettingResponse>();
    }

    public async Task<string> GetIntegrationBaseUrlForSubClient(string subClientName, DaldeZoCore.ParcelPrepExtensions.Models.Integration.IntegrationType integrationType)
    {
         var response =await GetIntegrationSettingForSubClient(subClientName, integrationType, "BaseUrl");

        // Returns the first value of the "BaseUrl" setting only when both the outer Result and the
        // inner response report success. For example, a successful reply whose setting has no
        // values makes FirstOrDefault yield null, and the method returns an empty string, the same
        // as for any failure.
        return response.Succeeded && response.Data.IsSuccessful? response.Data!.IntegrationSetting!.IntegrationSettingValues.FirstOrDefault()?.Value ?? string.Empty : string.Empty;
    }


    
}

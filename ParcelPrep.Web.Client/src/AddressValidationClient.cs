/*
 * Sends an address to the server's address-validation endpoint as JSON and returns the
 * ProcessAddressResponse it gets back.
 */
using System.Net.Http.Json;
using System.Text.Json;
using DaldeZoCore.Integrations.Models.VerifyConfirm;
using Microsoft.Extensions.Logging;

namespace ParcelPrep.Web.Client
{
  public class AddressValidationClient
  {
    private readonly HttpClient httpClient;
    private readonly ILogger<AddressValidationClient> logger;

    public AddressValidationClient(HttpClient httpClient, ILogger<AddressValidationClient> logger)
    {
      this.httpClient = httpClient;
      this.logger = logger;
    }

    public async Task<ProcessAddressResponse> ProcessAddressAsync(ProcessAddressRequest request)
    {
      var httpResponse = await httpClient.PostAsJsonAsync("addressvalidation/ProcessAddressAsync", request);
      await httpResponse.Content.ReadAsStringAsync();

      // When the response has content it is deserialized, which yields null for a JSON null body;
      // otherwise a new empty response is returned.
      return httpResponse.Content is object
          ? await httpResponse.Content.ReadFromJsonAsync<ProcessAddressResponse>()
          : new ProcessAddressResponse();
    }
  }
}

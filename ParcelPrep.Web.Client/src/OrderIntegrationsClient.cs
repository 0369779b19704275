/*
 * Forwards order-integration work to the server's orderintegrations endpoints: importing orders,
 * reading account names and production locations, adding package charges, recording sync-back
 * reconciliation or errors, and PSV invoice syncing and status. Each method sends one GET or JSON
 * POST through the shared HttpClient and deserializes the body into a Result. It substitutes an
 * empty Result when the body is JSON null or, for the POST methods, when no content is present.
 * Only GetSyncStatusForSubClientAndType catches exceptions; the others let network and JSON errors
 * reach the caller.
 */
using ParcelPrep.Web.Domain.Models.OrderIntegrations;
using System.Threading.Tasks;

using System.Collections.Generic;

using System.Net.Http.Json;
using DaldeZoCore.Common.Models;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;
using System.Net.Http;
using System;

namespace ParcelPrep.Web.Client
{
  public class OrderIntegrationsClient
  {
    private readonly HttpClient httpClient;
    public OrderIntegrationsClient(HttpClient httpClient)
    {
      this.httpClient = httpClient;
    }
    public async Task<Result<IntegrationOrdersResponse>> GetImportOrdersAsync(IntegrationOrdersRequest request)
    {
      var httpResponse = await httpClient.PostAsJsonAsync($"orderintegrations/GetImportOrdersAsync", request);
      return httpResponse.Content is object
          ? await httpResponse.Content.ReadFromJsonAsync<Result<IntegrationOrdersResponse>>() ?? new()
          : new();
    }
    public async Task<Result<List<PsvAccountSyncVM>>> GetAccountNames(IntegrationType type, string subClientName)
    {
      // The enum type is written by its name, and a null sub-client name is sent as an empty
      // value.
      var httpResponse = await httpClient.GetAsync($"orderintegrations/GetAccountNames?type={type}&subClientName={Uri.EscapeDataString(subClientName ?? string.Empty)}");
      return await httpResponse.Content.ReadFromJsonAsync<Result<List<PsvAccountSyncVM>>>() ?? new();
    }

    public async Task<Result<BaseResponse>> AddPackageCharge(AddPackageChargeRequest request)
    {
      var httpResponse = await httpClient.PostAsJsonAsync($"orderintegrations/AddPackageCharge", request);
      return httpResponse.Content is object
          ? await httpResponse.Content.ReadFromJsonAsync<Result<BaseResponse>>() ?? new()
          : new();
    }

    public async Task<Result<BaseResponse>> ReconcileOrderSyncBack(ReconcileOrderSyncBackRequest request)
    {
      var httpResponse = await httpClient.PostAsJsonAsync($"orderintegrations/ReconcileOrderSyncBack", request);
      return httpResponse.Content is object
          ? await httpResponse.Content.ReadFromJsonAsync<Result<BaseResponse>>() ?? new()
          : new();
    }

    public async Task<Result<BaseResponse>> SetSyncBackErrorOccurred(SetSyncBackErrorOccurredRequest request)
    {
      var httpResponse = await httpClient.PostAsJsonAsync($"orderintegrations/SetSyncBackErrorOccurred", request);
      return httpResponse.Content is object
          ? await httpResponse.Content.ReadFromJsonAsync<Result<BaseResponse>>() ?? new()
          : new();
    }

    public async Task<Result<List<string>>> GetProductionLocations(IntegrationType type, string baseUrl, string clientId, string clientSecret)
    {
      // baseUrl and clientSecret go through HttpUtility.UrlEncode, which turns spaces into '+',
      // while clientId is appended as is.
      var httpResponse = await httpClient.GetAsync($"orderintegrations/GetProductionLocations?type={type}&baseUrl={System.Web.HttpUtility.UrlEncode(baseUrl)}&clientId={clientId}&clientSecret={System.Web.HttpUtility.UrlEncode(clientSecret)}");
      return await httpResponse.Content.ReadFromJsonAsync<Result<List<string>>>() ?? new();
    }

    public async Task<Result<PsvSyncStatusResponse>> SyncPsvInvoices(string subClientName)
    {
      var httpResponse = await httpClient.GetAsync($"orderintegrations/SyncPsvInvoices?subClientName={Uri.EscapeDataString(subClientName ?? string.Empty)}");
      return await httpResponse.Content.ReadFromJsonAsync<Result<PsvSyncStatusResponse>>() ?? new();
    }

    public async Task<Result<PsvSyncStatusResponse>> GetSyncStatusForSubClientAndType(PsvSyncStatusRequest request)
    {
      // Covers both the POST and the deserialization, so a network failure and malformed JSON end
      // in the same failed Result.
      try
      {
        var httpResponse = await httpClient.PostAsJsonAsync($"orderintegrations/GetSyncStatusForSubClientAndType", request);
        return httpResponse.Content is object
            ? await httpResponse.Content.ReadFromJsonAsync<Result<PsvSyncStatusResponse>>() ?? new()
            : new();
      }
      catch (System.Exception)
      {
        // Return a failed result to prevent app crashes
        return Result<PsvSyncStatusResponse>.Fail("Failed to retrieve sync status");
      }
    }
  }
}

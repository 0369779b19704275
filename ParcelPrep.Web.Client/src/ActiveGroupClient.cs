/*
 * Wraps the server's ActiveGroup endpoints in typed calls for the Blazor client. Each method sends
 * one request through the shared HttpClient, resolving relative paths against its base address,
 * and deserializes the JSON body into a Result. The copy methods first ask the authentication
 * manager for the current user so the request carries that user's id from its claims. Most readers
 * return an empty Result when the body is JSON null, while GetActiveGlobalGroups returns a
 * DevExtreme grid data source built on an absolute URI instead of making a request.
 */
using DevExpress.Blazor;
using Microsoft.AspNetCore.Components;
using ParcelPrep.Web.Client.Extensions;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Domain.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Security.Claims;
using System.Threading.Tasks;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Client
{
  public class ActiveGroupClient
  {
    private readonly HttpClient httpClient;
    private readonly IAuthenticationManager authorizationManager;
    /// <summary>
    /// Used only to turn the DevExtreme grid path into an absolute URI in GetActiveGlobalGroups.
    /// </summary>
    protected readonly NavigationManager navigationManager;

    public ActiveGroupClient(HttpClient httpClient, IAuthenticationManager authorizationManager, NavigationManager navigationManager)
    {
      this.httpClient = httpClient;
      this.authorizationManager = authorizationManager;
      this.navigationManager = navigationManager;
    }

    public async Task<IResult> Publish(ActiveGroupPublishVM vm)
    {
      // No status check is made; the body is deserialized as a Result whatever the status code.
      var httpResponse = await httpClient.PostAsJsonAsync($"ActiveGroup/Publish", vm);
      return await httpResponse.Content.ReadFromJsonAsync<Result>();
    }

    public async Task<IResult<int>> CopyActiveGroup(int activeGroupId)
    {
      // The user id sent to the server comes from the claims of the principal the authentication
      // manager reports at call time, not from the caller.
      var user = await authorizationManager.CurrentUser();
      var copy = new ActiveGroupCopyRequest
      {
        ActiveGroupId = activeGroupId,
        UserId = user.Claims.GetCurrentUserId()
      };
      var httpResponse = await httpClient.PostAsJsonAsync($"ActiveGroup/CopyActiveGroup", copy);
      return await httpResponse.Content.ReadFromJsonAsync<Result<int>>();
    }
    public async Task<IResult<int>> CopyActiveGroupToSubClient(ActiveGroupSubClientCopy copy)
    {
      var user = await authorizationManager.CurrentUser();
      // Only the id, sub-client name and description are taken from the copy argument; the user id
      // is added here from the current user's claims.
      var model = new ActiveGroupCopyToSubClientRequest
      {
        UserId = user.Claims.GetCurrentUserId(),
        ActiveGroupId = copy.ActiveGroupId,
        SubClientName = copy.SubClientName,
        Description = copy.Description
      };
      var httpResponse = await httpClient.PostAsJsonAsync($"ActiveGroup/CopyActiveGroupToSubClient", model);
      return await httpResponse.Content.ReadFromJsonAsync<Result<int>>();
    }

    public async Task<Result<ActiveGroupVM>> GetActiveGroupById(int Id)
    {
      var httpResponse = await httpClient.GetAsync($"ActiveGroup/GetActiveGroupById?Id={Id}");
      // A JSON null body becomes an empty Result rather than null, so callers can inspect the
      // Result without a null check.
      return await httpResponse.Content.ReadFromJsonAsync<Result<ActiveGroupVM>>() ?? new();
    }
    public async Task<Result<IEnumerable<ActiveGroupGridItem>>> GetActiveGroupsBySite(string type, string siteName)
    {
      // The site name is escaped before it is joined into the query.
      var httpResponse = await httpClient.GetAsync("ActiveGroup/GetActiveGroupsBySite?type=" + type + "&siteName=" + Uri.EscapeDataString(siteName ?? string.Empty));
      return await httpResponse.Content.ReadFromJsonAsync<Result<IEnumerable<ActiveGroupGridItem>>>() ?? new();
    }
    public async Task<Result<IEnumerable<ActiveGroupGridItem>>> GetActiveGroupsByType(string type)
    {
      // The type value is appended unescaped, unlike the names in the sibling queries.
      var httpResponse = await httpClient.GetAsync("ActiveGroup/GetActiveGroupsByType?type=" + type);
      return await httpResponse.Content.ReadFromJsonAsync<Result<IEnumerable<ActiveGroupGridItem>>>() ?? new();
    }
    public object GetActiveGlobalGroups(string type)
    {
      try
      {
        var queryString = $"type={type}";
        var uri = navigationManager.ToAbsoluteUri($"DevExpress/ActiveGlobalGroups?{queryString}");
        // No request is made here; the returned data source carries the HttpClient and URI for
        // later loading.
        return new GridDevExtremeDataSource<ActiveGroupGridItem>(httpClient, uri);
      }
      catch (Exception ex)
      {
        // Failures are only written to the console, and the caller still gets a data source
        // object, built without a client or URI.
        Console.WriteLine(ex.Message.ToString());
        return new GridDevExtremeDataSource<ActiveGroupGridItem>(null);
      }
    }
    public async Task<Result<IEnumerable<ActiveGroupGridItem>>> GetActiveGroupsBySubClient(string type, string subClient)
    {
      var httpResponse = await httpClient.GetAsync("ActiveGroup/GetActiveGroupsBySubClient?type=" + type + "&subClient=" + Uri.EscapeDataString(subClient ?? string.Empty));
      return await httpResponse.Content.ReadFromJsonAsync<Result<IEnumerable<ActiveGroupGridItem>>>() ?? new();
    }
    public async Task<Result<IEnumerable<ActiveGroupGridItem>>> GetActiveGroupsByClient(string type, string client)
    {
      var httpResponse = await httpClient.GetAsync("ActiveGroup/GetActiveGroupsByClient?type=" + type + "&client=" + Uri.EscapeDataString(client ?? string.Empty));
      return await httpResponse.Content.ReadFromJsonAsync<Result<IEnumerable<ActiveGroupGridItem>>>() ?? new();
    }
    public async Task<Result> DeleteActiveGroup(int id)
    {
      var httpResponse = await httpClient.DeleteAsync($"ActiveGroup/DeleteActiveGroup/{id}");
      // The body is deserialized as Result<int> and returned through the Result return type.
      return await httpResponse.Content.ReadFromJsonAsync<Result<int>>() ?? new();
    }


    public async Task<Result<int>> AddActiveGroup(ActiveGroupVM vm)
    {
      var httpResponse = await httpClient.PostAsJsonAsync($"ActiveGroup/AddActiveGroup", vm);
      return await httpResponse.Content.ReadFromJsonAsync<Result<int>>() ?? new();
    }

    public async Task<Result<IEnumerable<ActiveGroupGridItem>>> GetActiveGroupsBySubClients(string type, List<string> subClients)
    {
      // The list is joined with commas before escaping, so the commas travel as %2C: ["A", "B C"]
      // gives subClients=A%2CB%20C. An empty list sends an empty value, and a null list makes
      // string.Join throw before any request.
      var httpResponse = await httpClient.GetAsync("ActiveGroup/GetActiveGroupsBySubClients?type=" + type + "&subClients=" + Uri.EscapeDataString(string.Join(",", subClients)));
      return await httpResponse.Content.ReadFromJsonAsync<Result<IEnumerable<ActiveGroupGridItem>>>() ?? new();
    }
    public async Task<Result<IEnumerable<ActiveGroupGridItem>>> GetActiveGroupsBySites(string type, List<string> sites)
    {
      // Sites are sent the same way as sub-clients: one comma-joined, escaped value.
      var httpResponse = await httpClient.GetAsync("ActiveGroup/GetActiveGroupsBySites?type=" + type + "&sites=" + Uri.EscapeDataString(string.Join(",", sites)));
      return await httpResponse.Content.ReadFromJsonAsync<Result<IEnumerable<ActiveGroupGridItem>>>() ?? new();
    }
  }
}

/*
 * Calls the "webjob/" endpoints through an injected HttpClient. The query methods deserialize the
 * response body into a DateTime or bool. Queueing returns the raw response and logs failures.
 */
using ParcelPrep.Web.Shared.Models;
using System;
using DaldeZoCore.Common.Utilities;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using System.Net;
using ParcelPrep.Web.Domain.Models.Infrastructure;

namespace ParcelPrep.Web.Client
{
  public class WebJobClient
  {
    private readonly HttpClient httpClient;
    private readonly ILogger<WebJobClient> logger;
    public WebJobClient(HttpClient httpClient, ILogger<WebJobClient> logger)
    {
      this.httpClient = httpClient;
      this.logger = logger;
    }

    /// <summary>
    /// This is a time consuming request, as it needs to process every track including
    /// additional gettimeandconfirmation message to retrieve latest CreateDate.
    /// </summary>
    public async Task<DateTime> GetLastCreateDateForCompletedEvsManifest(string siteName)
    {
      // When StringUtility.HasValue rejects siteName, no request is made. DateTime.MaxValue is
      // returned instead, so callers must recognise it as "no date".
      if (StringUtility.HasValue(siteName))
      {
        // Escaping keeps spaces or "&" in a site name from breaking the query; for example, "North
        // & South" becomes "North%20%26%20South".
        var queryParams = $"siteName={Uri.EscapeDataString(siteName ?? string.Empty)}";
        var response = await httpClient.GetAsync("webjob/GetLastCreateDateForCompletedEvsManifest?" + queryParams);
        return await response.Content.ReadFromJsonAsync<DateTime>();
      }
      else
      {
        return DateTime.MaxValue;
      }
    }

    public async Task<HttpResponseMessage> QueueManifestGeneration(string siteName, string userName, DateTime targetDate)
    {
      var request = new EvsMessageRequest() { SiteName = siteName, UserName = userName, TargetDate = targetDate };
      var response = await httpClient.PostAsJsonAsync("webjob/QueueManifestGeneration", request);
      // Only an exact 200 counts as success, so 201 or 204 are logged as errors too. The response
      // is returned either way for the caller to inspect.
      if (response.StatusCode != HttpStatusCode.OK)
      {
        logger.LogError($"Unable to queue manifest generation for site: {siteName}, user: {userName}, date: {targetDate}");
      }
      return response;
    }

    public async Task<bool> WebJobExistsForSite(string siteName, string jobType)
    {
      // A null siteName becomes an empty siteName parameter rather than an exception.
      var queryParams = $"siteName={Uri.EscapeDataString(siteName ?? string.Empty)}&jobType={jobType}";
      var response = await httpClient.GetAsync("webjob/WebJobExistsForSite?" + queryParams);
      return await response.Content.ReadFromJsonAsync<bool>();
    }
  }
}

/*
 * Calls the server's Recurly subscription add-on endpoints to read a sub-client's add-ons, save a
 * set of add-ons, find Recurly accounts by email and list an account's add-ons. None of the
 * methods check the HTTP status. For a null body, the first two return a default Result, while the
 * email and account lookups return null.
 */
using ParcelPrep.Web.Domain.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using DaldeZoCore.Common.Models;
using DaldeZoCore.RecurlyExtensions.Models;

namespace ParcelPrep.Web.Client.Internal;

public class RecurlySubscriptionAddOnClient
{
    private readonly HttpClient httpClient;

    public RecurlySubscriptionAddOnClient(HttpClient httpClient)
    {
        this.httpClient = httpClient;
    }

    public async Task<Result<List<RecurlySubscriptionAddOnVM>>> GetRecurlySubscriptionAddOnsForSubClient(int subClientId)
    {
        var response = await httpClient.GetAsync($"RecurlySubscriptionAddOn/GetRecurlySubscriptionAddOnsForSubClient?subClientId={subClientId}");

        // A null body is replaced by a default Result so that callers always get an object.
        return await response.Content.ReadFromJsonAsync<Result<List<RecurlySubscriptionAddOnVM>>>() ?? new Result<List<RecurlySubscriptionAddOnVM>>();
    }

    public async Task<IResult> AddRecurlySubscriptionAddOns(IEnumerable<RecurlySubscriptionAddOnVM> recurlySubscriptionAddOnVMs)
    {
        // Sends the whole collection as one JSON array in a single PUT.
        var response = await httpClient.PutAsJsonAsync("RecurlySubscriptionAddOn/AddRecurlySubscriptionAddOns", recurlySubscriptionAddOnVMs);

        return await response.Content.ReadFromJsonAsync<Result>() ?? new Result();
    }

    public async Task<IResult<List<RecurlyAccount>>> GetRecurlyAccountByEmail(string email)
    {
        // A null email is sent as an empty value, and escaping keeps characters such as "+" or "@"
        // inside the value.
        var response = await httpClient.GetAsync($"RecurlySubscriptionAddOn/GetRecurlyAccountByEmail?email={Uri.EscapeDataString(email ?? string.Empty)}");

        return await response.Content.ReadFromJsonAsync<Result<List<RecurlyAccount>>>();
    }

    /// <summary>
    /// Returns the deserialized result as is, so a null body gives null.
    /// </summary>
    public async Task<Result<List<RecurlyAddOn>>> GetRecurlyAccountSubscriptions(string accountId)
    {
        var response = await httpClient.GetAsync($"RecurlySubscriptionAddOn/GetRecurlyAccountSubscriptions?accountId={accountId}");

        return await response.Content.ReadFromJsonAsync<Result<List<RecurlyAddOn>>>();
    }
}

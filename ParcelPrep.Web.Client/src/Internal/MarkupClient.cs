/*
 * Inserts, updates and deletes markup rules with POST, PUT and DELETE on the Markup controller. It
 * also asks the server for the next between price and for a validation of a rule, and builds a
 * DevExpress grid data source that loads a group's markups. Replies are read as JSON Result
 * objects.
 */
using DevExpress.Blazor;
using Microsoft.AspNetCore.Components;
using ParcelPrep.Web.Domain.Models.Markup;
using System.Net.Http.Json;

namespace ParcelPrep.Web.Client.Internal
{
    public class MarkupClient
    {
        private HttpClient httpClient;
        private readonly NavigationManager navigationManager;

        public MarkupClient(HttpClient httpClient, NavigationManager navigationManager)
        {
            this.httpClient = httpClient;
            this.navigationManager = navigationManager;
        }

        public async Task<IResult<int>> InsertMarkup(MarkupVM markupVM)
        {
            var response = await httpClient.PostAsJsonAsync($"Markup/Insert", markupVM);
            // Insert, update and delete return whatever the body deserializes to, including null
            // for a JSON null body. The price and validation calls instead substitute a failed
            // Result with a message.
            return await response.Content.ReadFromJsonAsync<Result<int>>();
        }

        public async Task<IResult> UpdateMarkup(MarkupVM markupVM)
        {
            var response = await httpClient.PutAsJsonAsync($"Markup/Update", markupVM);
            return await response.Content.ReadFromJsonAsync<Result>();
        }

        public async Task<IResult> DeleteMarkup(int id)
        {
            var response = await httpClient.DeleteAsync($"Markup/Delete/{id}");
            return await response.Content.ReadFromJsonAsync<Result>();
        }

        /// <summary>
        /// The data source is returned as object so it can be bound to a grid, which loads its rows
        /// through it using this HttpClient. ToAbsoluteUri resolves the relative path against the
        /// app's base URI.
        /// </summary>
        public object GetMarkups(int activeGroupId)
        {
            var uri = navigationManager.ToAbsoluteUri($"Markup/GetMarkups?activeGroupId={activeGroupId}");
            return new GridDevExtremeDataSource<MarkupVM>(httpClient, uri);
        }

        public async Task<IResult<decimal>> NextBetweenPrice(NextBetweenPriceRequest request)
        {
            var response = await httpClient.PostAsJsonAsync($"Markup/NextBetweenPrice", request);
            return await response.Content.ReadFromJsonAsync<Result<decimal>>() ?? Result<decimal>.Fail("Could not retrieve next between price");
        }

        public async Task<IResult<ValidateMarkupResponse>> ValidateMarkup(MarkupVM markup)
        {
            var response = await httpClient.PostAsJsonAsync($"Markup/ValidateMarkup", markup);
            return await response.Content.ReadFromJsonAsync<Result<ValidateMarkupResponse>>() ?? Result<ValidateMarkupResponse>.Fail("Could not validate markup rule");
        }
    }
}

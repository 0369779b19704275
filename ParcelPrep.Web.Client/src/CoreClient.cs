/*
 * Loads the choices for client, site and subclient pickers from the server's core endpoints. The
 * plain list methods read a JSON list and turn a null body into an empty list. The Multi methods
 * call their single-select counterparts and copy each item into a MultiSelectVM. The display
 * selection methods unwrap a Result and give an empty list when it did not succeed.
 */
using System.Net.Http;
using System.Net.Http.Json;
using ParcelPrep.Web.Shared;
using ParcelPrep.Web.Shared.Models;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Client
{
    public class CoreClient
    {
        private readonly HttpClient httpClient;

        public CoreClient(HttpClient httpClient)
        {
            this.httpClient = httpClient;
        }

        public async Task<List<SelectItemVM>> GetClients()
        {
            // The body is read as a bare list with no Result wrapper. This differs from the
            // display selection methods further down.
            var response = await httpClient.GetAsync("core/GetClientSelectView");
            var sites = await response.Content.ReadFromJsonAsync<List<SelectItemVM>>();
            return sites ?? new();
        }

        /// <summary>
        /// A null clientName becomes an empty segment, which gives core/GetSitesByClientName/ with
        /// nothing after the slash.
        /// </summary>
        public async Task<List<SelectItemVM>> GetSites(string clientName)
        {
            // clientName is a path segment and is URL encoded, so reserved characters in it stay
            // part of the value.
            var response = await httpClient.GetAsync($"core/GetSitesByClientName/{Uri.EscapeDataString(clientName ?? string.Empty)}");
            var sites = await response.Content.ReadFromJsonAsync<List<SelectItemVM>>();
            return sites ?? new();
        }

        public async Task<List<MultiSelectVM>> GetSitesMulti(string clientName)
        {
            var data = await GetSites(clientName);
            // Copies each SelectItemVM into a MultiSelectVM field by field. The order from the
            // server is kept.
            // ToList never returns null, so the fallback after it is never used.
            return data.Select(x =>
            {
                return new MultiSelectVM
                {
                    Text = x.Text,
                    Value = x.Value,
                    ParentText = x.ParentText,
                    ParentValue = x.ParentValue
                };
            }).ToList() ?? new ();
        }

        public async Task<List<SelectItemVM>> GetSubclients(string siteNames)
        {
            var response = await httpClient.GetAsync($"core/GetSubclientsForSites/{siteNames}");
            var subclients = await response.Content.ReadFromJsonAsync<List<SelectItemVM>>();
            return subclients ?? new();
        }

        /// <summary>
        /// Makes the same field-by-field copy as GetSitesMulti, here applied to the subclients
        /// returned for the given sites.
        /// </summary>
        public async Task<List<MultiSelectVM>> GetSubclientsMulti(string siteNames)
        {
            var data = await GetSubclients(siteNames);
            return data.Select(x =>
            {
                return new MultiSelectVM
                {
                    Text = x.Text,
                    Value = x.Value,
                    ParentText = x.ParentText,
                    ParentValue = x.ParentValue
                };
            }).ToList() ?? new ();
        }

        public async Task<List<SelectItemVM>> GetSubClientDisplaySelections(List<string> subClients)
        {
            // The names are joined with commas before the whole string is URL encoded. For
            // example, ["A","B"] is sent as subClients=A%2CB. A null list throws from string.Join.
            var response = await httpClient.GetAsync($"core/GetSubClientDisplaySelections?subClients={Uri.EscapeDataString(string.Join(",",subClients))}");
            // A null body becomes a failed Result, so the method returns an empty list instead of
            // reading Data.
            var result = await response.Content.ReadFromJsonAsync<Result<List<SelectItemVM>>>() ?? Result<List<SelectItemVM>>.Fail();
            return result.Succeeded ? result.Data : new ();
        }

        public async Task<List<SelectItemVM>> GetSiteDisplaySelections(List<string> sites)
        {
            // Works the same way as GetSubClientDisplaySelections, with the joined names sent as
            // the sites query value.
            var response = await httpClient.GetAsync($"core/GetSiteDisplaySelections?sites={Uri.EscapeDataString(string.Join(",",sites))}");
            var result = await response.Content.ReadFromJsonAsync<Result<List<SelectItemVM>>>() ?? Result<List<SelectItemVM>>.Fail();
            return result.Succeeded ? result.Data : new ();
        }
    }
}

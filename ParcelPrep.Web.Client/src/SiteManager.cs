/*
 * Queries and updates sites through the server. Three calls send a site name, and for two of them
 * a local date, and read back a DateTime. The remaining calls send site records or publish
 * requests, or fetch sites, and return the Result from the body. The time calls deserialize a bare
 * DateTime rather than a Result wrapper. Every site name is escaped before it goes into the query.
 */
using Microsoft.Extensions.Logging;
using ParcelPrep.Web.Domain.Models;
using System.Globalization;
using System.Net.Http.Json;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Client
{
    public class SiteManager
    {
        private readonly HttpClient httpClient;
        private readonly ILogger<SiteManager> logger;
        public SiteManager(HttpClient httpClient, ILogger<SiteManager> logger)
        {
            this.httpClient = httpClient;
            this.logger = logger;
        }
        /// <summary>
        /// siteName is URL encoded before it is concatenated.
        /// </summary>
        public async Task<DateTime> GetSiteLocalTime(string siteName)
        {
            // A null name becomes an empty string, because Uri.EscapeDataString throws on null. A
            // name such as "A&B" is sent as "A%26B", so the ampersand is not read as the start of
            // another parameter.
            var query = $"siteName=" + Uri.EscapeDataString(siteName ?? string.Empty);

            var response = await httpClient.GetAsync($"site/GetSiteLocalTime?" + query);
            // The body is deserialized directly as a DateTime, so there is no Result to check for
            // failure here.
            return await response.Content.ReadFromJsonAsync<DateTime>();
        }

        /// <summary>
        /// localDate is formatted in the invariant sortable format, which the server parses the
        /// same in any culture, and the site name is URL encoded.
        /// </summary>
        public async Task<DateTime> GetSiteLocalTimeStartOfDayInUtc(string siteName, DateTime localDate)
        {
            // The "s" format yields yyyy-MM-ddTHH:mm:ss with no offset, so the DateTime's Kind is
            // not sent; only the wall-clock value reaches the server.
            var query = $"siteName={Uri.EscapeDataString(siteName ?? string.Empty)}&localDate={localDate.ToString("s", CultureInfo.InvariantCulture)}";
            var response = await httpClient.GetAsync($"site/GetSiteLocalTimeStartOfDayInUtc?" + query);
            return await response.Content.ReadFromJsonAsync<DateTime>();
        }

        /// <summary>
        /// Sends the same query format as the start-of-day call.
        /// </summary>
        public async Task<DateTime> GetSiteLocalTimeEndOfDayInUtc(string siteName, DateTime localDate)
        {
            var query = $"siteName={Uri.EscapeDataString(siteName ?? string.Empty)}&localDate={localDate.ToString("s", CultureInfo.InvariantCulture)}";
            var response = await httpClient.GetAsync($"site/GetSiteLocalTimeEndOfDayInUtc?" + query);
            return await response.Content.ReadFromJsonAsync<DateTime>();
        }

        public async Task<Result> Publish(SitePublishRequest vm)
        {
            var response = await this.httpClient.PostAsJsonAsync($"Site/Publish", vm);
            return await response.Content.ReadFromJsonAsync<Result>();
        }

        public async Task<Result> InsertSite(SiteVM vm)
        {
            var response = await this.httpClient.PostAsJsonAsync($"Site/InsertSite", vm);
            return await response.Content.ReadFromJsonAsync<Result>();
        }

        public async Task<Result> UpdateSite(SiteVM vm)
        {
            // Builds the JSON body explicitly and sends it with PutAsync. This has the same effect
            // as the PutAsJsonAsync calls used by the other update methods.
            var json = JsonContent.Create(vm);
            var response = await httpClient.PutAsync($"Site/UpdateSite", json);
            return await response.Content.ReadFromJsonAsync<Result>();
        }

        public async Task<Result<List<SiteVM>>> GetSites(int clientId)
        {
            var response = await this.httpClient.GetAsync($"Site/GetSites?clientId={clientId}");
            return await response.Content.ReadFromJsonAsync<Result<List<SiteVM>>>();
        }

        public async Task<Result<SiteVM>> GetSiteByIdAsync(int siteId)
        {
            var response = await this.httpClient.GetAsync($"Site/GetSiteByIdAsync?siteId={siteId}");
            return await response.Content.ReadFromJsonAsync<Result<SiteVM>>();
        }
    }
}

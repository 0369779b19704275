/*
 * Manages a sub-client's carrier and order-system connections under IntegrationConnection/{action}
 * and completes the UPS and USPS OAuth sign-ins. The ordinary actions forward to the injected
 * IIntegrationConnectionProcessor and return its result as the 200 body. The two callbacks accept
 * unauthenticated requests. They decode the connection carried in the OAuth scope or state, trade
 * the code for tokens at the carrier's token endpoint using configuration settings, and hand both
 * to the processor. Each step is skipped once an earlier one yields null, and the browser always
 * ends on /secrets, with failures only logged.
 */
using System.Globalization;
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Common.Utilities;

namespace ParcelPrep.Web.Server.Controllers
{
    /// <summary>
    /// A sub-client's carrier and order-system connections, and the carriers' OAuth callbacks
    /// (the settings UpsApis:RedirectUri and UspsApis:RedirectUri point at UpsCallback and UspsCallback).
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("IntegrationConnection/[action]")]
    public class IntegrationConnectionController : ControllerBase
    {
        /// <summary>
        /// Holds the UpsApis and UspsApis sections that ExchangeCodeAsync reads.
        /// </summary>
        private readonly IConfiguration configuration;
        /// <summary>
        /// Supplies the HttpClient used for the token request.
        /// </summary>
        private readonly IHttpClientFactory httpClientFactory;
        private readonly IIntegrationConnectionProcessor integrationConnectionProcessor;
        /// <summary>
        /// The callbacks cannot report failure to the browser, so the log is the only place it
        /// shows.
        /// </summary>
        private readonly ILogger<IntegrationConnectionController> logger;

        public IntegrationConnectionController(IConfiguration configuration, IHttpClientFactory httpClientFactory,
            IIntegrationConnectionProcessor integrationConnectionProcessor, ILogger<IntegrationConnectionController> logger)
        {
            this.configuration = configuration;
            this.httpClientFactory = httpClientFactory;
            this.integrationConnectionProcessor = integrationConnectionProcessor;
            this.logger = logger;
        }

        [HttpPost]
        public async Task<IActionResult> ConnectIntegration(IntegrationConnectionVM connection)
        {
            return this.Ok((object)await this.integrationConnectionProcessor.ConnectIntegration(connection));
        }

        [HttpGet]
        public async Task<IActionResult> GetConnections(string subClientName)
        {
            return this.Ok((object)await this.integrationConnectionProcessor.GetConnections(subClientName));
        }

        [HttpGet]
        public async Task<IActionResult> TestConnection(int id, string baseUrl)
        {
            // A null baseUrl is replaced with an empty string before the processor sees it.
            return this.Ok((object)await this.integrationConnectionProcessor.TestConnection(id, baseUrl ?? string.Empty));
        }

        [HttpGet]
        public async Task<IActionResult> RemoveConnection(int id)
        {
            // Removal is a GET with the id in the query string.
            return this.Ok((object)await this.integrationConnectionProcessor.RemoveConnection(id));
        }

        /// <summary>
        /// The UPS sign-in sends the browser back here with the code, and the connection (base 64
        /// JSON) in scope; the connection is saved with the token and the browser goes back to /secrets.
        /// </summary>
        [AllowAnonymous]
        [HttpGet]
        public async Task<IActionResult> UpsCallback(string code, string scope)
        {
            // The steps chain on null: an unreadable scope skips the token request, and a missing
            // token skips the save, so each failure reaches BackToSecrets as a null result.
            var connection = ReadConnection(scope);
            // UPS uses the ClientId and ClientSecret keys of the UpsApis section.
            var token = connection == null ? null : await this.ExchangeCodeAsync("UpsApis", "ClientId", "ClientSecret", code);
            var result = token == null ? null : await this.integrationConnectionProcessor.ConnectIntegrationWithAccessToken(connection, token);
            return this.BackToSecrets("UPS", result);
        }

        /// <summary>
        /// As UpsCallback, with the connection in state.
        /// </summary>
        [AllowAnonymous]
        [HttpGet]
        public async Task<IActionResult> UspsCallback(string code, string state)
        {
            var connection = ReadConnection(state);
            // USPS reads its id and secret from BYOAClientId and BYOASecret instead of the UPS key
            // names.
            var token = connection == null ? null : await this.ExchangeCodeAsync("UspsApis", "BYOAClientId", "BYOASecret", code);
            var result = token == null ? null : await this.integrationConnectionProcessor.ConnectIntegrationWithAccessTokenUsps(connection, token);
            return this.BackToSecrets("USPS", result);
        }

        private IActionResult BackToSecrets(string carrier, Result<bool> result)
        {
            // A null result means the chain stopped before the processor was called; a result with
            // Succeeded false puts the processor's first message into the log.
            if (result == null || !result.Succeeded)
            {
                this.logger.LogWarning("The {Carrier} sign-in did not connect: {Message}", carrier, result?.Messages?.FirstOrDefault() ?? "no connection or token");
            }

            // LocalRedirect accepts only local URLs, and ~/ resolves against the app's path base.
            // The browser lands on the secrets page whether or not the sign-in connected.
            return this.LocalRedirect("~/secrets");
        }

        private static IntegrationConnectionVM ReadConnection(string base64)
        {
            // The text flows in three steps: spaces back to '+', base 64 decoded to text, then
            // JSON to the view model.
            try
            {
                // A '+' of an unescaped base 64 value arrives as a space.
                return JsonUtility<IntegrationConnectionVM>.Deserialize(StringUtility.ConvertFromFromBase64(base64?.Replace(' ', '+')));
            }
            catch (Exception ex) when (ex is FormatException || ex is JsonException || ex is ArgumentNullException)
            {
                // Only FormatException, JsonException and ArgumentNullException are turned into
                // null; any other exception still propagates.
                return null;
            }
        }

        /// <summary>
        /// Trades the sign-in's code for tokens at the carrier's token endpoint (section:GetTokenUri);
        /// null when refused.
        /// </summary>
        private async Task<GetTokenResponse> ExchangeCodeAsync(string section, string clientIdKey, string secretKey, string code)
        {
            // The form is the standard OAuth 2.0 authorization code grant. redirect_uri must match
            // the one the sign-in used, so it is read from the same RedirectUri setting.
            var form = new Dictionary<string, string>
            {
                ["grant_type"] = "authorization_code", ["code"] = code, ["redirect_uri"] = this.configuration[$"{section}:RedirectUri"],
                ["client_id"] = this.configuration[$"{section}:{clientIdKey}"], ["client_secret"] = this.configuration[$"{section}:{secretKey}"],
            };
            // Entries with null or empty values are left out, so a missing setting omits that
            // field instead of sending it blank. Only the response is disposed here, not the
            // client from the factory.
            using var response = await this.httpClientFactory.CreateClient().PostAsync(this.configuration[$"{section}:GetTokenUri"],
                new FormUrlEncodedContent(form.Where(p => !string.IsNullOrEmpty(p.Value))));
            // On a non-success status the body is logged and null is returned, which ends the
            // callback chain.
            if (!response.IsSuccessStatusCode)
            {
                this.logger.LogWarning("{Section} token request refused: {Body}", section, await response.Content.ReadAsStringAsync());
                return null;
            }

            // The body is read as a loose JsonElement so that absent or null fields can be checked
            // one by one.
            var body = await response.Content.ReadFromJsonAsync<JsonElement>();
            // Text returns null for a missing or JSON-null property and the property's text
            // otherwise, so a number such as 3600 becomes "3600".
            string Text(string name) => body.TryGetProperty(name, out var value) && value.ValueKind != JsonValueKind.Null ? value.ToString() : null;
            // Lifetimes are given in seconds from now: expires_in of 3600 gives an ExpiresAt one
            // hour after DateTime.UtcNow, and an absent field gives null.
            DateTime? In(string name) => Text(name) == null ? null : DateTime.UtcNow.AddSeconds(double.Parse(Text(name), CultureInfo.InvariantCulture));
            // Without an access_token the whole response is treated as a refusal and null is
            // returned.
            return Text("access_token") == null ? null : new GetTokenResponse
            {
                AccessToken = Text("access_token"), ExpiresAt = In("expires_in"), RefreshToken = Text("refresh_token"), RefreshTokenExpiresAt = In("refresh_token_expires_in"),
            };
        }
    }
}

// Stand-in for the maker's common library: the carrier token and shipping clients (UPS, USPS, FedEx).
// Tokens come over HTTP from the OAuth token endpoint the settings name (UpsApis:GetTokenUri,
// FedExApi:GetTokenUri, UspsApis:GetTokenUri); UPS and USPS tokens are kept per sub client in
// <DataFolder>/carrier-tokens/<carrier>/<name>.json.
using System.Globalization;
using System.Text.Json;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Integrations.Interfaces;
using DaldeZoCore.ParcelPrepExtensions.Models.JsonDtos;
using Microsoft.Extensions.Configuration;

namespace DaldeZoCore.Services
{
    /// <summary>
    /// FedEx tokens by client credentials at request.TokenUri (else FedExApi:GetTokenUri). A refused
    /// request gives a response without an access token.
    /// </summary>
    public class FedExTokenProcessor : IFedExTokenProcessor
    {
        private readonly IConfiguration configuration;
        private readonly HttpClient httpClient;

        public FedExTokenProcessor(IConfiguration configuration, HttpClient httpClient)
        {
            this.configuration = configuration;
            this.httpClient = httpClient;
        }

        public async Task<GetTokenResponse> GetToken(GetTokenRequest request)
        {
            var uri = string.IsNullOrEmpty(request.TokenUri) ? this.configuration["FedExApi:GetTokenUri"] : request.TokenUri;
            var (token, _) = await OAuthTokens.RequestAsync(this.httpClient, uri, "client_credentials", request.ClientId, request.ClientSecret, null);
            return token ?? new GetTokenResponse();
        }
    }

    /// <summary>
    /// UPS tokens of sub clients: the saved token while it lasts, else one refreshed with the saved
    /// refresh token, else one by client credentials (the integration's, else UpsApis:ClientId and
    /// UpsApis:ClientSecret). None of these gives a response without an access token. SaveToken keeps
    /// a signed-in token under the integration's type, so a USPS token is read by UspsTokenProcessor.
    /// </summary>
    public class UpsSharedTokenProcessor : IUpsSharedTokenProcessor
    {
        private readonly IConfiguration configuration;
        private readonly HttpClient httpClient;

        public UpsSharedTokenProcessor(IConfiguration configuration, HttpClient httpClient)
        {
            this.configuration = configuration;
            this.httpClient = httpClient;
        }

        public async Task<GetTokenResponse> GetToken(SubClientIntegrationJson integration)
        {
            var saved = await OAuthTokens.ReadAsync(this.configuration, "ups", integration.SubClientName);
            if (saved?.AccessToken != null && saved.AccessTokenExpiresAt > DateTime.UtcNow.AddMinutes(1))
            {
                return OAuthTokens.Response(saved);
            }

            var uri = integration.TokenUri ?? saved?.TokenUri ?? this.configuration["UpsApis:GetTokenUri"];
            var clientId = string.IsNullOrEmpty(integration.ClientId) ? this.configuration["UpsApis:ClientId"] : integration.ClientId;
            var secret = string.IsNullOrEmpty(integration.Secret) ? this.configuration["UpsApis:ClientSecret"] : integration.Secret;
            GetTokenResponse token = null;
            if (saved?.RefreshToken != null && saved.RefreshTokenExpiresAt > DateTime.UtcNow)
            {
                (token, _) = await OAuthTokens.RequestAsync(this.httpClient, uri, "refresh_token", clientId, secret, saved.RefreshToken);
            }

            if (token == null && !string.IsNullOrEmpty(clientId) && !string.IsNullOrEmpty(secret))
            {
                (token, _) = await OAuthTokens.RequestAsync(this.httpClient, uri, "client_credentials", clientId, secret, null);
            }

            if (token == null)
            {
                return new GetTokenResponse();
            }

            await OAuthTokens.WriteAsync(this.configuration, "ups", integration.SubClientName, token, uri);
            return token;
        }

        public async Task SaveToken(SubClientIntegrationJson integration)
        {
            await OAuthTokens.WriteAsync(this.configuration, integration.Type?.ToLowerInvariant() ?? "ups", integration.SubClientName, OAuthTokens.Response(integration), integration.TokenUri ?? this.configuration["UpsApis:GetTokenUri"]);
        }
    }

    /// <summary>
    /// USPS tokens per name: refreshed with the saved refresh token, or, when none is saved, had by
    /// the request's client credentials; stored either way. The endpoint is UspsApis:GetTokenUri,
    /// else request.TokenUri.
    /// </summary>
    public class UspsTokenProcessor : IUspsTokenProcessor
    {
        private readonly IConfiguration configuration;
        private readonly HttpClient httpClient;

        public UspsTokenProcessor(IConfiguration configuration, HttpClient httpClient)
        {
            this.configuration = configuration;
            this.httpClient = httpClient;
        }

        public async Task<IResult<GetTokenResponse>> GetTokenRefreshAndSave(GetTokenRequest request)
        {
            var uri = this.configuration["UspsApis:GetTokenUri"] ?? request.TokenUri;
            var saved = await OAuthTokens.ReadAsync(this.configuration, "usps", request.TokenName);
            var refresh = saved?.RefreshToken != null && saved.RefreshTokenExpiresAt > DateTime.UtcNow;
            var (token, error) = await OAuthTokens.RequestAsync(this.httpClient, uri, refresh ? "refresh_token" : "client_credentials", request.ClientId, request.ClientSecret, refresh ? saved.RefreshToken : null);
            if (token == null)
            {
                return Result<GetTokenResponse>.Fail(error);
            }

            await OAuthTokens.WriteAsync(this.configuration, "usps", request.TokenName, token, uri);
            return Result<GetTokenResponse>.Success(token);
        }
    }

    /// <summary>
    /// USPS locations: the access token must be an unexpired token (JWT) issued for USPS and the
    /// zip code 5 digits; the answer names the post office of that zip code.
    /// </summary>
    public class UspsShippingProcessor : IUSPSShippingProcessor
    {
        public Task<IResult<List<string>>> GetLocations(string zip5, string accessToken)
        {
            JsonElement claims;
            try
            {
                var payload = accessToken.Split('.')[1].Replace('-', '+').Replace('_', '/');
                claims = JsonSerializer.Deserialize<JsonElement>(Convert.FromBase64String(payload.PadRight(payload.Length + ((4 - (payload.Length % 4)) % 4), '=')));
            }
            catch (Exception)
            {
                return Task.FromResult<IResult<List<string>>>(Result<List<string>>.Fail("The access token is not valid."));
            }

            var expires = claims.TryGetProperty("exp", out var exp) && exp.ValueKind == JsonValueKind.Number ? DateTimeOffset.FromUnixTimeSeconds(exp.GetInt64()) : DateTimeOffset.MinValue;
            if (expires < DateTimeOffset.UtcNow || (claims.TryGetProperty("aud", out var audience) && audience.ToString() != "usps"))
            {
                return Task.FromResult<IResult<List<string>>>(Result<List<string>>.Fail("The access token is expired or not issued for USPS."));
            }

            if (zip5 == null || zip5.Length != 5 || !zip5.All(char.IsDigit))
            {
                return Task.FromResult<IResult<List<string>>>(Result<List<string>>.Fail($"'{zip5}' is not a 5-digit zip code."));
            }

            return Task.FromResult<IResult<List<string>>>(Result<List<string>>.Success(new List<string> { $"POST OFFICE {zip5}" }));
        }
    }

    /// <summary>
    /// The OAuth token request and the saved tokens.
    /// </summary>
    internal static class OAuthTokens
    {
        private static readonly JsonSerializerOptions Json = new JsonSerializerOptions { WriteIndented = true };

        /// <summary>
        /// Posts a token request (form); the token, or null and the service's error.
        /// </summary>
        public static async Task<(GetTokenResponse Token, string Error)> RequestAsync(HttpClient httpClient, string tokenUri, string grantType, string clientId, string clientSecret, string refreshToken)
        {
            if (string.IsNullOrEmpty(tokenUri))
            {
                return (null, "No token endpoint is set.");
            }

            var form = new Dictionary<string, string> { ["grant_type"] = grantType };
            foreach (var (name, value) in new[] { ("client_id", clientId), ("client_secret", clientSecret), ("refresh_token", refreshToken) })
            {
                if (!string.IsNullOrEmpty(value))
                {
                    form[name] = value;
                }
            }

            try
            {
                using var response = await httpClient.PostAsync(tokenUri, new FormUrlEncodedContent(form));
                var body = JsonSerializer.Deserialize<JsonElement>(await response.Content.ReadAsStringAsync());
                string Text(string name) => body.ValueKind == JsonValueKind.Object && body.TryGetProperty(name, out var value) && value.ValueKind != JsonValueKind.Null ? value.ToString() : null;
                DateTime? In(string name) => Text(name) == null ? null : DateTime.UtcNow.AddSeconds(double.Parse(Text(name), CultureInfo.InvariantCulture));
                if (!response.IsSuccessStatusCode || Text("access_token") == null)
                {
                    return (null, Text("error_description") ?? Text("error") ?? $"The token request was refused ({(int)response.StatusCode}).");
                }

                return (new GetTokenResponse { AccessToken = Text("access_token"), ExpiresAt = In("expires_in"), RefreshToken = Text("refresh_token"), RefreshTokenExpiresAt = In("refresh_token_expires_in") }, null);
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is JsonException || ex is TaskCanceledException || ex is FormatException)
            {
                return (null, $"The token request failed: {ex.Message}");
            }
        }

        public static GetTokenResponse Response(SubClientIntegrationJson saved)
        {
            return new GetTokenResponse { AccessToken = saved.AccessToken, ExpiresAt = saved.AccessTokenExpiresAt, RefreshToken = saved.RefreshToken, RefreshTokenExpiresAt = saved.RefreshTokenExpiresAt };
        }

        public static async Task<SubClientIntegrationJson> ReadAsync(IConfiguration configuration, string carrier, string name)
        {
            var path = DataFolder.Path(configuration, "carrier-tokens", carrier, (name ?? string.Empty) + ".json");
            return File.Exists(path) ? JsonSerializer.Deserialize<SubClientIntegrationJson>(await File.ReadAllTextAsync(path)) : null;
        }

        /// <summary>
        /// Saves the token; a token without a refresh token keeps the saved one.
        /// </summary>
        public static async Task WriteAsync(IConfiguration configuration, string carrier, string name, GetTokenResponse token, string tokenUri)
        {
            var saved = await ReadAsync(configuration, carrier, name) ?? new SubClientIntegrationJson { SubClientName = name, Type = carrier.ToUpperInvariant() };
            saved.AccessToken = token.AccessToken;
            saved.AccessTokenExpiresAt = token.ExpiresAt;
            saved.RefreshToken = token.RefreshToken ?? saved.RefreshToken;
            saved.RefreshTokenExpiresAt = token.RefreshToken != null ? token.RefreshTokenExpiresAt : saved.RefreshTokenExpiresAt;
            saved.TokenUri = tokenUri;
            await DataFolder.WriteAsync(DataFolder.Path(configuration, "carrier-tokens", carrier, (name ?? string.Empty) + ".json"), JsonSerializer.Serialize(saved, Json));
        }
    }
}

// Stands in for the carriers' OAuth services (UPS, USPS, FedEx): the browser sign-in that returns a code to the
// server's callback, the token endpoint (authorization code, refresh token, client credentials), and the one UPS
// tracking call that IntegrationConnectionProcessor makes to test a saved UPS token.
using System.Collections.Concurrent;
using System.Text.Json.Nodes;

namespace StandInServices
{
    /// <summary>
    /// Maps /carrier/{carrier}/authorize, /carrier/{carrier}/oauth/token and /api/track/v1/details/{number}.
    /// Tokens are RS256 tokens whose subject is the client id the request gave.
    /// </summary>
    public static class CarrierOAuth
    {
        private static readonly Dictionary<string, int> AccessLifetimes = new Dictionary<string, int> { ["ups"] = 14399, ["usps"] = 28799, ["fedex"] = 3599 };
        private static readonly ConcurrentDictionary<string, CarrierCode> Codes = new ConcurrentDictionary<string, CarrierCode>();

        private record CarrierCode(string Carrier, string ClientId, string RedirectUri, DateTime ExpiresUtc);

        public static void MapCarrierOAuth(this WebApplication app)
        {
            var configuration = app.Configuration;
            var signer = app.Services.GetRequiredService<TokenSigner>();
            var baseUrl = (configuration["Issuer"] ?? "http://127.0.0.1:5090/").TrimEnd('/');

            // The code is issued and the browser is sent back at once, with no sign-in or consent
            // page such as the carriers show, so every request that passes these checks is
            // granted.
            app.MapGet("/carrier/{carrier}/authorize", (string carrier, HttpRequest request) =>
            {
                carrier = carrier.ToLowerInvariant();
                var clientId = request.Query["client_id"].ToString();
                var redirectUri = request.Query["redirect_uri"].ToString();
                if (!AccessLifetimes.ContainsKey(carrier) || clientId.Length == 0 || request.Query["response_type"] != "code" || !Requests.IsClientAddress(configuration, redirectUri))
                {
                    return Results.BadRequest("Unknown carrier, missing client_id, response_type not code, or redirect_uri not at a configured client origin (ClientOrigins).");
                }

                // state and scope are read from the raw query so that a '+' of an unescaped base64 value stays a '+',
                // and are escaped on the way back.
                var raw = (request.QueryString.Value ?? string.Empty).TrimStart('?').Split('&').Select(p => p.Split('=', 2)).Where(p => p.Length == 2)
                    .GroupBy(p => p[0]).ToDictionary(g => g.Key, g => Uri.UnescapeDataString(g.First()[1]));
                var code = TokenSigner.NewCode();
                Codes[code] = new CarrierCode(carrier, clientId, redirectUri, DateTime.UtcNow.AddMinutes(5));
                var back = redirectUri + (redirectUri.Contains('?') ? "&" : "?") + "code=" + Uri.EscapeDataString(code);
                foreach (var name in new[] { "state", "scope" })
                {
                    if (raw.TryGetValue(name, out var value))
                    {
                        back += "&" + name + "=" + Uri.EscapeDataString(value);
                    }
                }

                return Results.Redirect(back);
            });

            app.MapPost("/carrier/{carrier}/oauth/token", async (string carrier, HttpContext context) =>
            {
                carrier = carrier.ToLowerInvariant();
                var values = await Requests.ReadParameters(context.Request);
                var clientId = values.Get("client_id");
                if (!AccessLifetimes.ContainsKey(carrier))
                {
                    return Results.NotFound();
                }

                switch (values.Get("grant_type"))
                {
                    case "authorization_code":
                        if (values.Get("code") == null || !Codes.TryRemove(values.Get("code"), out var code) || code.Carrier != carrier || code.ExpiresUtc < DateTime.UtcNow
                            || (clientId ?? code.ClientId) != code.ClientId || (values.Get("redirect_uri") ?? code.RedirectUri) != code.RedirectUri)
                        {
                            return Requests.OAuthError("invalid_grant", "The code is unknown, used, expired or was issued to another client or redirect_uri.");
                        }

                        return Results.Json(Tokens(signer, baseUrl, carrier, code.ClientId, true));
                    case "refresh_token":
                        var refresh = signer.Read(values.Get("refresh_token"), baseUrl + "/carrier/" + carrier);
                        if (refresh == null || (string)refresh["token_use"] != "refresh")
                        {
                            return Requests.OAuthError("invalid_grant", "The refresh token is unknown or expired.");
                        }

                        return Results.Json(Tokens(signer, baseUrl, carrier, (string)refresh["sub"], true));
                    // Any client_id and client_secret are taken as long as both are present; the
                    // carriers check the secret against the registered application and refuse a
                    // wrong one.
                    case "client_credentials":
                        if (clientId == null || values.Get("client_secret") == null)
                        {
                            return Requests.OAuthError("invalid_client", "client_id and client_secret are required.", 401);
                        }

                        return Results.Json(Tokens(signer, baseUrl, carrier, clientId, false));
                    default:
                        return Requests.OAuthError("unsupported_grant_type", "grant_type must be authorization_code, refresh_token or client_credentials.");
                }
            });

            // Any inquiry number is answered as one package with a single label-created activity
            // dated today in UTC, unlike the UPS tracking service, which returns the package's own
            // history or an error for an unknown number.
            app.MapGet("/api/track/v1/details/{inquiryNumber}", (string inquiryNumber, HttpRequest request) =>
            {
                var token = signer.Read(Requests.Bearer(request), baseUrl + "/carrier/ups");
                if (token == null || (string)token["token_use"] != "access")
                {
                    return Results.Json(new { response = new { errors = new[] { new { code = "250002", message = "Invalid Authentication Information." } } } }, statusCode: 401);
                }

                return Results.Json(new
                {
                    trackResponse = new
                    {
                        shipment = new[] { new { inquiryNumber, package = new[] { new { trackingNumber = inquiryNumber, activity = new[] { new { status = new { type = "M", description = "Shipper created a label" }, date = DateTime.UtcNow.ToString("yyyyMMdd") } } } } } }
                    }
                });
            });
        }

        private static JsonObject Tokens(TokenSigner signer, string baseUrl, string carrier, string clientId, bool withRefresh)
        {
            var now = DateTimeOffset.UtcNow;
            var lifetime = AccessLifetimes[carrier];
            JsonObject Token(string use, long expires) => new JsonObject
            {
                ["iss"] = baseUrl + "/carrier/" + carrier, ["sub"] = clientId, ["aud"] = carrier, ["token_use"] = use,
                ["iat"] = now.ToUnixTimeSeconds(), ["exp"] = now.ToUnixTimeSeconds() + expires, ["jti"] = TokenSigner.NewCode()
            };

            var result = new JsonObject
            {
                ["access_token"] = signer.Sign(Token("access", lifetime)),
                ["token_type"] = "Bearer",
                ["expires_in"] = lifetime,
                ["issued_at"] = now.ToUnixTimeMilliseconds().ToString(),
                ["client_id"] = clientId,
                ["status"] = "approved"
            };
            if (withRefresh)
            {
                result["refresh_token"] = signer.Sign(Token("refresh", 60 * 86400));
                result["refresh_token_expires_in"] = 60 * 86400;
                result["refresh_token_issued_at"] = now.ToUnixTimeMilliseconds().ToString();
            }

            return result;
        }
    }
}

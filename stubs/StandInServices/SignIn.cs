// Stands in for the sign-in service (an Auth0 tenant, OpenID Connect): discovery, key set, a plain sign-in form
// at /authorize, the authorization-code token exchange with PKCE, user info and /v2/logout.
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json.Nodes;

namespace StandInServices
{
    /// <summary>
    /// Maps the OpenID Connect endpoints. The user signs in by stating an e-mail, name, role, the client name
    /// and the site and sub-client names (or ALL); the tokens carry them as claims.
    /// </summary>
    public static class SignIn
    {
        public const string RoleClaim = "http://schemas.microsoft.com/ws/2008/06/identity/claims/role";
        private const string SessionCookie = "standin_session";
        private static readonly string[] Roles = { "System Administrator", "Financial User", "Regular", "No Financial Info" };
        private static readonly string[] ForwardedParameters = { "client_id", "redirect_uri", "state", "nonce", "code_challenge", "code_challenge_method", "scope", "audience", "response_mode" };
        private static readonly ConcurrentDictionary<string, AuthorizationCode> Codes = new ConcurrentDictionary<string, AuthorizationCode>();

        private record AuthorizationCode(JsonObject User, Dictionary<string, string> Request, DateTime ExpiresUtc);

        public static void MapSignIn(this WebApplication app)
        {
            var configuration = app.Configuration;
            var signer = app.Services.GetRequiredService<TokenSigner>();
            var issuer = configuration["Issuer"] ?? "http://127.0.0.1:5090/";
            var baseUrl = issuer.TrimEnd('/');

            app.MapGet("/.well-known/openid-configuration", () => Results.Json(new Dictionary<string, object>
            {
                ["issuer"] = issuer,
                ["authorization_endpoint"] = baseUrl + "/authorize",
                ["token_endpoint"] = baseUrl + "/oauth/token",
                ["userinfo_endpoint"] = baseUrl + "/userinfo",
                ["jwks_uri"] = baseUrl + "/.well-known/jwks.json",
                ["end_session_endpoint"] = baseUrl + "/v2/logout",
                ["response_types_supported"] = new[] { "code" },
                ["response_modes_supported"] = new[] { "query", "fragment", "form_post" },
                ["grant_types_supported"] = new[] { "authorization_code" },
                ["subject_types_supported"] = new[] { "public" },
                ["id_token_signing_alg_values_supported"] = new[] { "RS256" },
                ["code_challenge_methods_supported"] = new[] { "S256" },
                ["token_endpoint_auth_methods_supported"] = new[] { "none", "client_secret_post" },
                ["scopes_supported"] = new[] { "openid", "profile", "email" },
                ["claims_supported"] = new[] { "sub", "email", "name", RoleClaim, "clientname", "sitename", "subclientname", "permissions" }
            }));

            app.MapGet("/.well-known/jwks.json", () => Results.Json(new { keys = new[] { signer.Jwk } }));

            app.MapGet("/authorize", (HttpContext context) =>
            {
                var request = context.Request.Query.ToDictionary(q => q.Key, q => q.Value.ToString(), StringComparer.OrdinalIgnoreCase);
                var invalid = CheckRequest(configuration, request);
                if (invalid != null)
                {
                    return invalid;
                }

                // A live session signs in at once, as the real service does; prompt=none without one answers login_required.
                var session = signer.Read(context.Request.Cookies[SessionCookie], baseUrl + "/session");
                if (session != null && request.Get("prompt") != "login")
                {
                    return IssueCode((JsonObject)session["user"].DeepClone(), request);
                }

                if (request.Get("prompt") == "none")
                {
                    return Respond(request, new Dictionary<string, string> { ["error"] = "login_required", ["error_description"] = "Login required", ["state"] = request.Get("state") });
                }

                return Results.Content(FormHtml(request, null), "text/html; charset=utf-8");
            });

            app.MapPost("/authorize", async (HttpContext context) =>
            {
                var form = await context.Request.ReadFormAsync();
                var request = ForwardedParameters.Where(p => form.ContainsKey(p)).ToDictionary(p => p, p => form[p].ToString(), StringComparer.OrdinalIgnoreCase);
                request["response_type"] = "code";
                var invalid = CheckRequest(configuration, request);
                if (invalid != null)
                {
                    return invalid;
                }

                var email = form["email"].ToString().Trim();
                var role = form["role"].ToString();
                var client = form["client"].ToString().Trim();
                // No password is asked for or checked here. Anyone who gives an e-mail with an @,
                // a role from Roles and a client name is signed in. Auth0 instead authenticates
                // the user against a connection such as its password database.
                if (!email.Contains('@') || !Roles.Contains(role) || client.Length == 0)
                {
                    return Results.Content(FormHtml(request, "Enter an e-mail address and a client name, and pick a role."), "text/html; charset=utf-8");
                }

                var user = new JsonObject
                {
                    ["sub"] = UserId(email),
                    ["email"] = email,
                    ["name"] = string.IsNullOrWhiteSpace(form["name"]) ? email : form["name"].ToString().Trim(),
                    [RoleClaim] = role,
                    ["clientname"] = client,
                    ["sitename"] = OrAll(form["site"]),
                    ["subclientname"] = OrAll(form["subclient"])
                };

                var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                var session = signer.Sign(new JsonObject { ["iss"] = baseUrl + "/session", ["iat"] = now, ["exp"] = now + 8 * 3600, ["user"] = user.DeepClone() });
                context.Response.Cookies.Append(SessionCookie, session, new CookieOptions { HttpOnly = true, SameSite = SameSiteMode.Lax, Path = "/" });
                return IssueCode(user, request);
            });

            app.MapPost("/oauth/token", async (HttpContext context) =>
            {
                context.Response.Headers.CacheControl = "no-store";
                var values = await Requests.ReadParameters(context.Request);
                // Only the authorization-code grant is served, and no refresh token is ever
                // returned. Auth0 also serves grants such as refresh_token and client_credentials,
                // and it returns a refresh token when offline access is requested and allowed.
                if (values.Get("grant_type") != "authorization_code")
                {
                    return Requests.OAuthError("unsupported_grant_type", "Only authorization_code is served.");
                }

                if (values.Get("code") == null || !Codes.TryRemove(values.Get("code"), out var code) || code.ExpiresUtc < DateTime.UtcNow)
                {
                    return Requests.OAuthError("invalid_grant", "The code is unknown, used or expired.");
                }

                var request = code.Request;
                // client_secret is never read, even though the discovery document lists
                // client_secret_post. Auth0 rejects a missing or wrong secret from a confidential
                // application at this endpoint.
                if (values.Get("client_id") != request.Get("client_id") || (values.Get("redirect_uri") ?? request.Get("redirect_uri")) != request.Get("redirect_uri"))
                {
                    return Requests.OAuthError("invalid_grant", "client_id or redirect_uri differ from the authorization request.");
                }

                if (request.Get("code_challenge") != null)
                {
                    var verifier = values.Get("code_verifier") ?? string.Empty;
                    var computed = request.Get("code_challenge_method") == "plain" ? verifier : TokenSigner.Base64Url(SHA256.HashData(Encoding.ASCII.GetBytes(verifier)));
                    if (computed != request.Get("code_challenge"))
                    {
                        return Requests.OAuthError("invalid_grant", "The code_verifier does not match the code_challenge.");
                    }
                }

                var permissions = configuration.GetSection("RolePermissions:" + (string)code.User[RoleClaim]).Get<string[]>() ?? Array.Empty<string>();
                var idToken = Claims(code.User, issuer, request.Get("client_id"), permissions);
                if (request.Get("nonce") != null)
                {
                    idToken["nonce"] = request.Get("nonce");
                }

                var accessToken = Claims(code.User, issuer, request.Get("audience") ?? configuration["Audience"] ?? "parcelprep-api", permissions);
                accessToken["azp"] = request.Get("client_id");
                accessToken["scope"] = request.Get("scope") ?? "openid profile email";
                return Results.Json(new
                {
                    access_token = signer.Sign(accessToken),
                    id_token = signer.Sign(idToken),
                    token_type = "Bearer",
                    expires_in = 3600,
                    scope = (string)accessToken["scope"]
                });
            });

            app.MapGet("/userinfo", (HttpRequest request) =>
            {
                var token = signer.Read(Requests.Bearer(request), issuer);
                if (token == null || token["email"] == null)
                {
                    return Results.Json(new { error = "invalid_token" }, statusCode: 401);
                }

                foreach (var name in new[] { "iss", "aud", "iat", "exp", "azp", "scope" })
                {
                    token.Remove(name);
                }

                return Results.Json(token);
            });

            app.MapGet("/v2/logout", (HttpContext context) =>
            {
                context.Response.Cookies.Delete(SessionCookie, new CookieOptions { Path = "/" });
                var returnTo = context.Request.Query["returnTo"].FirstOrDefault() ?? context.Request.Query["post_logout_redirect_uri"].FirstOrDefault();
                if (returnTo != null && Requests.IsClientAddress(configuration, returnTo))
                {
                    return Results.Redirect(returnTo);
                }

                return Results.Content("<!DOCTYPE html><html><body><p>You are signed out.</p></body></html>", "text/html; charset=utf-8");
            });
        }

        private static IResult CheckRequest(IConfiguration configuration, Dictionary<string, string> request)
        {
            // Any non-empty client_id passes here, whereas Auth0 answers an unknown client_id with
            // an error. The redirect_uri is matched against the ClientOrigins setting, not against
            // a client's own list of allowed callback URLs as in Auth0.
            if (request.Get("client_id") == null || !Requests.IsClientAddress(configuration, request.Get("redirect_uri")))
            {
                return Results.BadRequest("client_id is missing or redirect_uri is not an address of a configured client origin (ClientOrigins).");
            }

            // Only response_type=code is served. Auth0 also answers implicit-flow types such as
            // id_token or token when the application allows them.
            if (request.Get("response_type") != "code")
            {
                return Respond(request, new Dictionary<string, string> { ["error"] = "unsupported_response_type", ["state"] = request.Get("state") });
            }

            if (request.Get("code_challenge") != null && (request.Get("code_challenge_method") ?? "plain") is not ("S256" or "plain"))
            {
                return Respond(request, new Dictionary<string, string> { ["error"] = "invalid_request", ["error_description"] = "code_challenge_method must be S256", ["state"] = request.Get("state") });
            }

            return null;
        }

        private static IResult IssueCode(JsonObject user, Dictionary<string, string> request)
        {
            var code = TokenSigner.NewCode();
            Codes[code] = new AuthorizationCode(user, request, DateTime.UtcNow.AddMinutes(5));
            foreach (var old in Codes.Where(c => c.Value.ExpiresUtc < DateTime.UtcNow).Select(c => c.Key).ToList())
            {
                Codes.TryRemove(old, out _);
            }

            return Respond(request, new Dictionary<string, string> { ["code"] = code, ["state"] = request.Get("state") });
        }

        /// <summary>Returns the values to redirect_uri in the query (the default), the fragment or a posted form.</summary>
        private static IResult Respond(Dictionary<string, string> request, Dictionary<string, string> values)
        {
            var pairs = values.Where(v => v.Value != null).ToList();
            var redirectUri = request.Get("redirect_uri");
            if (request.Get("response_mode") == "form_post")
            {
                var inputs = string.Concat(pairs.Select(p => $"<input type=\"hidden\" name=\"{Html(p.Key)}\" value=\"{Html(p.Value)}\"/>"));
                return Results.Content($"<!DOCTYPE html><html><body onload=\"document.forms[0].submit()\"><form method=\"post\" action=\"{Html(redirectUri)}\">{inputs}</form></body></html>", "text/html; charset=utf-8");
            }

            var text = string.Join("&", pairs.Select(p => p.Key + "=" + Uri.EscapeDataString(p.Value)));
            var separator = request.Get("response_mode") == "fragment" ? "#" : redirectUri.Contains('?') ? "&" : "?";
            return Results.Redirect(redirectUri + separator + text);
        }

        private static JsonObject Claims(JsonObject user, string issuer, string audience, string[] permissions)
        {
            var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            var claims = new JsonObject { ["iss"] = issuer, ["aud"] = audience, ["iat"] = now, ["exp"] = now + 3600 };
            foreach (var pair in user)
            {
                claims[pair.Key] = pair.Value?.DeepClone();
            }

            claims["permissions"] = new JsonArray(permissions.Select(p => (JsonNode)p).ToArray());
            return claims;
        }

        /// <summary>The user id in the service's style ("auth0|" and 24 hex digits), the same for the same e-mail.</summary>
        public static string UserId(string email)
        {
            return "auth0|" + Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(email.Trim().ToLowerInvariant())))[..24].ToLowerInvariant();
        }

        private static string OrAll(string value)
        {
            return string.IsNullOrWhiteSpace(value) ? "ALL" : value.Trim();
        }

        private static string Html(string value)
        {
            return HtmlEncoder.Default.Encode(value ?? string.Empty);
        }

        private static string FormHtml(Dictionary<string, string> request, string message)
        {
            var hidden = string.Concat(ForwardedParameters.Where(p => request.Get(p) != null)
                .Select(p => $"<input type=\"hidden\" name=\"{p}\" value=\"{Html(request.Get(p))}\"/>\n"));
            var options = string.Concat(Roles.Select(r => $"<option value=\"{Html(r)}\">{Html(r)}</option>"));
            var error = message == null ? string.Empty : $"<p style=\"color:#b00\">{Html(message)}</p>";
            return $@"<!DOCTYPE html>
<html><head><meta charset=""utf-8""/><title>Sign in</title>
<style>body{{font-family:sans-serif;max-width:26em;margin:3em auto}}label{{display:block;margin:.6em 0 .2em}}input,select{{width:100%;padding:.3em}}button{{margin-top:1em;padding:.4em 1.2em}}</style></head>
<body><h1>Sign in</h1>{error}
<form method=""post"" action=""/authorize"">
{hidden}<label for=""email"">E-mail</label><input id=""email"" name=""email"" type=""email"" required/>
<label for=""name"">Name</label><input id=""name"" name=""name"" type=""text""/>
<label for=""role"">Role</label><select id=""role"" name=""role"">{options}</select>
<label for=""client"">Client</label><input id=""client"" name=""client"" type=""text"" required/>
<label for=""site"">Site</label><input id=""site"" name=""site"" type=""text"" value=""ALL""/>
<label for=""subclient"">Sub-client</label><input id=""subclient"" name=""subclient"" type=""text"" value=""ALL""/>
<button type=""submit"">Sign in</button>
</form></body></html>";
        }
    }
}

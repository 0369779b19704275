// Stands in for the token signing of the sign-in service (Auth0) and the carriers: one RSA key kept in the
// data folder, RS256 JSON Web Tokens signed and checked with it, and the key set it publishes.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace StandInServices
{
    /// <summary>
    /// Signs and checks RS256 tokens with one RSA key, made at the first start and kept in the data folder
    /// so that tokens stay valid across restarts.
    /// </summary>
    public class TokenSigner
    {
        private readonly RSA rsa;

        public TokenSigner(string dataFolder)
        {
            Directory.CreateDirectory(dataFolder);
            var path = Path.Combine(dataFolder, "signing-key.pem");
            this.rsa = RSA.Create(2048);
            if (File.Exists(path))
            {
                this.rsa.ImportFromPem(File.ReadAllText(path));
            }
            else
            {
                File.WriteAllText(path, this.rsa.ExportPkcs8PrivateKeyPem());
            }

            var p = this.rsa.ExportParameters(false);
            this.Kid = Base64Url(SHA256.HashData(p.Modulus.Concat(p.Exponent).ToArray())[..16]);
            this.Jwk = new JsonObject
            {
                ["kty"] = "RSA", ["use"] = "sig", ["alg"] = "RS256", ["kid"] = this.Kid,
                ["n"] = Base64Url(p.Modulus), ["e"] = Base64Url(p.Exponent)
            };
        }

        /// <summary>The key id written in each token's header and in the key set.</summary>
        public string Kid { get; }

        /// <summary>The public key as a JSON Web Key.</summary>
        public JsonObject Jwk { get; }

        /// <summary>Signs the payload as a compact RS256 JSON Web Token.</summary>
        public string Sign(JsonObject payload)
        {
            var header = new JsonObject { ["alg"] = "RS256", ["kid"] = this.Kid, ["typ"] = "JWT" };
            var body = Base64Url(Encoding.UTF8.GetBytes(header.ToJsonString())) + "." + Base64Url(Encoding.UTF8.GetBytes(payload.ToJsonString()));
            var signature = this.rsa.SignData(Encoding.ASCII.GetBytes(body), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            return body + "." + Base64Url(signature);
        }

        /// <summary>
        /// Returns the payload of a token this key signed that has not expired and, when issuer is given,
        /// was issued by it; otherwise null.
        /// </summary>
        public JsonObject Read(string token, string issuer = null)
        {
            try
            {
                var parts = (token ?? string.Empty).Split('.');
                if (parts.Length != 3)
                {
                    return null;
                }

                var signed = this.rsa.VerifyData(Encoding.ASCII.GetBytes(parts[0] + "." + parts[1]), FromBase64Url(parts[2]), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                var payload = JsonNode.Parse(FromBase64Url(parts[1])) as JsonObject;
                if (!signed || payload == null || (long)payload["exp"] < DateTimeOffset.UtcNow.ToUnixTimeSeconds())
                {
                    return null;
                }

                return issuer == null || (string)payload["iss"] == issuer ? payload : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static string Base64Url(byte[] bytes)
        {
            return Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        public static byte[] FromBase64Url(string text)
        {
            var s = text.Replace('-', '+').Replace('_', '/');
            return Convert.FromBase64String(s.PadRight(s.Length + (4 - s.Length % 4) % 4, '='));
        }

        /// <summary>A random value for codes and token ids.</summary>
        public static string NewCode()
        {
            return Base64Url(RandomNumberGenerator.GetBytes(32));
        }
    }

    /// <summary>
    /// Reading of OAuth requests: parameters from a form or a JSON body, client credentials from the Basic
    /// header, and the check that a return address belongs to a known client origin.
    /// </summary>
    public static class Requests
    {
        public static async Task<Dictionary<string, string>> ReadParameters(HttpRequest request)
        {
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (request.HasFormContentType)
            {
                foreach (var pair in await request.ReadFormAsync())
                {
                    values[pair.Key] = pair.Value.ToString();
                }
            }
            else if (request.ContentType?.Contains("json") == true && await JsonNode.ParseAsync(request.Body) is JsonObject json)
            {
                foreach (var pair in json)
                {
                    values[pair.Key] = pair.Value?.ToString();
                }
            }

            var auth = request.Headers.Authorization.ToString();
            if (auth.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                var pair = Encoding.UTF8.GetString(Convert.FromBase64String(auth[6..].Trim())).Split(':', 2);
                values["client_id"] = Uri.UnescapeDataString(pair[0]);
                values["client_secret"] = pair.Length > 1 ? Uri.UnescapeDataString(pair[1]) : null;
            }

            return values;
        }

        public static string Get(this IDictionary<string, string> values, string key)
        {
            return values.TryGetValue(key, out var value) && !string.IsNullOrEmpty(value) ? value : null;
        }

        public static bool IsClientAddress(IConfiguration configuration, string address)
        {
            var origins = configuration.GetSection("ClientOrigins").Get<string[]>() ?? Array.Empty<string>();
            return Uri.TryCreate(address, UriKind.Absolute, out var uri)
                && origins.Any(o => string.Equals(o.TrimEnd('/'), uri.GetLeftPart(UriPartial.Authority), StringComparison.OrdinalIgnoreCase));
        }

        public static IResult OAuthError(string error, string description, int status = 400)
        {
            return Results.Json(new { error, error_description = description }, statusCode: status);
        }

        public static string Bearer(HttpRequest request)
        {
            var auth = request.Headers.Authorization.ToString();
            return auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? auth[7..].Trim() : null;
        }
    }
}

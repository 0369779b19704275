using System.Linq;
using System.Security.Claims;

namespace ParcelPrep.Web.Client
{
    /// <summary>
    /// Some tokens carry all permissions in one space-separated claim; policies check single
    /// values, so each one becomes its own claim.
    /// </summary>
    public static class ScopeConverter
    {
        public static ClaimsPrincipal NormalizeScopeClaims(this ClaimsPrincipal principal)
        {
            var identities = new List<ClaimsIdentity>();

            // Iterate over claims identities, normalizing each one

            foreach (var identity in principal.Identities)
            {
                // Keeping the name and role claim types preserves Identity.Name and IsInRole on
                // the rebuilt identity.
                var normalizedIdentity = new ClaimsIdentity(identity.AuthenticationType, identity.NameClaimType, identity.RoleClaimType);

                // Iterate over the claims associated with this identity

                foreach (var claim in identity.Claims)
                {
                    // Determine if this is a space-separated permissions claim

                    if (claim.Type == "permissions" && claim.Value.Contains(' '))
                    {
                        // RemoveEmptyEntries drops the gaps from doubled spaces, so "a  b" yields
                        // two claims, not three.
                        var normalized = claim.Value.Split(' ', StringSplitOptions.RemoveEmptyEntries);

                        // Split them and add them as individual claims
                        foreach (var value in normalized)
                        {
                            normalizedIdentity.AddClaim(new Claim(
                                "permissions", value, claim.ValueType, claim.Issuer));
                        }
                    }
                    else
                    {
                        // Add them as-is
                        normalizedIdentity.AddClaim(claim);
                    }
                }

                identities.Add(normalizedIdentity);
            }

            // A new principal is returned; the input principal is left unchanged.
            return new ClaimsPrincipal(identities);
        }
    }
}

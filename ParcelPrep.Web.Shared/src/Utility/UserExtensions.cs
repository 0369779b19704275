/*
 * Reads role, sub-client and site values from a user's claims.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;

namespace ParcelPrep.Web.Shared.Utility
{
        public static class UserExtensions
        {
                public static string GetRole(this ClaimsPrincipal user)
                {
                        // Matches only claims whose identity is exactly ClaimsIdentity (not a
                        // subclass) and whose type ends with "/role". The first match wins, and
                        // null is returned when there is none.
                        return user.Claims.FirstOrDefault(c => c.Subject?.GetType() == typeof(ClaimsIdentity) && c.Type.EndsWith("/role"))?.Value;
                }

                public static bool HideFinancials(this ClaimsPrincipal user)
                {
                        // Case-sensitive comparison; a user with no role claim gets false.
                        return user.GetRole() == "No Financial Info";
                }

                public static string GetSubClientName(this IEnumerable<Claim> claims)
                {
                        // Claim types are lower-cased and matched by substring. Without a match
                        // the result is "ALL".
                        return claims.FirstOrDefault(x => x.Type.ToLower().Contains("subclientname"))?.Value ?? "ALL";
                }

                public static string GetSiteName(this IEnumerable<Claim> claims)
                {
                        return claims.FirstOrDefault(x => x.Type.ToLower().Contains("sitename"))?.Value ?? "ALL";
                }
        }
}

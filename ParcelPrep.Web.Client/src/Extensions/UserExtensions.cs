using System.Security.Claims;

namespace ParcelPrep.Web.Client.Extensions
{
    /// <summary>
    /// Reads the user's scope from the token's claims: the client, site and sub-client names are
    /// claims whose type contains "clientname", "sitename" and "subclientname"; "ALL" means the
    /// user is not restricted to one.
    /// </summary>
    public static class UserExtensions
    {
        public const string All = "ALL";

        public static string GetCurrentUserClientName(this IEnumerable<Claim> claims)
        {
            return FindValue(claims, t => t.Contains("clientname") && !t.Contains("subclientname"));
        }

        public static string GetCurrentUserSiteName(this IEnumerable<Claim> claims)
        {
            return FindValue(claims, t => t.Contains("sitename"));
        }

        public static string GetCurrentUserSubClientName(this IEnumerable<Claim> claims)
        {
            return FindValue(claims, t => t.Contains("subclientname"));
        }

        /// <summary>
        /// The user's id: the subject of the token, else its e-mail.
        /// </summary>
        public static string GetCurrentUserId(this IEnumerable<Claim> claims)
        {
            return claims.FirstOrDefault(c => c.Type == "sub" || c.Type == ClaimTypes.NameIdentifier)?.Value
                ?? claims.FirstOrDefault(c => c.Type == "email" || c.Type == ClaimTypes.Email)?.Value;
        }

        /// <summary>
        /// A user whose site is not fixed picks one.
        /// </summary>
        public static bool ShowSiteSelection(this IEnumerable<Claim> claims)
        {
            return GetCurrentUserSiteName(claims) == All;
        }

        /// <summary>
        /// A user whose sub-client is not fixed picks one.
        /// </summary>
        public static bool ShowSubClientSelection(this IEnumerable<Claim> claims)
        {
            return GetCurrentUserSubClientName(claims) == All;
        }

        private static string FindValue(IEnumerable<Claim> claims, Func<string, bool> type)
        {
            return claims.FirstOrDefault(c => type(c.Type.ToLowerInvariant()))?.Value ?? All;
        }
    }
}

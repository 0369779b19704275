// Stand-in for the maker's common library: shared models.
namespace DaldeZoCore.Common.Models
{
    /// <summary>
    /// An AES key and initialisation vector, both base 64, as kept in configuration.
    /// </summary>
    public class AESKey
    {
        public string Key { get; set; }
        public string IV { get; set; }
    }

    public class GetTokenRequest
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string RedirectUri { get; set; }
        public string TokenUri { get; set; }
        public string TokenName { get; set; }
    }

    public class GetTokenResponse
    {
        public string AccessToken { get; set; }
        public DateTime? ExpiresAt { get; set; }
        public string RefreshToken { get; set; }
        public DateTime? RefreshTokenExpiresAt { get; set; }
    }

    /// <summary>
    /// The two-letter codes of the US states, the District of Columbia, territories and military
    /// post offices.
    /// </summary>
    public static class State
    {
        public static readonly List<string> States = new List<string>
        {
            "AL", "AK", "AZ", "AR", "CA", "CO", "CT", "DE", "DC", "FL", "GA", "HI", "ID", "IL", "IN", "IA", "KS",
            "KY", "LA", "ME", "MD", "MA", "MI", "MN", "MS", "MO", "MT", "NE", "NV", "NH", "NJ", "NM", "NY", "NC",
            "ND", "OH", "OK", "OR", "PA", "RI", "SC", "SD", "TN", "TX", "UT", "VT", "VA", "WA", "WV", "WI", "WY",
            "AS", "GU", "MP", "PR", "VI", "AA", "AE", "AP"
        };
    }
}

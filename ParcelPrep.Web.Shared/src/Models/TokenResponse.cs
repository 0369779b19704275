/*
 * Success flag, message and optional token from a token request.
 */
namespace ParcelPrep.Web.Shared.Models
{
    public class TokenResponse
    {
        public bool IsSuccessfull { get; set; }
        public string? Message { get; set; }
        public Token? Token { get; set; }
    }
}

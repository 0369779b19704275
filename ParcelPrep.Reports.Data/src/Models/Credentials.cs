/*
 * Pairs a client id with its secret, as a plain class with no Entity base.
 */
namespace ParcelPrep.Reports.Data.Models
{
    public class Credentials
    {
        public string ClientId { get; set; }
        
        public string ClientSecret { get; set; }
    }
}

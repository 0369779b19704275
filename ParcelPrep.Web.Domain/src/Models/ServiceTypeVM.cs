/*
 * Plain row for one carrier service type with its code, description, abbreviation and flags;
 * RateTypesMask is a bare int whose bits are not defined here.
 */
namespace ParcelPrep.Web.Domain.Models
{
    /// <summary>
    /// A carrier service type.
    /// </summary>
    public class ServiceTypeVM
    {
        public int Id { get; set; }
        public string Carrier { get; set; }
        public string Type { get; set; }
        public string Description { get; set; }
        public string Abbreviation { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsContainerType { get; set; }
        public int RateTypesMask { get; set; }
    }
}

/*
 * Groups name and description strings for client, site and sub-client; each starts as null! and
 * must be set by whoever builds it.
 */
namespace ParcelPrep.Web.Domain.Models
{
    public class ActiveGroupGlobal
    {
        public string ClientName { get; set; } = null!;
        public string ClientDescription { get; set; } = null!;
        public string SiteName { get; set; } = null!;
        public string SiteDescription { get; set; } = null!;
        public string SubClientName { get; set; } = null!;
        public string SubClientDescription { get; set; } = null!;
    }
}

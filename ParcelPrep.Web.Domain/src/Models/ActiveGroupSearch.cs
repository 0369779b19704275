/*
 * Holds text filters for searching active groups by site and subclient name or description.
 */
namespace ParcelPrep.Web.Domain.Models
{
    public class ActiveGroupSearch
    {
        public string SiteName { get; set; }
        public string SubclientName { get; set; }
        public string SubclientDescription { get; set; }
        public string SiteDescription { get; set; }
    }
}

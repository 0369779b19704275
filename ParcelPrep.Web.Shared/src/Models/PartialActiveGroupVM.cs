/*
 * Subclient, site and description strings, all optional.
 */
namespace ParcelPrep.Web.Shared.Models
{
    public class PartialActiveGroupVM
    {
        public string? SubClientName { get; set; }
        public string? SiteName { get; set; }
        public string? Description { get; set; }
    }
}

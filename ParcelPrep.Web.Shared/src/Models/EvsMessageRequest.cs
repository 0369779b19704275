/*
 * Names a site, a user and a target date for a request.
 */
namespace ParcelPrep.Web.Shared.Models
{
    public class EvsMessageRequest
    {
        public string SiteName { get; set; } = null!;
        public string UserName { get; set; } = null!;
        public DateTime TargetDate { get; set; }
    }
}

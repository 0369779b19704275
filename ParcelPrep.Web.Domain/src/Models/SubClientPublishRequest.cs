/*
 * Publishes a sub client at a named site from a local start date in a given time zone, and can
 * enable file tracking requests.
 */
namespace ParcelPrep.Web.Domain.Models
{
    public class SubClientPublishRequest
    {

        public DateTime LocalStartDate { get; set; }
        public int SubClientId { get; set; }
        public string Timezone { get; set; }
        public string PublishedBy { get; set; }
        public string SiteName { get; set; }
        public bool EnableFileTrackingRequests { get; set; }

    }
}

/*
 * Publishes a site from a local start date in a given time zone, with switches for EVS, tracking
 * export files and scan forms, and the file paths they use.
 */
namespace ParcelPrep.Web.Domain.Models
{
    public class SitePublishRequest
    {

        public DateTime LocalStartDate { get; set; }
        public int SiteId { get; set; }
        public string Timezone { get; set; }
        public string PublishedBy { get; set; }
        public bool EnableEVS { get; set; }
        public bool EnableFileTrackingExports { get; set; }
        public string TrackingExportFilePath { get; set; }
        public string EvsFilePath { get; set; }
        public bool EnableScanForm { get; set; }

    }
}

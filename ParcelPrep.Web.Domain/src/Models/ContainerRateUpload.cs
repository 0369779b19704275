
/*
 * Carries an uploaded container rate file with the site, client, uploader and type it belongs to.
 */
namespace ParcelPrep.Web.Domain.Models
{
    public class ContainerRateUpload
    {

        public UploadRequest FileToProcess { get; set; }
        public string SiteName { get; set; }
        public string ClientName { get; set; }
        public string AddedBy { get; set; }
        public string Type { get; set; }
    }
}


/*
 * Carries an uploaded rate file with the sub client, site, client, uploader and rate type it
 * applies to.
 */
namespace ParcelPrep.Web.Domain.Models
{
    public class RateUpload
    {

        public UploadRequest FileRequest { get; set; }
        public string SubClientName { get; set; }
        public string SiteName { get; set; }
        public string ClientName { get; set; }
        public string AddedBy { get; set; }
        public string Type { get; set; }


    }
}

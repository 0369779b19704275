/*
 * Describes a batch rate estimate: the uploaded file and its transform request, client, site, sub
 * client, carrier, service, origin, packaging and weight units.
 */
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Web.Domain.Models
{
    public class RateEstimateRequest
    {
        public UploadRequest UploadRequest { get; set; }
        [Required(ErrorMessage = "Please provide a valid description")]
        public string Description { get; set; }
        public string SubClientName { get; set; }
        public string SiteName { get; set; }
        public string ClientName { get; set; }
        public string Carrier { get; set; }
        public string ServiceType { get; set; }
        [Required(ErrorMessage = "Please select a valid type of packaging")]
        public string PackageContainerType { get; set; }

        /// <summary>
        /// Accepts exactly five digits other than 00000: 02134 passes, while 00000 and 2134 fail.
        /// </summary>
        [RegularExpression(@"^(?!00000)[0-9]{5,5}$", ErrorMessage = "Please provide a valid zipcode")]
        [Required(ErrorMessage = "Please provide a valid zipcode")]
        public string FromZip5 { get; set; }
        [Required(ErrorMessage = "Please provide a valid state")]
        public string FromState { get; set; }
        [Required(ErrorMessage = "Please determine if using pounds or ounces")]
        public bool? IsPounds { get; set; }
        public TransformUploadRequest Request { get; set; }
        /// <summary>
        /// Defaults to WEIGHT unless set.
        /// </summary>
        public string RateType { get; set; } = "WEIGHT";
        public string ServiceLevel { get; set; }
        public bool SignatureRequired { get; set; }

    }
}

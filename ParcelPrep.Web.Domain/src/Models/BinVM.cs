/*
 * Describes one bin in an active group: its code, label list, origin point and drop ship site
 * details, plus the destination, service, container and carrier choices. Most text fields carry
 * Required checks whose messages reach the user when data annotation validation runs. The Display
 * properties other than LabelTypeDisplay are computed on each read by passing the stored code to
 * DisplayModelUtility, so they follow any change to the underlying field.
 */
using ParcelPrep.Web.Shared;
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Web.Domain.Models
{
    public class BinVM
    {
        public int? Id { get; set; }
        public int FkActiveGroupId { get; set; }
        public int? SiteId { get; set; }
        public string SiteName { get; set; }

        /// <summary>
        /// Required rejects null, empty and whitespace-only strings because AllowEmptyStrings is
        /// left false; the same holds for every Required string in this class.
        /// </summary>
        [Required(ErrorMessage = "Please provide a valid bin code")]
        public string Bincode { get; set; }

        [Required(ErrorMessage = "Please provide a valid label list site key")]
        public string LabelListSiteKey { get; set; }

        [Required(ErrorMessage = "Please provide a valid label list site description")]
        public string LabelListDescription { get; set; }

        /// <summary>
        /// MinLength and MaxLength together accept 3 to 5 characters, so 123 and 12345 pass while
        /// 12 and 123456 fail; both checks let null through, which leaves Required to catch it.
        /// </summary>
        [Required(ErrorMessage = "Please provide a Label List Zip")]
        [MinLength(3, ErrorMessage = "A Label List Zip must be at least three characters long")]
        [MaxLength(5, ErrorMessage = "A Label List Zip must be less than five characters long")]
        public string LabelListZip { get; set; }

        [Required(ErrorMessage = "Please provide a valid origin point site key")]
        public string OriginPointSiteKey { get; set; }

        [Required(ErrorMessage = "Please provide origin point description")]
        public string OriginPointDescription { get; set; }

        [Required(ErrorMessage = "Please provide a valid drop ship site title")]
        public string DropShipSiteTitle { get; set; }

        [Required(ErrorMessage = "Please provide a valid drop ship site key")]
        public string DropShipSiteKey { get; set; }

        [Required(ErrorMessage = "Please provide a valid drop ship description")]
        public string DropShipSiteDescription { get; set; }

        [Required(ErrorMessage = "Please provide a valid drop ship address")]
        public string DropShipSiteAddress { get; set; }

        [Required(ErrorMessage = "Please provide a valid drop ship city")]
        public string DropShipSiteCity { get; set; }

        /// <summary>
        /// Unlike the other drop ship fields, this one has no check and may be left null.
        /// </summary>
        public string DropShipSiteCsz { get; set; }

        [Required(ErrorMessage = "Please provide a valid state")]
        public string DropShipSiteState { get; set; }

        [Required(ErrorMessage = "Please provide a valid drop ship zip")]
        public string DropShipSiteZip { get; set; }

        public string LabelType { get; set; }
        public string LabelTypeDisplay => string.Empty;

        [Required(ErrorMessage = "Please select a valid destination type")]
        public string DestinationType { get; set; }
        public string DestinationTypeDisplay => DisplayModelUtility.GetDestinationTypeValue(this.DestinationType);

        [Required(ErrorMessage = "Please select a valid service type")]
        public string ServiceType { get; set; }
        public string ServiceTypeDisplay => DisplayModelUtility.GetServiceTypeDisplayValue(this.ServiceType);

        [Required(ErrorMessage = "Please select a valid container type")]
        public string ContainerType { get; set; }
        public string ContainerTypeDisplay => DisplayModelUtility.GetContainerTypeDisplayValue(this.ContainerType);

        /// <summary>
        /// AccountId, RegionalCarrierHub and ScacPrimary carry no validation and may be null.
        /// </summary>
        public string AccountId { get; set; }

        [Required(ErrorMessage = "Please provide a valid carrier")]
        public string Carrier { get; set; }
        public string CarrierDisplay => DisplayModelUtility.GetCarrierDisplayValue(this.Carrier);

        public string RegionalCarrierHub { get; set; }

        public string ScacPrimary { get; set; }

    }
}

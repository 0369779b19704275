/*
 * Entity model for one bin inside an active group. It keeps a required code plus descriptive text
 * for the label-list site, origin point, drop-ship site, carrier, service, container, label type,
 * hub and account, and each text field has its own length limit.
 */
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Reports.Data.Models
{
    public class Bin : Entity
    {
        /// <summary>
        /// This foreign key is a non-nullable int, so every bin must belong to an active group. The
        /// group's own client, site and sub-client keys, by contrast, are optional.
        /// </summary>
        public int FkActiveGroupId { get; set; }

        /// <summary>
        /// BinCode is the only required text field here, and its 24-character limit is the same as
        /// the one on BinMap.BinCode.
        /// </summary>
        [Required]
        [StringLength(24)]
        public string BinCode { get; set; }

        [StringLength(50)]
        public string DestinationType { get; set; }

        [StringLength(24)]
        public string LabelListSiteKey { get; set; }

        [StringLength(120)]
        public string LabelListDescription { get; set; }

        /// <summary>
        /// The limit of five characters fits a base ZIP code only, while BinMap.ZipCode allows up
        /// to ten.
        /// </summary>
        [StringLength(5)]
        public string LabelListZip { get; set; }

        [StringLength(24)]
        public string OriginPointSiteKey { get; set; }

        [StringLength(100)]
        public string OriginPointDescription { get; set; }

        [StringLength(100)]
        public string DropShipSiteTitle { get; set; }

        [StringLength(24)]
        public string DropShipSiteKey { get; set; }

        [StringLength(100)]
        public string DropShipSiteDescription { get; set; }

        [StringLength(120)]
        public string DropShipSiteAddress { get; set; }

        [StringLength(120)]
        public string DropShipSiteCsz { get; set; }

        [StringLength(50)]
        public string Carrier { get; set; }

        [StringLength(50)]
        public string ServiceType { get; set; }

        [StringLength(24)]
        public string ContainerType { get; set; }

        [StringLength(24)]
        public string LabelType { get; set; }

        [StringLength(24)]
        public string RegionalCarrierHub { get; set; }

        [StringLength(24)]
        public string ScacPrimary { get; set; }

        [StringLength(24)]
        public string AccountId { get; set; }

        /// <summary>
        /// This navigation resolves FkActiveGroupId and is the inverse of ActiveGroup.FkBins.
        /// </summary>
        public virtual ActiveGroup FkActiveGroup { get; set; }
    }
}

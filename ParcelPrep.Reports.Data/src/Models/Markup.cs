/*
 * Describes one markup rule for a required sub-client and active group. It holds match fields
 * (carrier, service, container type, an optional integration type and an account name), a
 * comparison kind with Price and EndPrice, a markup kind and amount, and a SortOrder number.
 */
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;
using DaldeZoCore.ParcelPrepExtensions.Models.Markup;

namespace ParcelPrep.Reports.Data.Models
{
    public class Markup : Entity
    {
        [StringLength(50)]
        public string Carrier { get; set; }

        [StringLength(50)]
        public string ServiceType { get; set; }

        [StringLength(50)]
        public string PackageContainerType { get; set; }

        /// <summary>
        /// This is nullable, unlike the integration type on the integration models, so a markup can
        /// leave it unset.
        /// </summary>
        [Column(TypeName = "nvarchar(30)")]
        public IntegrationType? IntegrationType { get; set; }

        [StringLength(100)]
        public string AccountName { get; set; }

        /// <summary>
        /// MarkupComparison and MarkupType are stored in 30-character text columns, not as
        /// integers.
        /// </summary>
        [Column(TypeName = "nvarchar(30)")]
        public MarkupComparison MarkupComparison { get; set; }

        [Precision(18, 2)]
        public decimal Price { get; set; }

        [Precision(18, 2)]
        public decimal EndPrice { get; set; }

        [Column(TypeName = "nvarchar(30)")]
        public MarkupType MarkupType { get; set; }

        [Precision(18, 2)]
        public decimal MarkupAmount { get; set; }

        public int SortOrder { get; set; }

        public int FkActiveGroupId { get; set; }

        public int FkSubClientId { get; set; }

        public virtual ActiveGroup FkActiveGroup { get; set; }

        public virtual SubClient FkSubClient { get; set; }
    }
}

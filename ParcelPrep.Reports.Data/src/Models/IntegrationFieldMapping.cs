/*
 * Maps a source property name to a destination property name for one integration type and
 * sub-client. Per-order values are held in FkIntegrationFieldMappingValues.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

namespace ParcelPrep.Reports.Data.Models
{
    public class IntegrationFieldMapping : Entity
    {
        [StringLength(50)]
        public string DestinationProperty { get; set; }

        [StringLength(50)]
        public string SourceProperty { get; set; }

        /// <summary>
        /// The enum is stored in a text column of up to 30 characters rather than as an integer.
        /// </summary>
        [Column(TypeName = "nvarchar(30)")]
        public IntegrationType IntegrationType { get; set; }

        public int FkSubClientId { get; set; }

        public virtual SubClient FkSubClient { get; set; }

        public virtual ICollection<IntegrationFieldMappingValue> FkIntegrationFieldMappingValues { get; set; } = new HashSet<IntegrationFieldMappingValue>();
    }
}

/*
 * Names a filter for one integration type and sub-client and owns that filter's values. The
 * integration type sits in a 30-character text column, as on the mapping and setting models.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

namespace ParcelPrep.Reports.Data.Models
{
    public class IntegrationFilter : Entity
    {
        [StringLength(50)]
        public string Filter { get; set; }

        [Column(TypeName = "nvarchar(30)")]
        public IntegrationType IntegrationType { get; set; }

        public int FkSubClientId { get; set; }

        public virtual SubClient FkSubClient { get; set; }

        public virtual ICollection<IntegrationFilterValue> FkIntegrationFilterValues { get; set; } = new HashSet<IntegrationFilterValue>();
    }
}

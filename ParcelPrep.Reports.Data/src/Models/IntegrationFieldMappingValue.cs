/*
 * Holds one mapping's value for one order. Both keys are non-nullable, so each value needs an
 * order and a mapping.
 */
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Reports.Data.Models
{
    public class IntegrationFieldMappingValue : Entity
    {
        [StringLength(50)]
        public string Value { get; set; }

        public int FkOrderId { get; set; }

        public int FkIntegrationFieldMappingId { get; set; }

        public virtual Order FkOrder { get; set; }

        public virtual IntegrationFieldMapping FkIntegrationFieldMapping { get; set; }
    }
}

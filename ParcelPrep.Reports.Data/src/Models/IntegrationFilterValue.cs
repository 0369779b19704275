/*
 * Holds one value of an integration filter, up to 50 characters, with a required filter link.
 */
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Reports.Data.Models
{
    public class IntegrationFilterValue : Entity
    {
        [StringLength(50)]
        public string Value { get; set; }

        public int FkIntegrationFilterId { get; set; }

        public virtual IntegrationFilter FkIntegrationFilter { get; set; }
    }
}

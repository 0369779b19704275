/*
 * Describes a carrier's service type as an entity: an enabled flag, a container flag, carrier and
 * type names, a description, an abbreviation of at most ten characters and an integer mask.
 */
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Reports.Data.Models
{
    public class ServiceType : Entity
    {
        public bool IsEnabled { get; set; }

        [StringLength(50)]
        public bool IsContainerType { get; set; }

        [StringLength(50)]
        public string Carrier { get; set; }
        
        [StringLength(50)]
        public string Type { get; set; }

        [StringLength(80)]
        public string Description { get; set; }

        [StringLength(10)]
        public string Abbreviation { get; set; }

        public int RateTypesMask { get; set; }
    }
}

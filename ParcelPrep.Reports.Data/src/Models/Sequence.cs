/*
 * Stores a named counter as an entity: Name, Type and Description are length-limited strings, and
 * Number holds the integer value.
 */
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Reports.Data.Models
{
    public class Sequence : Entity
    {
        [StringLength(50)]
        public string Name { get; set; }

        public int Number { get; set; }

        [StringLength(50)]
        public string Type { get; set; }

        [StringLength(100)]
        public string Description { get; set; }
    }
}

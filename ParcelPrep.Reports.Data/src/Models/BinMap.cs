/*
 * Entity model that maps one zip code of up to ten characters to a bin code, within the active
 * group named by FkActiveGroupId.
 */
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Reports.Data.Models
{
    public class BinMap : Entity
    {
        public int FkActiveGroupId { get; set; }

        [StringLength(10)]
        public string ZipCode { get; set; }

        [StringLength(24)]
        public string BinCode { get; set; }

        public virtual ActiveGroup FkActiveGroup { get; set; }
    }
}

/*
 * Describes one packaging type for a carrier and service, with an enabled flag, a sort order and
 * length limits of 50 or 80 characters on its text.
 */
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Web.Domain.Models
{
    public class PackageContainerTypeVM
    {
        public bool IsEnabled { get; set; }
        [StringLength(50)]
        public string Carrier { get; set; }
        [StringLength(50)]
        public string ServiceType { get; set; }
        [StringLength(50)]
        public string Type { get; set; }
        [StringLength(80)]
        public string Description { get; set; }
        public int SortOrder { get; set; }
    }
}

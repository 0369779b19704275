/*
 * Logs a status and a message for an import package group. Its non-nullable key makes the group
 * link required.
 */
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Reports.Data.Models
{
    public class ImportPackageEvents : Entity
    {
        [StringLength(200)]
        public string Message { get; set; }

        [StringLength(100)]
        public string Status { get; set; }

        public int FkImportPackageGroupId { get; set; }
        
        public virtual ImportPackageGroup FkImportPackageGroup { get; set; }
    }
}

/*
 * Names a file tied to an import package group and a web job event, both required, and flags
 * whether it is deliverable.
 */
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Reports.Data.Models
{
    public class ImportPackageFiles : Entity
    {
        public int FkImportPackageGroupId { get; set; }

        [StringLength(100)]
        public string FileName { get; set; }

        public bool Deliverable { get; set; }

        public int FkWebJobEventId { get; set; }
        
        public virtual ImportPackageGroup FkImportPackageGroup { get; set; }
        
        public virtual WebJobEvent FkWebJobEvent { get; set; }
    }
}

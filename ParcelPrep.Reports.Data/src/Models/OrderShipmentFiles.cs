/*
 * Names a file tied to one order shipment and one web job event, both required, with a deliverable
 * flag, in the same shape as ImportPackageFiles.
 */
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Reports.Data.Models
{
    public class OrderShipmentFiles : Entity
    {
        public int FkOrderShipmentId { get; set; }

        [StringLength(100)]
        public string FileName { get; set; }

        public bool Deliverable { get; set; }

        public int FkWebJobEventId { get; set; }
        
        public virtual OrderShipment FkOrderShipment { get; set; }
        
        public virtual WebJobEvent FkWebJobEvent { get; set; }
    }
}

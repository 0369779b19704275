/*
 * Holds totals for one Efn: shipment date, entry ZIP, package count, and summed cost and charge.
 * Its non-nullable FkEfnId makes the Efn link required.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Reports.Data.Models
{
    public class EfnSummary : Entity
    {
        public DateTime ShipmentDate { get; set; }

        [StringLength(10)]
        public string EntryZip { get; set; }

        public int TotalPackages { get; set; }

        public decimal TotalCost { get; set; }

        public decimal TotalCharge { get; set; }

        public int FkEfnId { get; set; }
        
        public virtual Efn FkEfn { get; set; }
    }
}

/*
 * Holds the name, address and shipment date for one Efn, plus volumes by service type in
 * FkEfnScanFormVolumes. ShipmentDate is a 50-character string here, unlike the DateTime on
 * EfnSummary, so no date parsing happens in this class.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Reports.Data.Models
{
    public class EfnScanForm : Entity
    {
        [StringLength(50)]
        public string ShipmentDate { get; set; }
        
        [StringLength(250)]
        public string Address { get; set; }

        [StringLength(50)]
        public string Name { get; set; }

        [StringLength(100)]
        public string City { get; set; }

        [StringLength(2)]
        public string State { get; set; }

        [StringLength(10)]
        public string FullZip { get; set; }

        public int FkEfnId { get; set; }
        
        public virtual Efn FkEfn { get; set; }

        public virtual ICollection<EfnScanFormVolume> FkEfnScanFormVolumes { get; set; } = new HashSet<EfnScanFormVolume>();
    }
}

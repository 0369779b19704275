/*
 * Stores a volume for one service type on a scan form. The non-nullable FkEfnScanFormId makes
 * every volume belong to a form.
 */
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Reports.Data.Models
{
    public class EfnScanFormVolume : Entity
    {
        [StringLength(50)]
        public string ServiceType { get; set; }
        
        public int Volume { get; set; }

        public int FkEfnScanFormId { get; set; }
        
        public virtual EfnScanForm FkEfnScanForm { get; set; }
    }
}

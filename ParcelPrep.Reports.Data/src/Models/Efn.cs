/*
 * Holds a 22-character file number for a required sub-client. It has one-to-one links to a summary
 * and a scan form, and those rows carry the key back.
 */
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Reports.Data.Models
{
    public class Efn : Entity
    {
        [StringLength(22)]
        public string ElectronicFileNumber { get; set; }
        
        public int FkSubClientId { get; set; }
        
        public virtual SubClient FkSubClient { get; set;}

        public virtual EfnSummary FkEfnSummary { get; set; }

        public virtual EfnScanForm FkEfnScanForm { get; set; }
    }
}

/*
 * Entity model for one carrier event code, holding its description and three independent flags. It
 * declares no navigation properties, so its only links are the Carrier and Code values.
 */
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Reports.Data.Models
{
    public class CarrierEventCode : Entity
    {
        [StringLength(50)]
        public string Carrier { get; set; }

        [StringLength(24)]
        public string Code { get; set; }

        [StringLength(200)]
        public string Description { get; set; }
        public bool IsStopTheClock { get; set; }
        public bool IsUndeliverable { get; set; }
        public bool IsAcceptance { get; set; }
    }
}

/*
 * Stores a flat fee and a percentage markup for one carrier on one SubClient, both as
 * decimal(18,2) values that default to zero.
 */
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Reports.Data.Models
{
    public class SubClientMarkup : Entity
    {
        public int FkSubClientId { get; set; }

        [MaxLength(50)]
        public string Carrier { get; set; } 

        [Precision(18, 2)]
        public decimal MarkupFlatFee { get; set; }

        [Precision(18, 2)]
        public decimal MarkupPercentage { get; set; }

        public virtual SubClient FkSubClient { get; set; } = null!;
    }
}

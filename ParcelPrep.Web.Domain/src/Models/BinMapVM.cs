/*
 * Describes one zip-to-bin mapping row within an active group, with length limits of 10 and 24
 * characters on its codes.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Web.Domain.Models
{
    public class BinMapVM
    {

        public int? Id { get; set; }

        [Required]
        public int FkActiveGroupId { get; set; }

        [MaxLength(10)]
        public string Zipcode { get; set; }

        [MaxLength(24)]
        public string Bincode { get; set; }

        public DateTime? LocalCreateDate { get; set; }

        /// <summary>
        /// Stamped with the UTC time at construction.
        /// </summary>
        public DateTime CreateDateUTC { get; set; } = DateTime.UtcNow;
    }
}

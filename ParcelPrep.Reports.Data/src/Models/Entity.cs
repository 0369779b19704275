/*
 * Base class that gives each derived model an identity key and a UTC creation time.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ParcelPrep.Reports.Data.Models
{

    public class Entity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// The time is set when the object is constructed, not when it is saved. Loaded rows get
        /// the stored value instead.
        /// </summary>
        public DateTime CreateDateUtc { get; set; } = DateTime.UtcNow;
    }
}

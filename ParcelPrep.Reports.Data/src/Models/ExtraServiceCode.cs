/*
 * Stores a three-character code and its fee for a package. The nullable FkPackageId lets a code
 * exist without a package.
 */
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Reports.Data.Models
{
    public class ExtraServiceCode : Entity
    {
        [StringLength(3)]
        public string Code { get; set; }

        [Precision(18, 2)]
        public decimal Fee { get; set; }

        public int? FkPackageId { get; set; }

        public virtual Package FkPackage { get; set; }
    }
}

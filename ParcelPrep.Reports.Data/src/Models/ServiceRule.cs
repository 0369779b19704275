/*
 * Holds one service-selection rule for an ActiveGroup: three flags, minimum and maximum bounds for
 * weight, each dimension, total dimensions and zone, and the carrier, service type and two extra
 * service codes the rule names. Each bound is its own column, and the class itself does not
 * compare a minimum with its maximum.
 */
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations;

namespace ParcelPrep.Reports.Data.Models
{
	public class ServiceRule : Entity
	{
		/// <summary>
		/// Non-nullable, so EF Core treats the ActiveGroup relationship as required even though the
		/// navigation below is nullable.
		/// </summary>
		public int FkActiveGroupId { get; set; }

        public bool IsOrmd { get; set; }

        public bool IsPoBox { get; set; }

        public bool IsBinMatch { get; set; }

        /// <summary>
        /// Precision(18, 2) maps to decimal(18,2), which allows up to 16 digits before the point
        /// and two after, so a value such as 12.345 cannot be stored exactly.
        /// </summary>
        [Precision(18, 2)]
		public decimal MinWeight { get; set; }

        [Precision(18, 2)]
        public decimal MaxWeight { get; set; }

		[Precision(18, 2)]
        public decimal MinLength { get; set; }

		[Precision(18, 2)]
        public decimal MaxLength { get; set; }

		[Precision(18, 2)]
        public decimal MinHeight { get; set; }

		[Precision(18, 2)]
        public decimal MaxHeight { get; set; }

		[Precision(18, 2)]
        public decimal MinWidth { get; set; }

		[Precision(18, 2)]
        public decimal MaxWidth { get; set; }

		[Precision(18, 2)]
        public decimal MinTotalDimensions { get; set; }

		[Precision(18, 2)]
        public decimal MaxTotalDimensions { get; set; }

        public int ZoneMin { get; set; }

        public int ZoneMax { get; set; }

        [StringLength(50)]
		public string Carrier { get; set; }

        [StringLength(50)]
        public string ServiceType { get; set; }

		[StringLength(50)]
		public string ExtraServiceCodeOne { get; set; }

		[StringLength(50)]
		public string ExtraServiceCodeTwo { get; set; }

		public virtual ActiveGroup? FkActiveGroup { get; set; }
	}
}

/*
 * Entity for ServiceRules: min and max bounds on size, weight and zone, three flags and two
 * required extra service codes, owned by one ActiveGroup.
 */
using System;

namespace ParcelPrep.Reports.Data.Models;

public partial class ServiceRule
{
	public int Id { get; set; }

	public string Carrier { get; set; }

	public DateTime CreateDateUtc { get; set; }

	public string ExtraServiceCodeOne { get; set; }

	public string ExtraServiceCodeTwo { get; set; }

	public int FkActiveGroupId { get; set; }

	public bool IsBinMatch { get; set; }

	public bool IsOrmd { get; set; }

	public bool IsPoBox { get; set; }

	public decimal MaxHeight { get; set; }

	public decimal MaxLength { get; set; }

	public decimal MaxTotalDimensions { get; set; }

	public decimal MaxWeight { get; set; }

	public decimal MaxWidth { get; set; }

	public decimal MinHeight { get; set; }

	public decimal MinLength { get; set; }

	public decimal MinTotalDimensions { get; set; }

	public decimal MinWeight { get; set; }

	public decimal MinWidth { get; set; }

	public string ServiceType { get; set; }

	/// <summary>
	/// ZoneMin and ZoneMax are plain ints with no database check on their order.
	/// </summary>
	public int ZoneMax { get; set; }

	public int ZoneMin { get; set; }

	public virtual ActiveGroup FkActiveGroup { get; set; }
}

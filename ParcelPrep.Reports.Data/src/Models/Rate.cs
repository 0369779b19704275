/*
 * Entity for Rates: per-zone charges and costs for a carrier, service and container type within
 * one ActiveGroup, which owns the row.
 */
using System;

namespace ParcelPrep.Reports.Data.Models;

public partial class Rate
{
	public int Id { get; set; }

	public string Carrier { get; set; }

	/// <summary>
	/// Each of the 24 zone values is nullable, so an unset zone reads back as null rather than 0.
	/// </summary>
	public decimal? ChargeZone1 { get; set; }

	public decimal? ChargeZone2 { get; set; }

	public decimal? ChargeZone3 { get; set; }

	public decimal? ChargeZone4 { get; set; }

	public decimal? ChargeZone5 { get; set; }

	public decimal? ChargeZone6 { get; set; }

	public decimal? ChargeZone7 { get; set; }

	public decimal? ChargeZone8 { get; set; }

	public decimal? ChargeZone9 { get; set; }

	/// <summary>
	/// Ddu, Ndc and Scf sit beside the numbered zones 1 to 9, with a Charge and a Cost column each.
	/// </summary>
	public decimal? ChargeZoneDdu { get; set; }

	public decimal? ChargeZoneNdc { get; set; }

	public decimal? ChargeZoneScf { get; set; }

	public string ContainerType { get; set; }

	public decimal? CostZone1 { get; set; }

	public decimal? CostZone2 { get; set; }

	public decimal? CostZone3 { get; set; }

	public decimal? CostZone4 { get; set; }

	public decimal? CostZone5 { get; set; }

	public decimal? CostZone6 { get; set; }

	public decimal? CostZone7 { get; set; }

	public decimal? CostZone8 { get; set; }

	public decimal? CostZone9 { get; set; }

	public decimal? CostZoneDdu { get; set; }

	public decimal? CostZoneNdc { get; set; }

	public decimal? CostZoneScf { get; set; }

	public DateTime CreateDateUtc { get; set; }

	public int FkActiveGroupId { get; set; }

	public string ServiceType { get; set; }

	public decimal? WeightNotOverOz { get; set; }

	public virtual ActiveGroup FkActiveGroup { get; set; }
}

/*
 * Entity for EvsCodes. IsStopTheClock and IsUndeliverable are ints rather than bools, matching
 * their int columns.
 */
using System;

namespace ParcelPrep.Reports.Data.Models;

public partial class EvsCode
{
	public int Id { get; set; }

	public string Code { get; set; }

	public DateTime CreateDateUtc { get; set; }

	public string Description { get; set; }

	public int IsStopTheClock { get; set; }

	public int IsUndeliverable { get; set; }
}

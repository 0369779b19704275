/*
 * A row with a required Name and Type and an int Number. ModifiedTrackingFields edits rows 3 and 7
 * of this table by Id.
 */
using System;

namespace ParcelPrep.Reports.Data.Models;

public partial class Sequence
{
	public int Id { get; set; }

	public DateTime CreateDateUtc { get; set; }

	public string Description { get; set; }

	public string Name { get; set; }

	public int Number { get; set; }

	public string Type { get; set; }
}

/*
 * Package and exception totals for a processed date, optionally tied to a SubClient by a nullable
 * key.
 */
using System;

namespace ParcelPrep.Reports.Data.Models;

public partial class LineItem
{
	public int Id { get; set; }

	public DateTime CreateDateUtc { get; set; }

	public int? FkSubClientId { get; set; }

	public DateTime ProcessedDateUtc { get; set; }

	public int TotalExceptions { get; set; }

	public int TotalPackages { get; set; }

	public virtual SubClient FkSubClient { get; set; }
}

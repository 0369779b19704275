/*
 * A status entry for a Package, keyed both by the optional int FkPackageId and by the text
 * PackageIdCosmos, and optionally tied to a WebJobEvent.
 */
using System;

namespace ParcelPrep.Reports.Data.Models;

public partial class PackageEvent
{
	public int Id { get; set; }

	public DateTime CreateDateUtc { get; set; }

	public string Description { get; set; }

	public int? FkPackageId { get; set; }

	public int? FkWebJobEventId { get; set; }

	public string PackageIdCosmos { get; set; }

	public string Source { get; set; }

	public string Status { get; set; }

	public string Type { get; set; }

	public virtual Package FkPackage { get; set; }

	public virtual WebJobEvent FkWebJobEvent { get; set; }
}

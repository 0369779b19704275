/*
 * An entry under a TrackPackage, which owns it and removes it on its own deletion. The WebJobEvent
 * link is optional.
 */
using System;

namespace ParcelPrep.Reports.Data.Models;

public partial class TrackPackageEvent
{
	public int Id { get; set; }

	public DateTime CreateDateUtc { get; set; }

	public string Description { get; set; }

	public int FkTrackPackageId { get; set; }

	public int? FkWebJobEventId { get; set; }

	public string Source { get; set; }

	public string Status { get; set; }

	public string Type { get; set; }

	public virtual TrackPackage FkTrackPackage { get; set; }

	public virtual WebJobEvent FkWebJobEvent { get; set; }
}

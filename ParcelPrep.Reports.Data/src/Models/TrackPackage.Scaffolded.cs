/*
 * Tracking fields for one Package, which owns the row. EventDate is nullable because its column
 * allows NULL, and FkTrackPackageEvents, kept out of XmlSerializer output, holds its
 * TrackPackageEvents.
 */
using System.Xml.Serialization;
using System;
using System.Collections.Generic;

namespace ParcelPrep.Reports.Data.Models;

public partial class TrackPackage
{
	public int Id { get; set; }

	public DateTime CreateDateUtc { get; set; }

	public string EventCode { get; set; }

    public DateTime? EventDate { get; set; }

    public string EventDescription { get; set; }

	public string EventLocation { get; set; }

	public string EventZip { get; set; }

    public int FkPackageId { get; set; }

	public virtual Package FkPackage { get; set; }

	[XmlIgnore]
	public virtual ICollection<TrackPackageEvent> FkTrackPackageEvents { get; set; } = new List<TrackPackageEvent>();
}

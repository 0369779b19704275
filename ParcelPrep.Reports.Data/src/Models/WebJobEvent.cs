/*
 * One entry of a WebJob, which owns it through the required FkWebJobId and cascades its deletion.
 */
using System;

namespace ParcelPrep.Reports.Data.Models;

public partial class WebJobEvent
{
	public int Id { get; set; }

	public DateTime CreateDateUtc { get; set; }

	public string Description { get; set; }

	public int FkWebJobId { get; set; }

	public string Message { get; set; }

	public string Name { get; set; }

	public string Status { get; set; }

	public int TotalRecords { get; set; }

	public virtual WebJob FkWebJob { get; set; }
}

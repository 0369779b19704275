/*
 * A configured job row. Its WebJobEvents are held in the collection named FkWebJobEventId and are
 * deleted with the job.
 */
using System;
using System.Collections.Generic;

namespace ParcelPrep.Reports.Data.Models;

public partial class WebJob
{
	public int Id { get; set; }

	public DateTime CreateDateUtc { get; set; }

	public string FilePath { get; set; }

	public bool IsEnabled { get; set; }

	public string JobDescription { get; set; }

	public string JobGroupId { get; set; }

	public string JobGroupName { get; set; }

	public string JobType { get; set; }

	public string TimeZone { get; set; }

	public virtual ICollection<WebJobEvent> FkWebJobEventId { get; set; } = new List<WebJobEvent>();
}

/*
 * A file record under both an ImportPackageGroup and a WebJobEvent. Both keys are non-nullable
 * ints, and removing either parent removes this row.
 */
using System;

namespace ParcelPrep.Reports.Data.Models;

public partial class ImportPackageFiles
{
	public int Id { get; set; }

	public DateTime CreateDateUtc { get; set; }

	public bool Deliverable { get; set; }

	public string FileName { get; set; }

	public int FkImportPackageGroupId { get; set; }

	public int FkWebJobEventId { get; set; }

	public virtual ImportPackageGroup FkImportPackageGroup { get; set; }

	public virtual WebJobEvent FkWebJobEvent { get; set; }
}

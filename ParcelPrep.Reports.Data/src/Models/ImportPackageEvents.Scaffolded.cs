/*
 * One status and message entry of an ImportPackageGroup, which owns it, so deleting the group
 * deletes the entry.
 */
using System;

namespace ParcelPrep.Reports.Data.Models;

public partial class ImportPackageEvents
{
	public int Id { get; set; }

	public DateTime CreateDateUtc { get; set; }

	public int FkImportPackageGroupId { get; set; }

	public string Message { get; set; }

	public string Status { get; set; }

	public virtual ImportPackageGroup FkImportPackageGroup { get; set; }
}

/*
 * Entity for ImportPackageGroups. Each row belongs to one required SubClient and optionally to a
 * WebJobEvent, and holds carrier, service and container text, decimal dimensions and a package
 * total.
 */
using System;

namespace ParcelPrep.Reports.Data.Models;

public partial class ImportPackageGroup
{
	public int Id { get; set; }

	public string Carrier { get; set; }

	public DateTime CreateDateUtc { get; set; }

	public string Description { get; set; }

	public int FkSubClientId { get; set; }

	/// <summary>
	/// Nullable: a group may have no WebJobEvent, and deleting that event does not cascade to the
	/// group.
	/// </summary>
	public int? FkWebJobEventId { get; set; }

	public decimal Height { get; set; }

	public decimal Length { get; set; }

	public string OutputFileName { get; set; }

	public string OutputLabelType { get; set; }

	public string PackageContainerType { get; set; }

	/// <summary>
	/// This is an int here, while Package.ProcessingCategory is a one-character string.
	/// </summary>
	public int ProcessingCategory { get; set; }

	public string ServiceType { get; set; }

	public string Status { get; set; }

	public int TotalImportPackages { get; set; }

	public string Type { get; set; }

	public decimal Weight { get; set; }

	public decimal Width { get; set; }

	public virtual SubClient FkSubClient { get; set; }

	public virtual WebJobEvent FkWebJobEvent { get; set; }
}

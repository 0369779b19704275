/*
 * Entity for BinMaps, mapping a ZipCode to a BinCode within one ActiveGroup, which owns the row
 * and cascades its deletion.
 */
using System.Xml.Serialization;
using System;

namespace ParcelPrep.Reports.Data.Models;

public partial class BinMap
{
	public int Id { get; set; }

	public string BinCode { get; set; }

	public DateTime CreateDateUtc { get; set; }

	public int FkActiveGroupId { get; set; }

	public string ZipCode { get; set; }

	public virtual ActiveGroup FkActiveGroup { get; set; }
}

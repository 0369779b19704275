/*
 * Entity class for the Bins table: a bin code with carrier, container, label-list, drop-ship and
 * origin details, all plain strings, under one ActiveGroup.
 */
using System;

namespace ParcelPrep.Reports.Data.Models;

public partial class Bin
{
	public int Id { get; set; }

	public string AccountId { get; set; }

	public string BinCode { get; set; }

	public string Carrier { get; set; }

	public string ContainerType { get; set; }

	public DateTime CreateDateUtc { get; set; }

	public string DestinationType { get; set; }

	public string DropShipSiteAddress { get; set; }

	public string DropShipSiteCsz { get; set; }

	public string DropShipSiteDescription { get; set; }

	public string DropShipSiteKey { get; set; }

	/// <summary>
	/// This required key ties the Bin to its ActiveGroup, and deleting that group deletes the Bin.
	/// </summary>
	public int FkActiveGroupId { get; set; }

	public string LabelListDescription { get; set; }

	public string LabelListSiteKey { get; set; }

	public string LabelListZip { get; set; }

	public string LabelType { get; set; }

	public string OriginPointDescription { get; set; }

	public string OriginPointSiteKey { get; set; }

	public string RegionalCarrierHub { get; set; }

	public string ScacPrimary { get; set; }

	public string ServiceType { get; set; }

	public virtual ActiveGroup FkActiveGroup { get; set; }
}

/*
 * Entity class for the ActiveGroups table. It has scalar columns, three optional parents (Client,
 * Site and SubClient) and four child collections that are deleted with the group. The collections
 * start as empty lists, so code can add to them on a new instance without a null check.
 */
using System.Xml.Serialization;
using System;
using System.Collections.Generic;

namespace ParcelPrep.Reports.Data.Models;

public partial class ActiveGroup
{
	public int Id { get; set; }

	public string AddedBy { get; set; }

	public string CosmosId { get; set; }

	public DateTime CreateDateUtc { get; set; }

	public string Description { get; set; }

	public int? FkClientId { get; set; }

	public int? FkSiteId { get; set; }

	public int? FkSubClientId { get; set; }

	public bool IsPublished { get; set; }

	public DateTime PublishDateUtc { get; set; }

	public DateTime StartDateUtc { get; set; }

	public string Type { get; set; }

	/// <summary>
	/// XmlIgnore keeps FkBinMaps and FkBins out of XmlSerializer output, while FkRates and
	/// FkServiceRules carry no such attribute.
	/// </summary>
	[XmlIgnore]
	public virtual ICollection<BinMap> FkBinMaps { get; set; } = new List<BinMap>();

	[XmlIgnore]
	public virtual ICollection<Bin> FkBins { get; set; } = new List<Bin>();

	public virtual Client FkClient { get; set; }

	public virtual Site FkSite { get; set; }

	public virtual SubClient FkSubClient { get; set; }

	public virtual ICollection<Rate> FkRates { get; set; } = new List<Rate>();

	public virtual ICollection<ServiceRule> FkServiceRules { get; set; } = new List<ServiceRule>();
}

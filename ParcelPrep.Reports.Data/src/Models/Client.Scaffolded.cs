/*
 * Entity for Clients, the top of this model. Sites hang off it by a required key, while
 * ActiveGroups and SubClients link to it optionally. Each collection starts as an empty list, so
 * none is null on a new Client.
 */
using System;
using System.Collections.Generic;

namespace ParcelPrep.Reports.Data.Models;

public partial class Client
{
	public int Id { get; set; }

	public string CosmosId { get; set; }

	public DateTime CreateDateUtc { get; set; }

	public string Description { get; set; }

	public bool IsPublished { get; set; }

	public string Name { get; set; }

	public string PublishedBy { get; set; }

	public DateTime PublishedDateUtc { get; set; }

	public DateTime StartDateUtc { get; set; }

	public virtual ICollection<ActiveGroup> FkActiveGroups { get; set; } = new List<ActiveGroup>();

	public virtual ICollection<Site> FkSites { get; set; } = new List<Site>();

	public virtual ICollection<SubClient> FkSubClients { get; set; } = new List<SubClient>();
}

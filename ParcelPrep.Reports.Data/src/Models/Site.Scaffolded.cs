/*
 * Entity for Sites, owned by a Client and owning SubClients, with both relationships cascading on
 * delete. It also keeps address, zip, mailer and publishing fields.
 */
using System;
using System.Collections.Generic;

namespace ParcelPrep.Reports.Data.Models;

public partial class Site
{
	public int Id { get; set; }

	public string AddressLineOne { get; set; }

	public string AddressLineTwo { get; set; }

	public string City { get; set; }

	public string CosmosId { get; set; }

	public DateTime CreateDateUtc { get; set; }

	public string Description { get; set; }

	public string FiveDigitZip { get; set; }

	/// <summary>
	/// A required key, so deleting the Client deletes this Site.
	/// </summary>
	public int FkClientId { get; set; }

	public string FullAddress { get; set; }

	public string FullZip { get; set; }

	public bool IsPublished { get; set; }

	public string MailProducerCrid { get; set; }

	public string MailProducerMid { get; set; }
    /// <summary>
    /// Null means no execution time is set. A value must be zero or more and below 24 hours to fit
    /// the SQL time column.
    /// </summary>
    public TimeSpan? ManifestExecutionTime { get; set; }
    public string Name { get; set; }

	public string PalletMailerId { get; set; }

	public string PublishedBy { get; set; }

	public DateTime PublishedDateUtc { get; set; }

	public string SackMailerId { get; set; }

	public DateTime StartDateUtc { get; set; }

	public string State { get; set; }

	public string TimeZone { get; set; }

	public virtual ICollection<ActiveGroup> FkActiveGroups { get; set; } = new List<ActiveGroup>();

	public virtual Client FkClient { get; set; }

	public virtual ICollection<SubClient> FkSubClients { get; set; } = new List<SubClient>();
}

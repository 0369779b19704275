/*
 * Entity for SubClients, owned by one Site and optionally tied to a Client by ClientId. It carries
 * permit and mailer identifiers plus the RecurlyAccountId and RecurlyUnitAmount columns added by
 * AddRecurlyDetails.
 */
using System;
using System.Collections.Generic;

namespace ParcelPrep.Reports.Data.Models;

public partial class SubClient
{
	public int Id { get; set; }

	/// <summary>
	/// ClientId has no navigation on this class; the Client side reaches it through FkSubClients.
	/// </summary>
	public int? ClientId { get; set; }

	public string CompanyPermitImprint { get; set; }

	public string CosmosId { get; set; }

	public DateTime CreateDateUtc { get; set; }

	public string Description { get; set; }

	/// <summary>
	/// A required key, so deleting the Site deletes this SubClient.
	/// </summary>
	public int FkSiteId { get; set; }

	public bool IsPublished { get; set; }

	public bool IsSystemRateEnabled { get; set; }

	public string Name { get; set; }

	public string PublishedBy { get; set; }

	public DateTime PublishedDateUtc { get; set; }

	public string RecurlyAccountId { get; set; }

	/// <summary>
	/// Nullable decimal(18,2) that stays null when no amount is set.
	/// </summary>
	public decimal? RecurlyUnitAmount { get; set; }

	public DateTime StartDateUtc { get; set; }

	public string ThreeDigitZipPrefix { get; set; }

	public string TimeZone { get; set; }

	public string UspsCsscNumber { get; set; }

	public string UspsCsscProductNumber { get; set; }

	public string UspsImpbMid { get; set; }

	public string UspsMailOwnerCrid { get; set; }

	public string UspsMailOwnerMid { get; set; }

	public string UspsPaymentMethod { get; set; }

	public string UspsPermitNumber { get; set; }

	public string UspsPermitNumberZip { get; set; }

	public string UspsPostageType { get; set; }

	public virtual Site FkSite { get; set; }

	public virtual ICollection<ActiveGroup> FkActiveGroups { get; set; } = new List<ActiveGroup>();
}

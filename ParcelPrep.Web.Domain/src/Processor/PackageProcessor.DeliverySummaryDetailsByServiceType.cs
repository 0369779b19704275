using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models.Package;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ParcelPrep.Web.Domain.Processor
{
	public partial class PackageProcessor : IPackageProcessor
	{
		/// <summary>
		/// Builds but does not run the query; rows are read only when the caller enumerates it, and
		/// errors during that read are not caught here. The end day counts whole: endDate is moved
		/// one day on with a strict "&lt;", so a start and end on the same day cover that full day.
		/// Because &amp;&amp; binds tighter than ||, the DELETED check applies only to non-EXTERNAL
		/// packages.
		/// </summary>
		public async Task<IQueryable<PackageDeliverySummaryDetailsVM>> GetPackageDeliverySummaryDetailsByServiceType(string siteName, string subClientName, string carrier, string serviceType, DateTime startDate, DateTime endDate, bool useAcceptanceScan, ReportsDbContext context)
		{
			try
			{
				// query data
				// 1. get all records in timespan (startDate to endDate) where
				// 	 - PackageSource == external or has any package event processed or imported
				// 	 - not has a package event with status Deleted
				// 2. join to the latest track package event
				// 3. exclude packages where the latest event is a Stop the Clock
				// 4. set the carrier and service type to the requested carrier and service type
				var relevantPackages = context.Packages
					.Where(p => p.SiteName == siteName &&
						p.SubClientName == subClientName &&
						p.Carrier == carrier &&
						p.ServiceType == serviceType &&
						p.TrackingNumber != null && p.TrackingNumber != "" &&
						p.LocalCreateDateCosmos >= startDate && p.LocalCreateDateCosmos < endDate.AddDays(1) &&
						(p.PackageSource == "EXTERNAL" ||
						(p.FkPackageEvents.Any(pe => pe.Status == "PROCESSED") ||
						p.FkPackageEvents.Any(pe => pe.Status == "IMPORTED")) && !p.FkPackageEvents.Any(pe => pe.Status == "DELETED")) &&
						(p.FkLatestTrackPackageEvent == null || p.FkLatestTrackPackageEvent.FkCarrierEventCode == null ||
						p.FkLatestTrackPackageEvent.FkCarrierEventCode.IsStopTheClock != true))
					.Include(p => p.FkLatestTrackPackageEvent).ThenInclude(e => e.FkCarrierEventCode)
					.Select(p => new PackageDeliverySummaryDetailsVM()
					{
						Id = p.Id,
						SiteName = siteName,
						SubClientName = subClientName,
						Carrier = carrier,
						ServiceType = serviceType,
						ProcessedDate = useAcceptanceScan ? p.LocalAcceptanceScan : p.LocalCreateDateCosmos,
						TrackingNumber = p.TrackingNumber,
						LastEventDate = p.FkLatestTrackPackageEvent.EventDate,
						LastEventDescription = p.FkLatestTrackPackageEvent.EventDescription,
						LastEventLocation = p.FkLatestTrackPackageEvent.EventLocation
					});

				// debug generated query
				var debugQuerySQL = relevantPackages.ToQueryString();

				// Still deferred; the context passed in must stay open until the caller has
				// enumerated the result.
				return relevantPackages;
			}
			catch (Exception ex)
			{
				// Only failures while composing the query reach this handler.
				this.logger.LogError(exception: ex, message: $"GetPackageDeliverySummaryDetailsByServiceType failed: {ex.Message}.");

				// Callers must treat null as failure, not as an empty result.
				return null;
			}
		}
	}
}

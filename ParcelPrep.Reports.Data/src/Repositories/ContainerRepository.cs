/*
 * Reads and updates container records in the reports database for report screens and a
 * package-linking job. Every method creates its own short-lived context from the factory inherited
 * from the base repository and disposes it before returning, so calls share no tracked entities
 * and can run in any order. Lookups return null, an empty string or an empty list instead of
 * throwing when nothing matches, except LinkContainers, which catches and logs its own errors.
 */
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using Microsoft.Extensions.Logging;
using static DaldeZoCore.ParcelPrepExtensions.Constants;

namespace ParcelPrep.Reports.Data.Repositories
{
    /// <summary>
    /// Adds container-specific queries on top of the base repository; the only state it holds
    /// beyond the base class is the logger.
    /// </summary>
    public class ContainerRepository : BaseRepository<Container>, IContainerRepository
    {
        private readonly ILogger<ContainerRepository> logger;
        /// <summary>
        /// The same logger goes to the base constructor and is kept here so LinkContainers can log
        /// through it.
        /// </summary>
        public ContainerRepository(IReportsDbContextFactory factory, ILogger<ContainerRepository> logger) : base(factory, logger)
        {
            this.logger = logger;
        }

        /// <summary>
        /// Returns the SQL Id of the newest row carrying the given Cosmos container id, ordered by
        /// CreateDateUtc descending.
        /// </summary>
        public async Task<int?> GetContainerSqlId(string containerIdCosmos)
        {
            using var context = factory.CreateDbContext();

            var containerId = await context.Containers
                        .AsNoTracking()
                        .Where(c => c.ContainerIdCosmos == containerIdCosmos)
                        .OrderByDescending(e => e.CreateDateUtc)
                        .Select(c => c.Id)
                        .FirstOrDefaultAsync();

            // FirstOrDefaultAsync on an int projection yields 0 when no row matches, so 0 is
            // mapped to null; a row whose Id really is 0 would also come back as null.
            return containerId == 0 ? null : containerId;
        }

        /// <summary>
        /// Sets FkContainerId on qualifying packages by matching their UspsContainerId against
        /// containers with the same UspsContainerId.
        /// </summary>
        public async Task LinkContainers()
        {
            try
            {
                using (var context = factory.CreateDbContext())
                {
                    // A left join (into plus DefaultIfEmpty) keeps packages with no matching
                    // container; only packages with a non-empty UspsContainerId and a null or
                    // empty ErrorLabelMessage are considered. A package matching two containers
                    // produces two rows here.
                    var packageContainerLinks = (from p in context.Packages
                                                join c in context.Containers
                                                on p.UspsContainerId equals c.UspsContainerId
                                                into matchingContainers
                                                from container in matchingContainers.DefaultIfEmpty()
                                                where p.UspsContainerId != null
                                                        && p.UspsContainerId != string.Empty
                                                        && (p.ErrorLabelMessage == string.Empty
                                                            || p.ErrorLabelMessage == null)
                                                select new
                                                {
                                                    // Packages without a matching container get
                                                    // ContainerId 0, so the update below writes 0 into
                                                    // their FkContainerId.
                                                    p.Id,
                                                    ContainerId = container == null ? 0 : container.Id, p.UspsContainerId
                                                })
                                                .ToList();

                    // The Id list is held in memory and the Contains call is sent to the database
                    // as an IN list, so the number of parameters grows with the number of
                    // qualifying packages.
                    var packagesToUpdate = context.Packages
                                                    .Where(x => packageContainerLinks.Select(y => y.Id)
                                                    .Contains(x.Id))
                                                    .ToList();

                    // When several containers share a UspsContainerId, the first link row with
                    // that value wins, and the query sets no order for it. A package with no link
                    // row keeps the default 0.
                    packagesToUpdate.ForEach(x => x.FkContainerId = packageContainerLinks.Where(y => y.UspsContainerId == x.UspsContainerId)
                                                            .Select(b => b.ContainerId)
                                                            .FirstOrDefault());

                    // The packages are already tracked because they were loaded through this
                    // context; UpdateRange marks every property as modified, not only
                    // FkContainerId.
                    context.UpdateRange(packagesToUpdate);

                    await context.SaveChangesAsync();
                }
            }
            catch (Exception e)
            {
                // Errors are written to the console and the log and are not rethrown, so callers
                // cannot tell that the link run failed or saved nothing.
                Console.WriteLine(e.Message);
                logger.LogError("LinkContainers: " + e.Message);
            }

        }

        /// <summary>
        /// Finds a container for one client by either its UspsContainerId or its TrackingNumber and
        /// returns the first match, in no set order, or null. Only the projected columns are
        /// filled.
        /// </summary>
        public async Task<Container> GetContainerBySearchString(string searchString, string clientName)
        {
            using (var context = factory.CreateDbContext())
            {
                var container = await context.Containers
                    .Where(x => x.ClientName == clientName && (searchString == x.UspsContainerId || searchString == x.TrackingNumber))
                    .Select(x => new Container
                    {
                        Id = x.Id,
                        UspsContainerId = x.UspsContainerId,
                        ClientName = x.ClientName,
                        SiteName = x.SiteName,
                        Carrier = x.Carrier,
                        ServiceType = x.ServiceType,
                        ContainerType = x.ContainerType,
                        WeightInOunces = x.WeightInOunces,
                        TrackingNumber = x.TrackingNumber,
                        Zone = x.Zone,
                        FkBinId = x.FkBinId,
                        FkContainerEvents = x.FkContainerEvents
                    })
                    .FirstOrDefaultAsync();

                // The bin, packages and tracking events are loaded by three more synchronous
                // queries on the same context only after a container is found.
                if (container != null)
                {
                    // Only the drop-ship fields, DestinationType and Id are loaded from the bin.
                    var containerBin = context.Bins
                        .Where(x => x.Id == container.FkBinId)
                        .Select(x => new Bin
                        {
                            DropShipSiteKey = x.DropShipSiteKey,
                            DropShipSiteDescription = x.DropShipSiteDescription,
                            DropShipSiteCsz = x.DropShipSiteCsz,
                            DestinationType = x.DestinationType,
                            Id = x.Id
                        })
                        .FirstOrDefault();

                    // Packages are matched through FkContainerId, so they appear only after
                    // LinkContainers or some other writer has set that key.
                    var packages = context.Packages
                        .Where(x => x.FkContainerId == container.Id)
                        .Select(y => new Package
                        {
                            Id = y.Id,
                            TrackingNumber = y.TrackingNumber,
                            Carrier = y.Carrier,
                            ServiceType = y.ServiceType
                        })
                        .ToList();

                    // Tracking events are sorted newest first by EventDate before they are
                    // attached.
                    var trackContainers = context.TrackContainers
                        .Where(x => x.FkContainerId == container.Id)
                        .OrderByDescending(x => x.EventDate)
                        .Select(x => new TrackContainer
                        {
                            Id = x.Id,
                            EventCode = x.EventCode,
                            EventDescription = x.EventDescription,
                            EventDate = x.EventDate,
                            EventLocation = x.EventLocation,
                            EventZip = x.EventZip

                        })
                        .ToList();

                    container.FkTrackContainers = trackContainers;
                    // An empty Bin stands in for a missing one, so callers can read FkBin without
                    // a null check.
                    container.FkBin = containerBin ?? new Bin();
                    container.FkPackages = packages;
                }

                return container;
            }
        }

        /// <summary>
        /// Returns a site's containers created in the last 30 days, measured from the server's
        /// local clock, that have a closed event but no manifested event, newest first, with their
        /// bin and site loaded.
        /// </summary>
        public async Task<List<Container>> GetContainersForEvs(string name)
        {
            using (var context = factory.CreateDbContext())
            {
                var containers = await context.Containers
                                            .Include(x => x.FkBin)
                                            .Include(x => x.FkSite)
                                            .Where(c => c.SiteName == name
                                                        && c.CreateDateUtc >= DateTime.Now.AddDays(-30)
                                                        && c.FkContainerEvents.Any(x => x.Status == ContainerConstants.ClosedStatus)
                                                        && !c.FkContainerEvents.Any(x => x.Status == ContainerConstants.ManifestedStatus))
                                            .OrderByDescending(e => e.CreateDateUtc)
                                            .ToListAsync();

                return containers ?? new List<Container>();
            }
        }


        /// <summary>
        /// Returns the Status of the container's most recent event by CreateDateUtc, or an empty
        /// string when the container has no events or does not exist.
        /// </summary>
        public async Task<string> GetContainerStatus(int containerId)
        {
            using (var context = factory.CreateDbContext())
            {
                var status = await context.Containers
                                            .AsNoTracking()
                                            .Where(c => c.Id == containerId)
                                            .SelectMany(c => c.FkContainerEvents)
                                            .OrderByDescending(e => e.CreateDateUtc)
                                            .Select(c => c.Status)
                                            .FirstOrDefaultAsync();

                return status ?? string.Empty;
            }
        }

        /// <summary>
        /// Both ends of the date range are inclusive, and it is compared with CreateDateUtc. A
        /// container is left out when any of its events has the literal status "STC".
        /// </summary>
        public async Task<List<Container>> GetNoStcDatasets(string siteName, DateTime startDateUtc, DateTime endDateUtc)
        {
            using (var context = factory.CreateDbContext())
            {
                var datasets = await context.Containers
                                            .Include(x => x.FkContainerEvents)
                                            .Where(y => y.SiteName == siteName
                                                        && y.CreateDateUtc >= startDateUtc
                                                        && y.CreateDateUtc <= endDateUtc
                                                        && !y.FkContainerEvents.Any(z => z.Status == "STC"))
                                            .ToListAsync();

                return datasets ?? new List<Container>();
            }
        }

        /// <summary>
        /// A container matches when either its TrackingNumber or its UspsContainerId is in the
        /// list; an empty list matches nothing. Events are loaded with each container.
        /// </summary>
        public async Task<List<Container>> GetContainersByTrackingNumber(List<string> trackingNumbers)
        {
            using (var context = factory.CreateDbContext())
            {
                var datasets = await context.Containers
                                            .Include(x => x.FkContainerEvents)
                                            .Where(y => trackingNumbers.Contains(y.TrackingNumber) || trackingNumbers.Contains(y.UspsContainerId))
                                            .ToListAsync();

                return datasets ?? new List<Container>();
            }
        }
        /// <summary>
        /// Returns one page of a site's unmanifested containers created since startDateUtc on
        /// CreateDateUtcCosmos, not CreateDateUtc. Sorting by Id keeps pages stable: with pageSize
        /// 50 and skip 100, rows 101 to 150 in Id order come back.
        /// </summary>
        public async Task<List<Container>> GetContainersForSummary(string siteName, DateTime startDateUtc, int pageSize, int skip = 0)
        {
            using (var context = factory.CreateDbContext())
            {
                return await context.Containers.AsNoTracking()
                                            .Include(c => c.FkContainerEvents)
                                            .Include(c => c.FkBin)
                                            .Where(c => c.SiteName == siteName
                                            && c.CreateDateUtcCosmos >= startDateUtc
                                            && !c.FkContainerEvents.Any(ce => ce.Status == ContainerConstants.ManifestedStatus))
                                            .OrderBy(c => c.Id)
                                            .ThenBy(c => c.CreateDateUtcCosmos)
                                            .Skip(skip)
                                            .Take(pageSize)
                                            .Select(c => new Container
                                            {
                                                Id = c.Id,
                                                UspsContainerId = c.UspsContainerId,
                                                Carrier = c.Carrier,
                                                ServiceType = c.ServiceType,
                                                ContainerType = c.ContainerType,
                                                Cost = c.Cost,
                                                Charge = c.Charge,
                                                WeightInOunces = c.WeightInOunces,
                                                FkBin = c.FkBin,
                                                FkContainerEvents = c.FkContainerEvents
                                            })
                                            .ToListAsync();
            }
        }

        /// <summary>
        /// Counts the same rows GetContainersForSummary pages through, so the total and the pages
        /// agree only while the two filters are kept identical.
        /// </summary>
        public async Task<int> GetContainerCountForContainerSummary(string siteName, DateTime startDateUtc)
        {
            using (var context = factory.CreateDbContext())
            {
                return await context.Containers.AsNoTracking()
                                            .Where(c => c.SiteName == siteName
                                            && c.CreateDateUtcCosmos >= startDateUtc
                                            && !c.FkContainerEvents.Any(ce => ce.Status == ContainerConstants.ManifestedStatus))
                                            .CountAsync();
            }
        }
    }
}

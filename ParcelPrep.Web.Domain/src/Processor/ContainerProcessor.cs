/*
 * Turns container records fetched from the container repository into view models for two uses: a
 * search for a single container, and a paged summary of a site's containers. The constructor
 * builds one AutoMapper mapper that holds every map both methods need, so later calls only call
 * Map. The search maps the container, then fills in the manifest date, the latest status, the last
 * known tracking details and the container events, all taken from its navigation collections. The
 * summary counts the matching containers, fetches one page, maps each container and attaches its
 * own mapped events. Both public methods catch any exception, log its message and return a failed
 * result instead of throwing.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models.Infrastructure;
using ParcelPrep.Web.Shared.Models;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Processor
{
    public class ContainerProcessor : IContainerProcessor
    {
        //constructor injection
        private readonly IContainerRepository containerRepository;
        private ILogger<ContainerProcessor> logger;
        private IMapper mapper;

        public ContainerProcessor(IContainerRepository containerRepository, ILogger<ContainerProcessor> logger)
        {
            this.containerRepository = containerRepository;
            this.logger = logger;
            // The mapper configuration is built once per processor instance. ReverseMap on the
            // first three maps also allows mapping view models back to entities, which nothing in
            // this class calls.
            this.mapper = new MapperConfiguration(mapperConfig =>
            {
                // Packages and Events are filled from FkPackages and FkTrackContainers through the
                // Package and TrackContainer maps below. The drop-ship site and destination fields
                // are flattened out of FkBin.
                mapperConfig.CreateMap<Reports.Data.Models.Container, ContainerSearchResultVM>()
                            .ForMember(x => x.Packages, opt => opt.MapFrom(x => x.FkPackages))
                            .ForMember(x => x.Events, opt => opt.MapFrom(x => x.FkTrackContainers))
                            .ForMember(x => x.DropShipSiteCSZ, opt => opt.MapFrom(x => x.FkBin.DropShipSiteCsz))
                            .ForMember(x => x.DropShipSiteDescription, opt => opt.MapFrom(x => x.FkBin.DropShipSiteDescription))
                            .ForMember(x => x.DropShipSiteKey, opt => opt.MapFrom(x => x.FkBin.DropShipSiteKey))
                            .ForMember(x => x.DestinationType, opt => opt.MapFrom(x => x.FkBin.DestinationType))
                            .ReverseMap();

                // Tracking entries store their type in EventCode, so it is renamed to EventType
                // here.
                mapperConfig.CreateMap<Reports.Data.Models.TrackContainer, ContainerSearchEventVM>()
                            .ForMember(x => x.EventType, opt => opt.MapFrom(x => x.EventCode))
                            .ReverseMap();

                mapperConfig.CreateMap<Reports.Data.Models.Package, ContainerSearchPackagesVM>()
                            .ReverseMap();

                mapperConfig.CreateMap<Reports.Data.Models.Container, Models.ContainerSummaryVM>()
                .ForMember(cs => cs.BinCode, opt => opt.MapFrom(c => c.FkBin.BinCode));

                mapperConfig.CreateMap<Reports.Data.Models.ContainerEvent, Models.ContainerEventSummaryVM>();
            }).CreateMapper();
        }

        public async Task<IResult<ContainerSearchResultVM>> GetContainerSearch(ContainerSearchRequestVM request)
        {
            try
            {
                // The returned container is used right away with no null check, so a null
                // container or collection raises an exception, which is caught and reported as a
                // failed result.
                var container = await containerRepository.GetContainerBySearchString(request.SearchString, request.ClientName);

                // Takes the creation date of the first MANIFESTED event in collection order. When
                // there is none, FirstOrDefault yields DateTime.MinValue, which is turned into
                // null below.
                var manifestDate = container.FkContainerEvents
                                            .Where(x => x.Status == "MANIFESTED")
                                            .Select(x => x.CreateDateUtc)
                                            .FirstOrDefault();

                var result = mapper.Map<ContainerSearchResultVM>(container);
                // The first tracking entry, in whatever order the repository supplied, is treated
                // as the last known location.
                var firstTrackingEntry = container.FkTrackContainers.FirstOrDefault();
                result.ManifestDate = manifestDate == DateTime.MinValue ? null : manifestDate;
                // Status is that of the newest container event by CreateDateUtc, or null when the
                // container has no events.
                result.Status = container.FkContainerEvents.OrderByDescending(x => x.CreateDateUtc)
                                                            .Select(x => x.Status)
                                                            .FirstOrDefault();

                if (firstTrackingEntry != null)
                {
                    result.LastKnownLocation = firstTrackingEntry.EventLocation;
                    result.LastKnownDesc = firstTrackingEntry.EventDescription;
                    result.LastKnownDate = firstTrackingEntry.EventDate;
                    result.LastKnownZip = firstTrackingEntry.EventZip;
                }

                result.PiecesInContainer = result.Packages.Count;

                if (container.FkContainerEvents.Any())
                {
                    // Container events are mapped by hand: Type becomes EventType and Source
                    // becomes EventLocation. They are appended after the tracking events, and then
                    // the whole list is re-sorted newest first, so the two kinds interleave by
                    // date. For example, a container event on 5 June comes before a tracking event
                    // on 3 June.
                    var events = container.FkContainerEvents.Select(x => new ContainerSearchEventVM
                    {
                        EventDate = x.CreateDateUtc,
                        EventDescription = x.Description,
                        EventType = x.Type,
                        EventLocation = x.Source,
                        EventStatus = x.Status
                    });

                    result.Events.AddRange(events);
                    result.Events = result.Events.OrderByDescending(x => x.EventDate).ToList();

                }

                return Result<ContainerSearchResultVM>.Success(result);
            }
            catch (Exception ex)
            {
                logger.LogError($"GetContainerSearch: {ex.Message}");
                return Result<ContainerSearchResultVM>.Fail("Failed to retrieve container search result");
            }
        }

        //multiple queries to DB
        public async Task<PaginatedResult<Models.ContainerSummaryVM>> GetContainersForSummary(string siteName, DateTime startDateUtc, int skip)
        {
            try
            {
                // Page size is fixed at 10, and skip is an item offset, not a page number.
                int pageSize = 10;

                // The total count is fetched by a separate query from the page itself, so each
                // call makes two repository round trips.
                var totalCount = await containerRepository.GetContainerCountForContainerSummary(siteName, startDateUtc);

                var containersPopulated = await containerRepository.GetContainersForSummary(siteName, startDateUtc, pageSize, skip);

                var containerSummaries = containersPopulated.Select(container => mapper.Map<Models.ContainerSummaryVM>(container)).ToList();

                foreach (var containerSummary in containerSummaries)
                {
                    //try and get events for that container
                    var relevantEvents = containersPopulated.Where(c => c.Id == containerSummary.Id).Select(c => c.FkContainerEvents).FirstOrDefault() ?? new List<Reports.Data.Models.ContainerEvent>();

                    //map those events to the retrived containers
                    containerSummary.ContainerEvents = GetContainerEventsForSingleContainer(relevantEvents).ToList();
                }

                // The page index is derived by integer division. For example, skip 25 gives 25 /
                // 10 = 2, so an offset that is not a multiple of 10 rounds down.
                return PaginatedResult<Models.ContainerSummaryVM>.Success(
                        containerSummaries,
                        totalCount,
                        skip / pageSize,
                        pageSize
                    );
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message);
                return PaginatedResult<Models.ContainerSummaryVM>.Failure("Could not retrieve containers");
            }
        }

        /// <summary>
        /// Always returns a new list, which is empty for empty input. The Any check only skips the
        /// mapping call.
        /// </summary>
        private IEnumerable<Models.ContainerEventSummaryVM> GetContainerEventsForSingleContainer(IEnumerable<Reports.Data.Models.ContainerEvent> containerEvents)
        {
            List<Models.ContainerEventSummaryVM> containerEventSummaries = new List<Models.ContainerEventSummaryVM>();

            if (containerEvents.Any())
            {
                containerEventSummaries.AddRange(containerEvents.Select(ce => mapper.Map<Models.ContainerEventSummaryVM>(ce)).ToList());
            }

            return containerEventSummaries;
        }
    }
}

/*
 * Manages active groups: typed sets of bins, bin maps, rates, service rules or markups, each
 * scoped to a site, a client, a subclient, or none of these. Publish checks the dates in the
 * site's time zone, sends an export message to a queue picked by group type, and only then marks
 * the group published. The copy methods insert a new group and bulk-insert clones of the source
 * group's child rows, re-pointed at it. The listing methods map published groups to grid items and
 * pass them through InnerActiveGroupMap, which sets the archive and active flags.
 */
using AutoMapper;
using Microsoft.Extensions.Configuration;
using ParcelPrep.Reports.Data;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DaldeZoCore.AzureExtensions.Interfaces;
using DaldeZoCore.Common.Constants;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Common.Utilities;


namespace ParcelPrep.Web.Domain.Processor
{
    public class ActiveGroupProcessor : IActiveGroupProcessor
    {
        private readonly IActiveGroupRepository activeGroupRepository;
        private readonly IBinMapRepository binMapRepository;
        private readonly IBinRepository binRepository;
        /// <summary>
        /// The bulk repositories are used only by the two copy methods, to write cloned child rows
        /// in one call. The matching plain repositories read the source rows.
        /// </summary>
        private readonly IBulkRepository<Bin> binBulkRepository;
        private readonly IBulkRepository<BinMap> binMapBulkRepository;
        private readonly IBulkRepository<Markup> markupBulkRepository;
        private readonly IBulkRepository<Rate> rateBulkRepository;
        private readonly IBulkRepository<ServiceRule> serviceRuleBulkRepository;
        private readonly IClientRepository clientRepository;
        /// <summary>
        /// Read only by GetDestinationQueue, to turn a group type into a queue name.
        /// </summary>
        private readonly IConfiguration configuration;
        /// <summary>
        /// Converts entities to ActiveGroupVM and ActiveGroupGridItem, and converts ActiveGroupVM
        /// back to an entity when creating a group.
        /// </summary>
        private readonly IMapper mapper;
        private readonly IMarkupRepository markupRepository;
        /// <summary>
        /// Used only by Publish to enqueue the export message.
        /// </summary>
        private readonly IQueueHelper queueHelper;
        private readonly IRateRepository rateRepository;
        private readonly IServiceRuleRepository serviceRuleRepository;
        private readonly ISiteRepository siteRepository;
        private readonly ISubClientRepository subClientRepository;

        public ActiveGroupProcessor(IActiveGroupRepository activeGroupRepository,
            ISiteRepository siteRepository, ISubClientRepository subClientRepository,
            IClientRepository clientRepository,
            IBulkRepository<Bin> binBulkRepository, IBulkRepository<BinMap> binMapBulkRepository,
            IBulkRepository<Markup> markupBulkRepository,
            IBulkRepository<Rate> rateBulkRepository, IBulkRepository<ServiceRule> serviceRuleBulkRepository,
            IBinRepository binRepository, IBinMapRepository binMapRepository, IMarkupRepository markupRepository,
            IRateRepository rateRepository, IServiceRuleRepository serviceRuleRepository, IQueueHelper queueHelper,
            IConfiguration configuration, IMapper mapper)
        {
            this.activeGroupRepository = activeGroupRepository;
            this.binBulkRepository = binBulkRepository;
            this.binMapBulkRepository = binMapBulkRepository;
            this.binMapRepository = binMapRepository;
            this.binRepository = binRepository;
            this.clientRepository = clientRepository;
            this.configuration = configuration;
            this.mapper = mapper;
            this.queueHelper = queueHelper;
            this.rateBulkRepository = rateBulkRepository;
            this.rateRepository = rateRepository;
            this.serviceRuleBulkRepository = serviceRuleBulkRepository;
            this.serviceRuleRepository = serviceRuleRepository;
            this.siteRepository = siteRepository;
            this.subClientRepository = subClientRepository;
            this.markupBulkRepository = markupBulkRepository;
            this.markupRepository = markupRepository;
        }

        /// <summary>
        /// Returns a failure with a fixed message for a missing group, bad dates, or any exception.
        /// The group is saved only on the success path, so the date fields set below stay in memory
        /// when publishing fails.
        /// </summary>
        public async Task<IResult> Publish(ActiveGroupPublishVM vm)
        {
            try
            {
                // Filtering on IsPublished == false means a second publish of the same id finds
                // nothing and fails.
                ActiveGroup group = await activeGroupRepository.QueryFirstOrDefaultAsync(x => x.Id == vm.ActiveGroupId && x.IsPublished == false);

                if (group == null)
                {
                    return Result.Fail("Could not publish");
                }

                int? siteIdDB = group.FkSiteId;
                // vm.StartDate and vm.EndDate are read as local times in the site's zone. Groups
                // with no site use "CENTRAL" instead.
                string timezone = siteIdDB != null
                                ? (await siteRepository.QueryFirstOrDefaultAsync(x => x.Id == group.FkSiteId)).TimeZone
                                : "CENTRAL";

                // Becomes the first segment of the queue message. For client and subclient types
                // it holds the client or subclient name, not a site name.
                string siteName = string.Empty;

                // Site Landing Screen Types
                if (group.Type == ActiveGroupConstants.BINS || group.Type == ActiveGroupConstants.CONTAINERRATES)
                {
                    siteName = (await siteRepository.GetById(group.FkSiteId.GetValueOrDefault())).Name;
                }
                // Client Landing Screen Types
                else if (group.Type == ActiveGroupConstants.RATES || group.Type == ActiveGroupConstants.CLIENTZIPLISTRATES)
                {
                    siteName = (await clientRepository.GetById(group.FkClientId.GetValueOrDefault())).Name;
                }
                // Global, No Site/Client Landing Screen Types
                else if (group.Type == ActiveGroupConstants.SYSTEMRATES || group.Type == ActiveGroupConstants.COMMERCIALRATES || group.Type == ActiveGroupConstants.ZIPLISTRATES)
                {
                    siteName = "GLOBAL";
                }
                // SubClient Landing Screen Types
                else
                {
                    // Reached by any type not matched above, such as SERVICERULES, BINMAPS or
                    // MARKUPS. GetValueOrDefault passes 0 when the group has no subclient id.
                    siteName = (await subClientRepository.GetById(group.FkSubClientId.GetValueOrDefault())).Name;
                }

                group.PublishDateUtc = DateTime.UtcNow;

                group.StartDateUtc = TimeZoneUtility.GetUTCFromLocalTime(vm.StartDate, timezone);

                // For markups, a start on the same UTC day as publishing is moved up to the
                // publish instant, so it passes the StartDateUtc >= PublishDateUtc test below.
                // Example: publishing at 15:00 UTC with a start that converts to 05:00 UTC that
                // day gives a start of 15:00.
                if (group.Type == ActiveGroupConstants.MARKUPS)
                {
                    if (group.PublishDateUtc.Date == group.StartDateUtc.Date)
                    {
                        group.StartDateUtc = group.PublishDateUtc;
                    }
                }

                //Need to add an hour to push processing ahead of UI refresh
                group.EndDateUtc = vm.EndDate != null && group.Type == ActiveGroupConstants.MARKUPS ? TimeZoneUtility.GetUTCFromLocalTime(((DateTime)vm.EndDate).AddHours(1), timezone) : null;

                // When EndDateUtc is null, the lifted comparison is false, so a markup without an
                // end date passes this check.
                if (group.Type == ActiveGroupConstants.MARKUPS)
                {
                    if (group.StartDateUtc > group.EndDateUtc)
                    {
                        return Result.Fail("Please select an end date after start date");
                    }
                }

                // && binds tighter than ||, so this reads (markup and start >= publish time) or
                // (start later than 24 hours ago). Any type, including markups, passes with a
                // start up to a day in the past. Example: a start 10 hours ago passes, but one 30
                // hours ago fails.
                if (group.Type == ActiveGroupConstants.MARKUPS && group.StartDateUtc >= group.PublishDateUtc
                    || (group.StartDateUtc > DateTime.UtcNow.AddDays(-1)))
                {
                    string destinationQueue = GetDestinationQueue(group.Type);
                    // The message is name, "_FALSE_SYSTEM_", then the group id. Example: name
                    // "North" with group 42 gives "North_FALSE_SYSTEM_42".
                    await queueHelper.AddQueueMessage(destinationQueue, $"{siteName}_FALSE_SYSTEM_{group.Id}");

                    // The flag is set and saved only after the enqueue returns. If the enqueue
                    // throws, the group stays unpublished and can be published again.
                    group.IsPublished = true;
                    await activeGroupRepository.UpdateAsync(group);

                    return Result.Success("Active group has been published");
                }
                return Result.Fail("Please select a start date in the future");
            }
            catch (Exception ex)
            {
                // The exception text is not passed on; callers see only this generic message.
                return Result.Fail("Active group publish has failed");
            }
        }

        /// <summary>
        /// Same list as GetActiveGroupsBySite, but keeps only items whose IsArchive is false after
        /// InnerActiveGroupMap. That leaves the active group plus any not-yet-started groups the
        /// mapper did not flag.
        /// </summary>
        public async Task<IResult> GetCurrentActiveGroupsBySite(string type, string siteName)
        {
            try
            {
                var act = await InnerActiveGroupsBySite(type, siteName);
                return Result<IEnumerable<ActiveGroupGridItem>>.Success(act.Where(x => x.IsArchive == false));
            }
            catch (Exception ex)
            {
                return Result<IEnumerable<ActiveGroupGridItem>>.Fail(ex.Message);
            }
            
        }

        /// <summary>
        /// Returns every item, archived ones included, with the flags set by InnerActiveGroupMap.
        /// </summary>
        public async Task<IResult> GetActiveGroupsBySite(string type, string siteName)
        {
            try
            {
                var act = await InnerActiveGroupsBySite(type, siteName);
                return Result<IEnumerable<ActiveGroupGridItem>>.Success(act);
            }
            catch (Exception ex)
            {
                return Result<IEnumerable<ActiveGroupGridItem>>.Fail(ex.Message);
            }

        }

        public async Task<IResult> GetActiveGroupsBySubClient(string type, string subClient)
        {
            try
            {
                
                var act = await InnerActiveGroupsBySubClient(type, subClient);
                return Result<IEnumerable<ActiveGroupGridItem>>.Success(act);
            }
            catch (Exception ex)
            {
                return Result<IEnumerable<ActiveGroupGridItem>>.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Builds the list inline rather than through an Inner helper, but uses the same flagging
        /// step.
        /// </summary>
        public async Task<IResult> GetActiveGroupsByClient(string type, string client)
        {
            try
            {
                List<ActiveGroupGridItem> map = (await activeGroupRepository.GetPublishedActiveGroupInOrderByClient(type, client)).Select(x => mapper.Map<ActiveGroupGridItem>(x)).ToList();

                return Result<IEnumerable<ActiveGroupGridItem>>.Success(await InnerActiveGroupMap(map));
            }
            catch (Exception ex)
            {
                return Result<IEnumerable<ActiveGroupGridItem>>.Fail(ex.Message);
            }
            
        }

        /// <summary>
        /// Lists published groups of one type across all scopes, ordered by the repository.
        /// </summary>
        public async Task<IResult> GetActiveGroupsByType(string type)
        {
            
            try
            {
                List<ActiveGroupGridItem> map = (await activeGroupRepository.GetPublishedActiveGroupInOrderByType(type)).Select(x => mapper.Map<ActiveGroupGridItem>(x)).ToList();

                return Result<IEnumerable<ActiveGroupGridItem>>.Success(await InnerActiveGroupMap(map));
            }
            catch (Exception ex)
            {
                return Result<IEnumerable<ActiveGroupGridItem>>.Fail(ex.Message);
            }
            
        }

        /// <summary>
        /// Loads the group together with its site, so the mapper can fill site fields of the view
        /// model.
        /// </summary>
        public async Task<IResult<ActiveGroupVM>> GetActiveGroupById(int Id)
        {
            try
            {
                ActiveGroup group = await activeGroupRepository.GetActiveGroupWithSite(Id);
                return Result<ActiveGroupVM>.Success(mapper.Map<ActiveGroupVM>(group));
            }
            catch (Exception ex)
            {
                return Result<ActiveGroupVM>.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Any failure in name lookup or insert, including a name that matches no record, comes
        /// back as a failed result carrying the exception message.
        /// </summary>
        public async Task<IResult<int>> AddActiveGroup(ActiveGroupVM activeGroupVM)
        {
            try
            {
                int id = await CreateActiveGroup(activeGroupVM);
                return Result<int>.Success(id);
            }
            catch (Exception ex)
            {
                return Result<int>.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Only unpublished groups can be deleted; asking for a published or unknown id returns a
        /// failure and deletes nothing.
        /// </summary>
        public async Task<IResult> DeleteUnpublishedActiveGroup(int activeGroupId)
        {
            try
            {
                bool groupExists = (await activeGroupRepository.QueryFirstOrDefaultOrderByDescAsync(x => x.IsPublished == false && x.Id == activeGroupId)) != null;

                if (!groupExists)
                {
                    return Result.Fail("Active group doesn't exist or is already published");
                }

                await activeGroupRepository.DeleteAsync(activeGroupId);

                return Result.Success();
            }
            catch (Exception ex)
            {
                return Result.Fail(ex.Message);
            }
        }

        /// <summary>
        /// The new group copies scope, type and author, but not description, file name or dates. It
        /// starts unpublished, with a fresh CosmosId.
        /// </summary>
        public async Task<IResult<int>> CopyActiveGroup(int activeGroupId, string addedBy)
        {
            try
            {
                var copyFrom = await activeGroupRepository.QueryFirstOrDefaultAsync(x => x.Id == activeGroupId);
                string type = copyFrom.Type;
                // These six types all keep their rows in the Rate table, so they share one copy
                // branch.
                var rateActiveGroupConstants = new List<string> { ActiveGroupConstants.SYSTEMRATES, ActiveGroupConstants.CONTAINERRATES, ActiveGroupConstants.RATES, ActiveGroupConstants.COMMERCIALRATES, ActiveGroupConstants.CLIENTZIPLISTRATES, ActiveGroupConstants.ZIPLISTRATES };
                var activeGroup = new ActiveGroup()
                {
                    AddedBy = addedBy,
                    FkClientId = copyFrom.FkClientId,
                    FkSiteId = copyFrom.FkSiteId,
                    FkSubClientId = copyFrom.FkSubClientId,
                    CreateDateUtc = DateTime.UtcNow,
                    CosmosId = Guid.NewGuid().ToString(),
                    Type = copyFrom.Type
                };
                
                // Must run before the child copy, because the clones need the new group's
                // generated Id as their foreign key.
                var copyToActiveGroup = await activeGroupRepository.InsertAsync(activeGroup);

                #region MASSCOPY
                if (type == ActiveGroupConstants.BINS)
                {
                    // The loaded entities are changed in place and reused as the new rows. Id is
                    // reset to 0 and the foreign key points at the copy, so the bulk insert adds
                    // rows to the new group.
                    var bins = await binRepository.QueryAsync(x => x.FkActiveGroupId == copyFrom.Id);

                    bins.ForEach(x => {
                        x.Id = 0;
                        x.FkActiveGroupId = copyToActiveGroup.Id;
                    });
                    await binBulkRepository.BulkInsertAsync(bins);
                }

                else if (type == ActiveGroupConstants.BINMAPS)
                {
                    // Same clone pattern as bins, applied to bin maps.
                    var binmaps = await binMapRepository.QueryAsync(x => x.FkActiveGroupId == copyFrom.Id);

                    binmaps.ForEach(x => {
                        x.Id = 0;
                        x.FkActiveGroupId = copyToActiveGroup.Id;
                    });
                    await binMapBulkRepository.BulkInsertAsync(binmaps);
                }

                else if (rateActiveGroupConstants.Contains(type))
                {
                    // Same clone pattern, for rows of any of the six rate types.
                    var rates = await rateRepository.QueryAsync(x => x.FkActiveGroupId == copyFrom.Id);

                    rates.ForEach(x => {
                        x.Id = 0;
                        x.FkActiveGroupId = copyToActiveGroup.Id;
                    });
                    await rateBulkRepository.BulkInsertAsync(rates);
                }

                else if (type == ActiveGroupConstants.SERVICERULES)
                {
                    // Same clone pattern, applied to service rules.
                    var serviceRules = await serviceRuleRepository.QueryAsync(x => x.FkActiveGroupId == copyFrom.Id);

                    serviceRules.ForEach(x => {
                        x.Id = 0;
                        x.FkActiveGroupId = copyToActiveGroup.Id;
                    });
                    await serviceRuleBulkRepository.BulkInsertAsync(serviceRules);
                }
                
                else if (type == ActiveGroupConstants.MARKUPS)
                {
                    // Same clone pattern, applied to markups.
                    var markups = await markupRepository.QueryAsync(x => x.FkActiveGroupId == copyFrom.Id);

                    markups.ForEach(x => {
                        x.Id = 0;
                        x.FkActiveGroupId = copyToActiveGroup.Id;
                    });
                    await markupBulkRepository.BulkInsertAsync(markups);
                }
                else { throw new NotImplementedException(); }
                #endregion

                return Result<int>.Success(copyToActiveGroup.Id);

            }
            catch (Exception ex)

            {
                return Result<int>.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Copies a markup group to a subclient named in the request. The subclient is looked up
        /// only within the source group's site, and the request supplies the description and
        /// author.
        /// </summary>
        public async Task<IResult<int>> CopyActiveGroupToSubClient(ActiveGroupCopyToSubClientRequest request)
        {
            try
            {
                var copyFrom = await activeGroupRepository.QueryFirstOrDefaultAsync(x => x.Id == request.ActiveGroupId);
                string type = copyFrom.Type;

                // The projection fetches only Id, which is all the new group needs.
                var subclients = await subClientRepository.QueryAsync(x => x.Name == request.SubClientName && x.FkSiteId == copyFrom.FkSiteId, s => new SubClient { Id = s.Id });
                // The null-conditional operator yields null when no subclient matches, so the copy
                // is then created without a subclient id.
                int? subClientId = subclients.FirstOrDefault()?.Id;

                var activeGroup = new ActiveGroup()
                {
                    AddedBy = request.UserId,
                    FkClientId = copyFrom.FkClientId,
                    FkSiteId = copyFrom.FkSiteId,
                    FkSubClientId = subClientId,
                    CreateDateUtc = DateTime.UtcNow,
                    CosmosId = Guid.NewGuid().ToString(),
                    Type = copyFrom.Type,
                    Description = request.Description,
                };

                var copyToActiveGroup = await activeGroupRepository.InsertAsync(activeGroup);

                #region MASSCOPY
                // Markups are the only type this method copies; any other type ends in the failure
                // branch.
                if (type == ActiveGroupConstants.MARKUPS)
                {
                    var markups = await markupRepository.QueryAsync(x => x.FkActiveGroupId == copyFrom.Id);

                    markups.ForEach(x =>
                    {
                        x.Id = 0;
                        x.FkActiveGroupId = copyToActiveGroup.Id;
                    });
                    await markupBulkRepository.BulkInsertAsync(markups);
                }
                else { throw new NotImplementedException(); }
                #endregion

                return Result<int>.Success(copyToActiveGroup.Id);

            }
            catch (Exception ex)

            {
                return Result<int>.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Builds a query, without running it, for published groups of one type with no site,
        /// client or subclient. It runs when the caller enumerates it against the given context.
        /// Only the five projected fields are filled; the other grid fields keep their default
        /// values.
        /// </summary>
        public async Task<IQueryable<ActiveGroupGridItem>> GetGlobalActiveGroup(ReportsDbContext context, string type)
        {
            try
            {
                return context.ActiveGroups.Where(x => x.Type == type && x.IsPublished==true  && (x.FkSubClientId == null && x.FkClientId == null && x.FkSiteId == null))
                   .Select(x => new ActiveGroupGridItem()
                   {
                       Id = x.Id,
                       Description = x.Description,
                       FileName = x.FileName,
                       StartDateUTC = x.StartDateUtc,
                       CreateDateUTC = x.CreateDateUtc,
                   });
            }
            catch (Exception ex)
            { return null; }
        }

        /// <summary>
        /// Same as GetActiveGroupsBySubClient, but matches any name in the list.
        /// </summary>
        public async Task<IResult> GetActiveGroupsBySubClients(string type, List<string> subClients)
        {
            try
            {
                var act = await InnerActiveGroupsBySubClients(type, subClients);
                return Result<IEnumerable<ActiveGroupGridItem>>.Success(act);
            }
            catch (Exception ex)
            {
                return Result<IEnumerable<ActiveGroupGridItem>>.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Same as GetActiveGroupsBySite, but matches any site name in the list.
        /// </summary>
        public async Task<IResult> GetActiveGroupsBySites(string type, List<string> sites)
        {
            try
            {
                var act = await InnerActiveGroupsBySites(type, sites);
                return Result<IEnumerable<ActiveGroupGridItem>>.Success(act);
            }
            catch (Exception ex)
            {
                return Result<IEnumerable<ActiveGroupGridItem>>.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Fills in missing foreign keys by looking up the given names. A null name or "GLOBAL"
        /// leaves that key null, so the group is scope-free on that level. The passed view model is
        /// itself changed, then mapped, given a new CosmosId, and inserted. The new id is returned.
        /// </summary>
        private async Task<int> CreateActiveGroup(ActiveGroupVM activeGroupVM)
        {
            if (activeGroupVM.FkClientId == null && activeGroupVM.ClientName != null && activeGroupVM.ClientName != "GLOBAL")
            {
                // Takes the first client with this exact name; an unknown name makes the .Id
                // access throw, which AddActiveGroup turns into a failure.
                activeGroupVM.FkClientId = (await clientRepository.QueryFirstOrDefaultAsync(x => x.Name == activeGroupVM.ClientName)).Id;
            }

            if (activeGroupVM.FkSiteId == null && activeGroupVM.SiteName != null && activeGroupVM.SiteName != "GLOBAL")
            {
                activeGroupVM.FkSiteId = (await siteRepository.QueryFirstOrDefaultAsync(x => x.Name == activeGroupVM.SiteName)).Id;
            }

            if (activeGroupVM.FkSubClientId == null && activeGroupVM.SubclientName != null && activeGroupVM.SubclientName != "GLOBAL")
            {
                activeGroupVM.FkSubClientId = (await subClientRepository.QueryFirstOrDefaultAsync(x => x.Name == activeGroupVM.SubclientName)).Id;
            }

            // Mapping happens after the lookups, so the resolved ids reach the entity.
            var activeGroup = mapper.Map<ActiveGroup>(activeGroupVM);

            activeGroup.CosmosId = Guid.NewGuid().ToString();

            return (await activeGroupRepository.InsertAsync(activeGroup)).Id;
        }

        private async Task<List<ActiveGroupGridItem>> InnerActiveGroupsBySubClient(string type, string subClientName)
        {
            List<ActiveGroupGridItem> map = (await activeGroupRepository.GetPublishedActiveGroupInOrderBySubClient(type, subClientName)).Select(x => mapper.Map<ActiveGroupGridItem>(x)).ToList();
       
            return await InnerActiveGroupMap(map);
        }

        /// <summary>
        /// Flags items in place and returns the same list in its original order. Every published
        /// item whose start is before now is marked archived. The newest of them, by start and then
        /// creation time, is made active only if its EndDateUTC is after now. Example: with starts
        /// three days ago, yesterday and tomorrow, the one from yesterday is checked. If its end is
        /// in the past, all started items stay archived and none is active. The not-yet-started
        /// item is left unchanged.
        /// </summary>
        private async Task<List<ActiveGroupGridItem>> InnerActiveGroupMap(List<ActiveGroupGridItem> map)
        {
            DateTime today = DateTime.UtcNow;
            // Deferred query, enumerated by the ToList below. The flags it changes do not affect
            // its filter, so firstItem picks the same newest item.
            var startedGroups = map.Where(x => x.IsPublished == true).Where(x => today > x.StartDateUTC).OrderByDescending(x => x.StartDateUTC).ThenByDescending(x => x.CreateDateUTC);

            var firstItem = map.Where(x => x.IsPublished == true).Where(x => today > x.StartDateUTC).OrderByDescending(x => x.StartDateUTC).ThenByDescending(x => x.CreateDateUTC).FirstOrDefault();
            // ToList is needed because ForEach belongs to List. The items are the same objects
            // held in map, so the flags show in the returned list.
            startedGroups.ToList().ForEach(x => { x.IsArchive = true; x.IsPublished = true; });

            if (firstItem != null && firstItem.EndDateUTC > today)
            {
                int itemIndex = map.IndexOf(firstItem);
                firstItem.IsActive = true;
                firstItem.IsArchive = false;
                firstItem.IsPublished = true;
                map[itemIndex] = firstItem;
            }
            return map;
        }

        /// <summary>
        /// Fetches by a single site name and applies the same flagging as the other listing
        /// helpers.
        /// </summary>
        private async Task<List<ActiveGroupGridItem>> InnerActiveGroupsBySite(string type, string siteName)
        {
            List<ActiveGroupGridItem> map = (await activeGroupRepository.GetPublishedActiveGroupInOrder(type, siteName)).Select(x => mapper.Map<ActiveGroupGridItem>(x)).ToList();

            return await InnerActiveGroupMap(map);
        }

        /// <summary>
        /// Maps a group type to a configuration key holding a queue name. Types not listed, and
        /// keys missing from configuration, give an empty string. The ?? handles the null Value
        /// that a missing section returns.
        /// </summary>
        private string GetDestinationQueue(string type)
        {
            string destinationQueue = string.Empty;

            // This grouping of types matches the one Publish uses to choose the message name, with
            // client types here and global types below.
            if (type == ActiveGroupConstants.RATES || type == ActiveGroupConstants.CLIENTZIPLISTRATES)
            {
                destinationQueue = configuration.GetSection("RateExportJobQueue").Value;
            }
            else if (type == ActiveGroupConstants.CONTAINERRATES)
            {
                destinationQueue = configuration.GetSection("ContainerRateExportJobQueue").Value;
            }
            else if (type == ActiveGroupConstants.SYSTEMRATES || type == ActiveGroupConstants.COMMERCIALRATES || type == ActiveGroupConstants.ZIPLISTRATES)
            {
                destinationQueue = configuration.GetSection("SystemRateExportJobQueue").Value;
            }
            else if (type == ActiveGroupConstants.SERVICERULES)
            {
                destinationQueue = configuration.GetSection("ServiceRuleExportJobQueue").Value;
            }
            else if (type == ActiveGroupConstants.BINS)
            {
                destinationQueue = configuration.GetSection("BinExportJobQueue").Value;
            }
            else if (type == ActiveGroupConstants.BINMAPS)
            {
                destinationQueue = configuration.GetSection("BinMapExportJobQueue").Value;
            }
            else if (type == ActiveGroupConstants.MARKUPS)
            {
                destinationQueue = configuration.GetSection("MarkupExportJobQueue").Value;
            }

            return destinationQueue ?? string.Empty;
        }

        /// <summary>
        /// Fetches groups for several subclient names at once, then applies the shared flagging.
        /// </summary>
        private async Task<List<ActiveGroupGridItem>> InnerActiveGroupsBySubClients(string type, List<string> subClients)
        {
            List<ActiveGroupGridItem> map = (await activeGroupRepository.GetPublishedActiveGroupInOrderBySubClients(type, subClients)).Select(x => mapper.Map<ActiveGroupGridItem>(x)).ToList();

            return await InnerActiveGroupMap(map);
        }

        /// <summary>
        /// Fetches groups for several site names at once, then applies the shared flagging.
        /// </summary>
        private async Task<List<ActiveGroupGridItem>> InnerActiveGroupsBySites(string type, List<string> sites)
        {
            List<ActiveGroupGridItem> map = (await activeGroupRepository.GetPublishedActiveGroupInOrderBySites(type, sites)).Select(x => mapper.Map<ActiveGroupGridItem>(x)).ToList();

            return await InnerActiveGroupMap(map);
        }
    }
}

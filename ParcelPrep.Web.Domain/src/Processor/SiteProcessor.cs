/*
 * Serves site data and site publishing through repository, mapper, blob and configuration
 * services. Sites read from the repository become view models or select-list items that carry each
 * site's client as the parent, and site time zones convert local dates to UTC. Publishing loads
 * the site and its client, stamps the publish fields, uploads a JSON site file to the blob
 * location set by "SiteFileImport", registers the web jobs the request enables, and only then
 * saves the site. Most methods catch exceptions, log the message and return a failed Result with
 * fixed text instead of throwing.
 */
using AutoMapper;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared;
using DaldeZoCore.AzureExtensions.Interfaces;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Common.Utilities;
using DaldeZoCore.ParcelPrepExtensions.Models.JsonDtos;

namespace ParcelPrep.Web.Domain.Processor
{
    /// <summary>
    /// Holds no state of its own beyond the injected services, so each call stands alone.
    /// </summary>
    public class SiteProcessor : ISiteProcessor
    {
        private readonly IClientRepository clientRepository;
        private readonly IConfiguration configuration;
        private readonly IFileHelper fileHelper;
        private readonly ILogger<SiteProcessor> logger;
        private readonly IMapper mapper;
        private readonly ISiteRepository siteRepository;
        private readonly IWebJobRepository webJobRepository;

        public SiteProcessor(IClientRepository clientRepository, IConfiguration configuration, IFileHelper fileHelper, ILogger<SiteProcessor> logger, IMapper mapper, ISiteRepository siteRepository, IWebJobRepository webJobRepository)
        {
            this.clientRepository = clientRepository;
            this.configuration = configuration;
            this.fileHelper = fileHelper;
            this.logger = logger;
            this.mapper = mapper;
            this.siteRepository = siteRepository;
            this.webJobRepository = webJobRepository;
        }

        /// <summary>
        /// Each item reads x.FkClient, so the repository query must load the client with every
        /// site; this method has no catch, so errors reach the caller.
        /// </summary>
        public async Task<IEnumerable<SelectItemVM>> GetAllSites() =>
            (await siteRepository.GetAllPublishedSitesAsync()).Select(x => new SelectItemVM
            {
                Text = x.Description,
                Value = x.Name,
                ParentText = x.FkClient.Description,
                ParentValue = x.FkClient.Name,
            });

        public async Task<IEnumerable<SelectItemVM>> GetSitesByClientName(string clientName) =>
             (await siteRepository.GetPublishedSitesByClientAsync(clientName)).Select(x => new SelectItemVM
             {
                 Text = x.Description,
                 Value = x.Name,
                 ParentText = x.FkClient.Description,
                 ParentValue = x.FkClient.Name,
             });

        /// <summary>
        /// Returns the current wall-clock time in the site's stored time zone.
        /// </summary>
        public async Task<DateTime> GetSiteLocalTime(string siteName)
        {
            var timeZone = await siteRepository.GetSiteTimeZone(siteName);
            return TimeZoneUtility.GetLocalTime(timeZone);
        }
        public async Task<string> GetSiteTimeZone(string siteName)
        {
            return await siteRepository.GetSiteTimeZone(siteName);
        }
        /// <summary>
        /// Converts localDate as given, so it yields the start of the day only when the caller
        /// passes a midnight value.
        /// </summary>
        public async Task<DateTime> GetSiteLocalTimeStartOfDayInUtc(string siteName, DateTime localDate)
        {
            var timeZone = await GetSiteTimeZone(siteName);
            return TimeZoneUtility.GetUTCFromLocalTime(localDate, timeZone);
        }

        public async Task<DateTime> GetSiteLocalTimeEndOfDayInUtc(string siteName, DateTime localDate)
        {
            // Moves to the last tick of the local day: a local midnight becomes 23:59:59.9999999
            // of that same day before conversion to UTC.
            var dateTime = localDate.AddDays(1).AddTicks(-1);
            var timeZone = await GetSiteTimeZone(siteName);
            return TimeZoneUtility.GetUTCFromLocalTime(dateTime, timeZone);
        }
        public async Task<IResult<SiteVM>> GetSiteByIdAsync(int siteId)
        {
            try
            {
                // A missing id is not reported as a failure here; whatever the mapper gives for a
                // null site is returned as a success.
                var _site = await siteRepository.QueryFirstOrDefaultAsync(x => x.Id == siteId);
                return Result<SiteVM>.Success(mapper.Map<SiteVM>(_site));
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message);
                return Result<SiteVM>.Fail("Could not retrieve sites for the client");
            }
        }

        public async Task<IResult<IEnumerable<SiteVM>>> GetSitesAsync(int clientId)
        {
            try
            {
                var _sites = await siteRepository.QueryAsync(x => x.FkClientId == clientId);
                // Select is lazy, so the mapping runs when the caller enumerates the result,
                // outside this try block.
                return Result<IEnumerable<SiteVM>>.Success(_sites.Select(x =>
                {
                    return mapper.Map<SiteVM>(x);
                }));
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message);
                return Result<IEnumerable<SiteVM>>.Fail("Could not retrieve sites for the client");
            }
        }

        public async Task<IResult<int>> InsertSiteAsync(SiteVM siteVM)
        {
            try
            {
                var site = mapper.Map<Site>(siteVM);
                // Removes every space, trims other outer whitespace and upper-cases, so "north
                // hub" is stored as "NORTHHUB".
                site.Name = site.Name.Replace(" ", "").Trim().ToUpper();
                var _added = await siteRepository.InsertAsync(site);
                return Result<int>.Success(_added.Id);
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message);
                return Result<int>.Fail("Could not add site");
            }
        }

        public async Task<IResult> PublishSiteAsync(SitePublishRequest request)
        {
            try
            {
                var site = await siteRepository.QueryFirstOrDefaultAsync(x => x.Id == request.SiteId);
                // The client is read only for its Name, which goes into the site file.
                var client = await clientRepository.QueryFirstOrDefaultAsync(x => x.Id == site.FkClientId);
                var clientName = client.Name;
                // Names the blob location that receives the site file.
                var siteBlob = configuration.GetValue<string>("SiteFileImport");
                if (site != null && site.IsPublished)
                {
                    return Result.Fail("Site has been published already or doesn't exist");
                }
                // PublishedDateUtc gets the current time in the request's time zone, and the start
                // date is converted from that zone to UTC.
                site.PublishedDateUtc = TimeZoneUtility.GetLocalTime(request.Timezone);
                site.IsPublished = true;
                site.StartDateUtc = TimeZoneUtility.GetUTCFromLocalTime(request.LocalStartDate, request.Timezone);
                site.PublishedBy = request.PublishedBy;
                // Accepts start dates up to one day in the past: a start 23 hours ago passes, one
                // 25 hours ago falls through to the "future date" failure, and the site is then
                // not saved.
                if (site.StartDateUtc > DateTime.UtcNow.AddDays(-1))
                {
                    //Add start time to site file 
                    // The client name is not part of the site mapping, so it is copied onto the
                    // file DTO here.
                    var siteJson = mapper.Map<SiteFileJson>(site);
                    siteJson.ClientName = clientName;
                    var serialJson = JsonUtility<SiteFileJson>.Serialize(siteJson);
                    // The blob name is the site name plus the server's local time to the minute,
                    // so NORTHHUB published at 14:05 gets a name ending in year, month, day and
                    // 1405.
                    await fileHelper.UploadListOfStringsToBlobAsync(new() { serialJson }, siteBlob, $"{site.Name}_{DateTime.Now:yyyyMMddHHmm}");

                    //add WebJob for the EVS file 
                    if (request.EnableEVS)
                    {
                        // Every job built here takes the site name as its group and the site's
                        // stored time zone, not the request's.
                        var evsWeb = new WebJob
                        {
                            JobGroupName = site.Name,
                            JobType = "EVS",
                            JobDescription = "USPS eVs File Export",
                            TimeZone = site.TimeZone,
                            IsEnabled = true,
                            CreateDateUtc = DateTime.UtcNow
                        };
                        // The EVS job gets a file path only when the request supplies a non-empty
                        // one.
                        if (request.EvsFilePath.HasValue())
                        {
                            evsWeb.FilePath = request.EvsFilePath;
                        }

                        await webJobRepository.GetOrAddWebJob(evsWeb);
                    }

                    //Add WebJob for tracking files export service
                    if (request.EnableFileTrackingExports)
                    {
                        // Unlike the EVS job, the tracking path is copied whether or not the
                        // request filled it in.
                        var trackingWeb = new WebJob
                        {
                            JobGroupName = site.Name,
                            JobType = "TECTRACK",
                            JobDescription = "Tracking export files",
                            FilePath = request.TrackingExportFilePath,
                            TimeZone = site.TimeZone,
                            IsEnabled = true,
                            CreateDateUtc = DateTime.UtcNow
                        };
                        
                        await webJobRepository.GetOrAddWebJob(trackingWeb);
                    }

                    //Add WebJob for SCAN Form 5630 generation
                    if (request.EnableScanForm)
                    { 
                        // This job carries no file path.
                        var scanFormWeb = new WebJob
                        {
                            JobGroupName = site.Name, 
                            JobType = "SCANFORM",
                            JobDescription = "SCAN Form 5630 generation",
                            TimeZone = site.TimeZone,
                            IsEnabled = true,
                            CreateDateUtc = DateTime.UtcNow
                        }; 
                        await webJobRepository.GetOrAddWebJob(scanFormWeb);
                    }

                    // Saved last, so a step that throws leaves the site unpublished for a retry.
                    await siteRepository.UpdateAsync(site);
                    // The success message only follows the blob upload, each enabled job
                    // registration and the site update.
                    return Result.Success("Site has been published");
                }
                return Result.Fail("Please select a date in the future");
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message);
                // Any exception in publishing, including a missing site or client, ends here with
                // this fixed message.
                return Result.Fail("Could not add site");
            }
        }

        public async Task<IResult> UpdateSiteAsync(SiteVM siteVM)
        {
            try
            {
                // Builds a new Site from the view model instead of loading the stored row, so the
                // update writes whatever the mapping produces for every field.
                var site = mapper.Map<Site>(siteVM);
                await siteRepository.UpdateAsync(site);
                return Result.Success("Site has been updated");
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message);
                return Result.Fail("Could not edit site");
            }
        }

        public async Task<IResult<IEnumerable<SelectItemVM>>> GetSiteDisplaySelections(List<string> sites)
        {
            try
            {
                // The repository receives the site names and returns sites with their clients for
                // the select items.
                var results = await siteRepository.GetSiteDisplaySelections(sites);
                return Result<IEnumerable<SelectItemVM>>.Success(results.Select(x => new SelectItemVM
                {
                    Text = x.Description,
                    Value = x.Name,
                    ParentText = x.FkClient.Description,
                    ParentValue = x.FkClient.Name,
                }));
            }
            catch (Exception ex)
            {
                // The same text, listing the requested site names, is logged with the exception
                // details and returned to the caller.
                var error = $"Could not retrieve site selections for sites: {string.Join(",", sites)}.";
                logger.LogError($"{error} Exception: {ex.Message} Inner Exception: {ex.InnerException}");
                return Result<IEnumerable<SelectItemVM>>.Fail(error);
            }
        }
    }
}

/*
 * Manages subclient records of a site: lists them for drop-downs and views, validates and saves
 * their fee and carrier markup settings, and publishes them. Publishing serializes the entity and
 * its markups to JSON and uploads the JSON to a blob location read from configuration. It can also
 * write an account file to a second configured location, seed two sequence rows, and register web
 * jobs grouped under the subclient name. Updating a published subclient writes its JSON again.
 * Most public methods catch every exception, log the message and return a failed result (or null),
 * so callers check the result instead of handling errors.
 */
using AutoMapper;
using ParcelPrep.Reports.Data;
using DaldeZoCore.Common.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Json;
using System.Runtime.CompilerServices;
using System.Security.AccessControl;
using System.Text.Json;
using System.Threading.Tasks;
using DaldeZoCore.AzureExtensions.Interfaces;
using DaldeZoCore.Common.Utilities;
using DaldeZoCore.ParcelPrepExtensions.Models.JsonDtos;
using IResult = DaldeZoCore.Common.Models.IResult;

namespace ParcelPrep.Web.Domain.Processor
{
    public class SubClientProcessor : ISubClientProcessor
    {

        /// <summary>
        /// Supplies the blob location names, under the keys "SubClientFileImport" and
        /// "AccountStorageBlob", that the upload steps write to.
        /// </summary>
        private readonly IConfiguration configuration;
        /// <summary>
        /// Used only by the comma-separated drop-down overload, which queries a context directly
        /// instead of going through a repository.
        /// </summary>
        public readonly IReportsDbContextFactory factory;
        private readonly IFileHelper fileHelper;
        private readonly ILogger<SubClientProcessor> logger;
        private readonly IMapper mapper;
        private readonly IRecurlySubscriptionAddOnProcessor recurlySubscriptionAddOnProcessor;
        /// <summary>
        /// Holds the per-MID and per-site counters that AddSequences seeds during publishing.
        /// </summary>
        private readonly ISequenceRepository sequenceRepository;
        private readonly ISubClientRepository subClientRepository;
        private readonly ISubClientMarkupRepository subClientMarkupRepository;
        /// <summary>
        /// Receives the web job rows that PublishSubclientAsync registers for a newly published
        /// subclient.
        /// </summary>
        private readonly IWebJobRepository webJobRepository;
        
        /// <summary>
        /// Receives every collaborator through injection and keeps each one for the lifetime of the
        /// processor.
        /// </summary>
        public SubClientProcessor(IConfiguration configuration, 
                                  IReportsDbContextFactory factory, 
                                  IFileHelper fileHelper, 
                                  ILogger<SubClientProcessor> logger, 
                                  IMapper mapper,
                                  IRecurlySubscriptionAddOnProcessor recurlySubscriptionAddOnProcessor,
                                  ISubClientRepository subClientRepository,
                                  ISequenceRepository sequenceRepository, 
                                  IWebJobRepository webJobRepository,
                                  ISubClientMarkupRepository subClientMarkupRepository)
        {
            this.configuration = configuration;
            this.factory = factory;
            this.fileHelper = fileHelper;
            this.logger = logger;
            this.mapper = mapper;
            this.recurlySubscriptionAddOnProcessor = recurlySubscriptionAddOnProcessor;
            this.sequenceRepository = sequenceRepository;
            this.subClientRepository = subClientRepository;
            this.subClientMarkupRepository = subClientMarkupRepository;
            this.webJobRepository = webJobRepository;
        }

        /// <summary>
        /// Maps each subclient of one site to a select item, with the site as its parent entry.
        /// This overload has no try/catch, so a repository failure reaches the caller, unlike the
        /// string overload below.
        /// </summary>
        public async Task<IEnumerable<SelectItemVM>> GetSubclientDropDown(int siteId)
        {
            var subClients = await subClientRepository.QueryAsync(x=>x.FkSiteId == siteId);
            var result = subClients.Select(x => new SelectItemVM
            {
                Text = x.Description,
                Value = x.Name,
                ParentText = x.FkSite.Description,
                ParentValue = x.FkSite.Name
            });
            // ToList runs the projection now, so the caller gets a finished list rather than a
            // deferred query.
            return result.ToList();
        }

        public async Task<IEnumerable<SelectItemVM>> GetSubclientDropDown(string siteNames)
        {
            // Split sits outside the try, so a null argument throws to the caller. Parts are not
            // trimmed: "A,B" gives "A" and "B", but "A, B" gives " B", which matches a site name
            // only if that name starts with a space.
            var siteNameList = siteNames.Split(',');
            try
            {
                // The using declaration disposes the context at the end of the try block, after
                // ToListAsync has already loaded the rows.
                using var context = factory.CreateDbContext();
                // Contains becomes an IN filter on the site name. Include loads FkSite, so the
                // parent text and value read in memory below are populated.
                var subClients = await context.SubClients.Where(x => siteNameList.Contains(x.FkSite.Name)).Include(x => x.FkSite).ToListAsync();

                var result = subClients.Select(x => new SelectItemVM
                {
                    Text = x.Description,
                    Value = x.Name,
                    ParentText = x.FkSite.Description,
                    ParentValue = x.FkSite.Name
                });
                return result.ToList();
            }
            catch (Exception ex)
            {
                logger.LogError("GetSubclientDropDown " + ex.Message);
                // On failure this returns null rather than an empty list, so callers must
                // null-check the result.
                return null;
            }
        }

        public async Task<IResult<IEnumerable<SubClientVM>>> GetSubclientsAsync(int siteId)
        {
            try
            {
                var result = await subClientRepository.QueryAsync(x => x.FkSiteId == siteId);
                // Each entity is mapped on its own and the result is materialized inside the try,
                // so mapping errors are caught and logged here too.
                // AddOrUpdateSubClientCarrierMarkup reuses this method to find a subclient by
                // site.
                var subclients = result.Select(x => mapper.Map<SubClientVM>(x)).ToList();
                return Result<IEnumerable<SubClientVM>>.Success(subclients);
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message);
                return Result<IEnumerable<SubClientVM>>.Fail("Could not retrieve subclients for the site");
            }
        }

        public async Task<IResult<int>> InsertSubclientAsync(SubClientVM subclientVM)
        {
            try
            {
                var mapped = mapper.Map<SubClient>(subclientVM);
                // Strips spaces, trims other outer whitespace and upper-cases the name, so " ab c
                // " is stored as "ABC".
                mapped.Name = mapped.Name.Replace(" ", "").Trim().ToUpper();

                // Validation reads the incoming view model, not the mapped entity, so the name
                // change above does not affect it.
                BaseResponse isSubclientValid = IsSubclientValidForAddOrUpdate(subclientVM);

                if (isSubclientValid.IsSuccessful)
                {
                    // The result carries the Id that the repository gives back on the inserted
                    // entity.
                    var inserted = await subClientRepository.InsertAsync(mapped);
                    return Result<int>.Success(inserted.Id);
                }
                else
                {
                    return Result<int>.Fail(isSubclientValid.Message);
                }
                
            }
            catch (Exception ex)
            {
                logger.LogError("InsertSubclientAsync " + ex.Message);
                return Result<int>.Fail("Could not add subclient");
            }
        }

        /// <summary>
        /// Inserts or updates the markup for one carrier of one subclient. Existence is decided by
        /// carrier and subclient name.
        /// </summary>
        public async Task<IResult<int>> AddOrUpdateSubClientCarrierMarkup(SubClientMarkupVM subclientVM)
        {
            try
            {
                // Resolves the subclient's Id from its name so the markup row can be linked to it.
                var id = await subClientRepository.GetCurrentSubClientId(subclientVM.SubClientName);
                var mapped = mapper.Map<SubClientMarkup>(subclientVM);
                mapped.FkSubClientId = id;
                // The stored markup for this carrier and subclient is looked up. An Id above 0
                // means a row exists, and copying that Id makes the save below an update instead
                // of an insert.
                var existingMarkupId = (await subClientMarkupRepository.GetMarkupByCarrier(subclientVM.Carrier, subclientVM.SubClientName)).Id;
                if (existingMarkupId > 0)
                {
                    mapped.Id = existingMarkupId;
                }
                // Both lookups above run before validation, so invalid input still costs two
                // repository calls before it is rejected.
                BaseResponse isValid = IsValidMarkup(subclientVM);
                if (isValid.IsSuccessful)
                {
                    // must specify to only insert flat fee or percentage not both
                    if (subclientVM.IsUsingPercentage)
                    {
                        // Example: with IsUsingPercentage set, a percentage of 0.1 and a flat fee
                        // of 2 are stored as percentage 0.1 and flat fee 0.
                        mapped.MarkupFlatFee = 0;
                    }
                    else
                    {
                        mapped.MarkupPercentage = 0;
                    }
                    var result = 0;
                    var returnResult = new SubClientMarkup();
                    // An Id of 0 is left only when no stored markup was found, so this branch
                    // inserts a new row.
                    if (mapped.Id == 0)
                    {
                        returnResult = await subClientMarkupRepository.InsertAsync(mapped);
                        result = returnResult.Id;
                    }
                    else
                    {
                        returnResult = await subClientMarkupRepository.UpdateAsync(mapped);
                        result = returnResult.Id;
                    }
                    // When DoUpdateCosmos is set, the site's subclients are reloaded, the one
                    // whose Name equals SubClientName is picked, and UpdateSubclientAsync writes
                    // it again. The outcome of that call is not checked, so the markup result
                    // below is returned either way.
                    if (subclientVM.DoUpdateCosmos)
                    {
                        var results = await GetSubclientsAsync(subclientVM.SiteId);
                        var subclient = results.Data.Where(x => x.Name == subclientVM.SubClientName).FirstOrDefault();
                        await UpdateSubclientAsync(subclient);
                    }
                    // Returns the Id of the inserted or updated markup row.
                    return Result<int>.Success(result);
                }
                else
                {
                    return Result<int>.Fail(isValid.Message);
                }  

            }
            catch (Exception ex)
            {
                logger.LogError("InsertSubclientAsync " + ex.Message);
                return Result<int>.Fail("Could not add subclient markup");
            }
        }

        public async Task<IResult> PublishSubclientAsync(SubClientPublishRequest request)
        {
            try
            {
                // All lookups, including site, client and markups, run before the guard below, so
                // they also run for a missing or already-published subclient.
                var subclient = await subClientRepository.QueryFirstOrDefaultAsync(x => x.Id == request.SubClientId);

                var markups = await subClientMarkupRepository.QueryAsync(x => x.FkSubClientId == request.SubClientId);

                var siteName = await subClientRepository.GetSiteNameBySubClientId(request.SubClientId);
               
                // Projects only the client name and description through the site, giving at most
                // one anonymous row for this Id.
                var clients = await subClientRepository.QueryAsync(x => x.Id == request.SubClientId, x => new { ClientName = x.FkSite.FkClient.Name, ClientDescription = x.FkSite.FkClient.Description });

                var client = clients.FirstOrDefault();

                var subClientFileImportBlob = configuration.GetValue<string>("SubClientFileImport");

                // Matches both a null entity and one already flagged as published, so publishing a
                // second time is refused.
                if (subclient is null or { IsPublished: true })
                    return Result.Fail("Subclient has been published already or doesn't exist");

                // The publish stamp is the current time as converted by TimeZoneUtility for the
                // request's Timezone.
                subclient.PublishedDateUtc = TimeZoneUtility.GetLocalTime(request.Timezone);
                subclient.IsPublished = true;
                // The start date comes in as a local date and is stored after conversion from the
                // request's Timezone to UTC.
                subclient.StartDateUtc = TimeZoneUtility.GetUTCFromLocalTime(request.LocalStartDate, request.Timezone);
                subclient.PublishedBy = request.PublishedBy;
                // The check allows any start later than 24 hours before now. At 10:00 UTC, a start
                // of 11:00 the previous day passes, while 09:00 the previous day fails.
                if (subclient.StartDateUtc > DateTime.UtcNow.AddDays(-1)) // Setting a date in the past not really valid.
                {
                    
                    // The JSON is built from the entity after the changes above, so it carries
                    // IsPublished true and the new dates, plus every markup row of this subclient.
                    var subclientFileJson = mapper.Map<SubClientFileJson>(subclient);
                    subclientFileJson.SiteName = siteName;
                    subclientFileJson.ClientName = client!.ClientName;
                    subclientFileJson.SubClientMarkups = markups.Select(x => mapper.Map<SubClientMarkupInfo>(x)).ToList();
                    var json = JsonUtility<SubClientFileJson>.Serialize(subclientFileJson);

                    // The blob name is the subclient name, an underscore, and the local clock
                    // formatted to the minute. Two uploads for one subclient within the same
                    // minute get the same name.
                    await fileHelper.UploadListOfStringsToBlobAsync(new List<string> {json}, subClientFileImportBlob, $"{subclient.Name}_{DateTime.Now:yyyyMMddHHmm}");

                    // A null Recurly account id is sent as an empty string. AddFileToAccountBlob
                    // logs and swallows its own errors, so publishing continues if that upload
                    // fails.
                    await AddFileToAccountBlob(subclient.Name, subclient.RecurlyAccountId ?? string.Empty, client.ClientDescription);

                    // The sequences are keyed by the request's SiteName, not by the siteName
                    // looked up from the database above.
                    await AddSequences(subclient.UspsMailOwnerMid, request.SiteName);

                    var webjob = new WebJob();
                    // The tracking import job is added only when the request asks for it. The
                    // three billing jobs below are added on every publish.
                    if (request.EnableFileTrackingRequests)
                    {
                        webjob = new WebJob
                        {
                            JobGroupName = subclient.Name,
                            JobType = "TRACKINGREQUESTIMPORT",
                            JobDescription = "Tracking request import files",
                            TimeZone = subclient.TimeZone,
                            IsEnabled = true,
                            CreateDateUtc = DateTime.UtcNow
                        };
                        await webJobRepository.GetOrAddWebJob(webjob);
                    }

                    // Each job shares the subclient name as its group and the subclient's
                    // TimeZone. Only JobType and JobDescription differ.
                    webjob = new WebJob
                    {
                        JobGroupName = subclient.Name,
                        JobType = "RECURLYLINEITEMS",
                        JobDescription = "Process Recurly Line Items",
                        TimeZone = subclient.TimeZone,
                        IsEnabled = true,
                        CreateDateUtc = DateTime.UtcNow
                    };
                    await webJobRepository.GetOrAddWebJob(webjob);

                    webjob = new WebJob
                    {
                        JobGroupName = subclient.Name,
                        JobType = "RECURLYUSAGEFEES",
                        JobDescription = "Process Recurly Usage For Processed Packages",
                        TimeZone = subclient.TimeZone,
                        IsEnabled = true,
                        CreateDateUtc = DateTime.UtcNow
                    };
                    await webJobRepository.GetOrAddWebJob(webjob);

                    webjob = new WebJob
                    {
                        JobGroupName = subclient.Name,
                        JobType = "RECURLYTRACKINGFEES",
                        JobDescription = "Process Recurly Usage For Tracking Packages",
                        TimeZone = subclient.TimeZone,
                        IsEnabled = true,
                        CreateDateUtc = DateTime.UtcNow
                    };
                    await webJobRepository.GetOrAddWebJob(webjob);

                    // The published flag is saved after every upload, sequence and job step, so a
                    // step that throws leaves the row unpublished and a retry gets past the guard.
                    await subClientRepository.UpdateAsync(subclient);
                    return Result.Success("Subclient has been published");
                }
                else
                {
                    // No UpdateAsync is called on this path, so the published flag and dates set
                    // above are not saved here.
                    return Result.Fail("Please select a date in the future");
                }
              
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message);
                // Any exception from the lookups, upload, sequences, jobs or final save ends here
                // with a generic failure.
                return Result.Fail("Could not add subclient");
            }
        }

        public async Task<IResult> UpdateSubclientAsync(SubClientVM subclientVM)
        {
            try
            {
                var subClientFileImportBlob = configuration.GetValue<string>("SubClientFileImport");

                // The stored row, found by name, decides whether the blob file is rewritten. A
                // null row makes the IsPublished read throw, which ends in the "Could not edit
                // subclient" failure.
                var subclient = await subClientRepository.GetCurrentSubClient(subclientVM.Name);

                // The account-existence check is made before the save at the end, so it reflects
                // the stored data.
                var recurlyAccountIdExists = await subClientRepository.DoesRecurlyAccountExist(subclientVM.RecurlyAccountId);

                // The entity mapped from the view model is what gets saved, replacing the stored
                // values with those from the form.
                var subclientModel = mapper.Map<SubClient>(subclientVM);
                
                BaseResponse isSubclientValid = IsSubclientValidForAddOrUpdate(subclientVM);

                if (isSubclientValid.IsSuccessful)
                {
                    
                    if (subclient.IsPublished)
                    {
                        var siteName = await subClientRepository.GetSiteNameBySubClientId(subclient.Id);
                        var clients = await subClientRepository.QueryAsync(x => x.Id == subclient.Id, x => new { ClientName = x.FkSite.FkClient.Name, ClientDescription = x.FkSite.FkClient.Description });

                        var client = clients.FirstOrDefault();
                        // The refreshed stamp is copied into the model, so the saved row and the
                        // uploaded JSON carry the same publish time.
                        subclient.PublishedDateUtc = DateTime.UtcNow;
                        subclientModel.PublishedDateUtc = subclient.PublishedDateUtc;

                        // This JSON is built from the incoming model, not the stored entity. No
                        // markup list is assigned here, unlike in publishing.
                        var subclientFileJson = mapper.Map<SubClientFileJson>(subclientModel);
                        subclientFileJson.SiteName = siteName;
                        subclientFileJson.ClientName = client.ClientName;

                        var json = JsonUtility<SubClientFileJson>.Serialize(subclientFileJson);
                        await fileHelper.UploadListOfStringsToBlobAsync(new List<string> { json }, subClientFileImportBlob, $"{subclientModel.Name}_{DateTime.Now:yyyyMMddHHmm}");

                        // The account file is written only when the stored data has no such
                        // account, the form supplies an id, and one of three rate flags is set on
                        // the stored entity (not the incoming one).
                        if (!recurlyAccountIdExists && StringUtility.HasValue(subclientVM.RecurlyAccountId) && 
                            (subclient.IsSystemRateEnabled || subclient.UseMasterUpsAccount || subclient.UseMasterFedExAccount))
                        {
                            await AddFileToAccountBlob(subclientVM.Name, subclientVM.RecurlyAccountId, client.ClientDescription);
                        }

                    }
                    
                    // The save runs whether or not the subclient is published. Only the blob steps
                    // depend on the published state.
                    await subClientRepository.UpdateAsync(subclientModel);

                    return Result.Success("Subclient has been updated");
                }
                else
                {
                    return Result.Fail(isSubclientValid.Message);
                }

            }
            catch (Exception ex)
            {
                logger.LogError("UpdateSubclientAsync " + ex.Message);
                return Result.Fail("Could not edit subclient");
            }
        }

        public async Task<IResult<SubClientVM>> GetSubClientInfoAsync(int subClientId)
        {
            try
            {
                // Looks up by Id and hands the entity to the mapper as-is, including when no row
                // matched.
                var subclient = await subClientRepository.QueryFirstOrDefaultAsync(x=>x.Id == subClientId);
                var result = mapper.Map<SubClientVM>(subclient);
                
                return Result<SubClientVM>.Success(result);
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message);
                return Result<SubClientVM>.Fail("Subclient could not be retrieved");
            }
        }

        public async Task<IResult<SubClientMarkupVM>> GetSubClientMarkup(string carrier, string subClientName)
        {
            try
            {
                var markup = await subClientMarkupRepository.GetMarkupByCarrier(carrier, subClientName);
                // Id 0 marks "no stored markup". The caller then gets an empty view model with
                // only the carrier and subclient name filled in, ready for a new entry.
                if (markup.Id == 0)
                {
                    return Result<SubClientMarkupVM>.Success(new SubClientMarkupVM() { SubClientName = subClientName, Carrier = carrier });
                }
                var result = mapper.Map<SubClientMarkupVM>(markup);
                // Percentage mode is inferred from the stored value. A percentage of 0.05 gives
                // true, while 0 or null gives false, because the lifted comparison with null is
                // false.
                result.IsUsingPercentage = result.MarkupPercentage > 0 && result.MarkupPercentage != null;
                
                return Result<SubClientMarkupVM>.Success(result);
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message);
                return Result<SubClientMarkupVM>.Fail("Subclient could not be retrieved");
            }
        }

        private BaseResponse IsValidMarkup(SubClientMarkupVM markupVM)
        {
            // Upper bound for a percentage, matching the message "between 0 and 1".
            var fullCost = 1;
            var baseResponse = new BaseResponse() { IsSuccessful = true };
            if (markupVM.IsUsingPercentage)
            {
                // The bounds are exclusive: 0.25 passes, while 0 and 1 fail. A null percentage
                // passes, because both lifted comparisons are false.
                if (markupVM.MarkupPercentage <= 0 || markupVM.MarkupPercentage >= fullCost)
                {
                    if (markupVM.MarkupPercentage != null)
                    {
                        baseResponse = new BaseResponse() { IsSuccessful = false, Message = "When using percentage value must land between 0 and 1" };
                    }
                }
            }
            else if (!markupVM.IsUsingPercentage)
            {
                // In flat-fee mode, null or 0 passes and only a negative value such as -1 fails.
                if (markupVM.MarkupFlatFee != null)
                {
                    if (markupVM.MarkupFlatFee < 0)
                    {
                        if (markupVM.MarkupFlatFee != null)
                        {
                            baseResponse = new BaseResponse() { IsSuccessful = false, Message = "Flat fee must be greater or equal to zero" };
                        }
                    }
                }
            }

            return baseResponse;
        }

        public async Task<IResult<string>> GetSubClientRecurlyAccountAsync(string subClientName)
        {
            try
            {
                // The repository value is awaited first. Task.FromResult then only wraps an
                // already-finished result.
                return await Task.FromResult(Result<string>.Success(await subClientRepository.GetRecurlyAccountForSubClient(subClientName)));
            }
            catch (Exception ex)
            {
                logger.LogError($"Could not retrieve Recurly account for Subclient {subClientName}: {ex.Message}: {ex.InnerException}");
                return Result<string>.Fail($"Could not retrieve Recurly account for Subclient {subClientName}");
            }
        }

        public async Task<IResult<bool>> IsSystemRateEnabled(string subClientName)
        {
            try
            {
                // Projects just the flag for rows with this name. When no row matches,
                // FirstOrDefault yields false, which is returned as a success.
                return Result<bool>.Success((await subClientRepository.QueryAsync<bool>(s => s.Name == subClientName, s => s.IsSystemRateEnabled)).FirstOrDefault());
            }
            catch (Exception ex)
            {
                logger.LogError($"Could not Subclient {subClientName} to check for System Rate Enabled: {ex.Message}: {ex.InnerException}");
                return Result<bool>.Fail($"Could not Subclient {subClientName} to check for System Rate Enabled");
            }
        }

        /// <summary>
        /// Same ranges as IsValidMarkup, applied to the subclient markup and the processing fee.
        /// Each failure is recorded only when the checked field has a value. There is no early
        /// return, so the last failing check sets the message.
        /// </summary>
        private BaseResponse IsSubclientValidForAddOrUpdate(SubClientVM subClientVM)
        {
            var fullCost = 1;
            var baseResponse = new BaseResponse() { IsSuccessful = true };
            if (subClientVM.IsSubClientUsingPercentage)
            {
                if (subClientVM.SubClientMarkupPercentage <= 0 || subClientVM.SubClientMarkupPercentage >= fullCost)
                {
                    if (subClientVM.SubClientMarkupPercentage != null)
                    {
                        baseResponse = new BaseResponse() { IsSuccessful = false, Message = "When using percentage value must land between 0 and 1" };
                    }
                }
            }else if (!subClientVM.IsSubClientUsingPercentage)
            {
                if (subClientVM.SubClientMarkupFlatFee != null)
                {
                    if (subClientVM.SubClientMarkupFlatFee < 0)
                    {
                        if (subClientVM.SubClientMarkupFlatFee != null)
                        {
                            baseResponse = new BaseResponse() { IsSuccessful = false, Message = "Flat fee must be greater or equal to zero" };
                        }
                    }
                }
            }

            // IsInternalPercentageFee chooses the processing check: false checks ProcessingFlatFee
            // (-1 fails, 0 passes) and true checks ProcessingPercentage.
            if (!subClientVM.IsInternalPercentageFee)
            {
                if (subClientVM.ProcessingFlatFee != null)
                {
                    if (subClientVM.ProcessingFlatFee < 0)
                    {
                        if (subClientVM.ProcessingFlatFee != null)
                        {
                            baseResponse = new BaseResponse() { IsSuccessful = false, Message = "Flat fee must be greater or equal to zero" };
                        }
                    }
                }

            }
            else if(subClientVM.IsInternalPercentageFee)
            {
                // Same exclusive range as the markup percentage: 0.03 passes, 1.5 fails, and null
                // is skipped.
                if (subClientVM.ProcessingPercentage <= 0 || subClientVM.ProcessingPercentage >= fullCost)
                {
                    if (subClientVM.ProcessingPercentage != null)
                    {
                        baseResponse = new BaseResponse() { IsSuccessful = false, Message = "When using percentage value must land between 0 and 1" };
                    }
                }
            }
            return baseResponse;
        }

        /// <summary>
        /// Writes a starting account record for a subclient: zero balances, marked prepaid, with a
        /// minimum balance of 10. Errors are logged and swallowed, so callers never see a failure
        /// from this step.
        /// </summary>
        private async Task AddFileToAccountBlob(string subClientName, string recurlyAccountId, string clientDescription)
        {
            try
            {
                var accountStorageBlob = configuration.GetValue<string>("AccountStorageBlob");
                var accountFileJson = new AccountFileJson
                {
                    Balance = 0,
                    CalculatedBalance = 0,
                    RecurlyAccountId = recurlyAccountId,
                    IsPrePaidAccount = true,
                    MinimumBalance = 10,
                    ClientDescription = clientDescription,
                };

                var json = JsonUtility<AccountFileJson>.Serialize(accountFileJson);
                // The file name follows the same pattern as the subclient file: the name, an
                // underscore, and the local clock to the minute.
                await fileHelper.UploadListOfStringsToBlobAsync(new List<string> {json}, accountStorageBlob, $"{subClientName}_{DateTime.Now:yyyyMMddHHmm}");
                
            }
            catch (Exception ex)
            {
                logger.LogError("AddFileToAccountBlob " + ex.Message);
                
            }
        }

        /// <summary>
        /// Seeds two counters that start at 1, one per mail owner MID and one per site. Each is
        /// added only when its row is missing, so calling this again leaves existing numbers
        /// untouched.
        /// </summary>
        private async Task AddSequences(string UspsMailOwnerMid, string siteName)
        {
            try
            {
                var seq = await sequenceRepository.GetSequence(UspsMailOwnerMid, "EVSFILEHEADER");
                if (seq == null)
                {
                    //Called with the clients USPS MID 
                    await sequenceRepository.InsertAsync(new Sequence
                    {
                        Name = UspsMailOwnerMid,
                        Description = "Evs File Header Increment by MasterMid",
                        Number = 1,
                        Type = "EVSFILEHEADER",
                        CreateDateUtc = DateTime.UtcNow
                    });
                }

                // Both lookups and inserts share one try, so a failure on the header sequence
                // skips the file-name sequence too. The error is only logged.
                seq = await sequenceRepository.GetSequence(siteName, "EVSFILENAME");

                if (seq == null)
                {
                    //Called with the subclient site name to enable multiple sites, linked to the client with the same Usps Mail Owner MID
                    await sequenceRepository.InsertAsync(new Sequence
                    {
                        Name = siteName,
                        Description = "Evs File Name Increment by Site",
                        Number = 1,
                        Type = "EVSFILENAME",
                        CreateDateUtc = DateTime.UtcNow
                    });
                }
            }
            catch (Exception ex)
            {
                logger.LogError("AddSequences " + ex.Message);

            }
        }

        public async Task<IResult<List<int>>> GetSubClientIdsUsingRecurlyAccountAsync(string recurlyAccountId)
        {
            try
            {
                // Returns the Ids of published subclients that share this account. A null from the
                // repository becomes an empty list, so callers never receive null on success.
                return Result<List<int>>.Success(await subClientRepository.QueryAsync(x => x.RecurlyAccountId == recurlyAccountId && x.IsPublished, x => x.Id) ??
                                                 new List<int>());
                    
            }
            catch (Exception ex)
            {
                logger.LogError($"Unable to retriev Subclient Ids using Recurly account {recurlyAccountId}: {ex.Message}: {ex.InnerException}");
                return Result<List<int>>.Fail($"Unable to retriev Subclient Ids using Recurly account {recurlyAccountId}");
            }
        }

        public async Task<IResult<string>> GetSiteNameBySubClientName(string subClientName)
        {
            try
            {
                // Only published subclients count. When none matches, the result is an empty
                // string rather than a failure.
                return Result<string>.Success((await subClientRepository.QueryAsync(x => x.Name == subClientName && x.IsPublished, x => x.FkSite.Name))
                            .FirstOrDefault() ?? string.Empty);
            }
            catch (Exception ex)
            {
                logger.LogError($"Unable to retrieve site name using subclient name {subClientName}: {ex.Message}: {ex.InnerException}");
                return Result<string>.Fail("Failed to retrieve site name");
            }
        }

        public async Task<IResult<IEnumerable<SelectItemVM>>> GetSubClientDisplaySelections(List<string> subClients)
        {
            try
            {
                var subClientEntities = await subClientRepository.GetSubClientDisplaySelections(subClients);
                return Result<IEnumerable<SelectItemVM>>.Success(subClientEntities.Select(x => new SelectItemVM
                    {
                        Text = x.Description,
                        Value = x.Name,
                        ParentText = x.FkSite.Description,
                        ParentValue = x.FkSite.Name
                    }));
            }
            catch (Exception ex)
            {
                // The message lists the requested names joined by commas, for example A and B give
                // "...subclients: A,B.".
                var errorMessage = "Could not retrieve subclient selections for subclients: " + string.Join(",", subClients) + ".";
                logger.LogError($"{errorMessage} Exception: {ex.Message} Inner Exception: {ex.InnerException}");
                return Result<IEnumerable<SelectItemVM>>.Fail(errorMessage);
            }
        }

        public async Task<IResult<int>> GetSubClientIdFromName(string subClientName)
        {
            try
            {
                var subClientEntity = await subClientRepository.GetCurrentSubClient(subClientName);
                // A null entity or one with Id 0 counts as not found. The message matches the
                // exception path, so callers cannot tell the two cases apart.
                if (subClientEntity != null && subClientEntity.Id != 0)
                {
                    return Result<int>.Success(subClientEntity.Id);    
                }
                else
                {
                    return Result<int>.Fail("Could not retrieve id for subclient " + subClientName);  
                }
            }
            catch (Exception ex)
            {
                logger.LogError($"Unable to retrieve subclient id using subclient name {subClientName}: {ex.Message}: {ex.InnerException}");
                return Result<int>.Fail("Could not retrieve id for subclient " + subClientName);
            }
        }
    }
}

/*
 * Runs a sub client's package import from an uploaded CSV or spreadsheet. ProcessExcelHeaders
 * proposes a column mapping, ProcessFileIntoAddressValidation can check each row's recipient
 * address, and ImportPackagesAsync turns the mapped or checked rows into packages with a first
 * event, saves them under a new group and writes the group as JSON to a blob container. The
 * remaining public methods read back what was stored: paged groups, paged package results with
 * their newest status, group and package events in local time, a spreadsheet of failed rows and a
 * zip of output files. ReadPackageRows, ReadExcelRow, GetRowError and CreatePackage form the
 * shared row pipeline, and GroupPackages and ToResults build the query behind both result methods.
 * Most public methods catch exceptions and return a failed result, null or an empty list instead
 * of throwing.
 */
using System.Globalization;
using System.IO.Compression;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Enums.Package;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.Infrastructure;
using ParcelPrep.Web.Domain.Models.VerifyAndConfirm;
using ParcelPrep.Web.Shared.Models;
using DaldeZoCore.AzureExtensions.Interfaces;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Common.Utilities;
using DaldeZoCore.Integrations.Models.VerifyConfirm;
using DaldeZoCore.ParcelPrepExtensions.Models.JsonDtos;

namespace ParcelPrep.Web.Domain.Processor
{
    /// <summary>
    /// Imports a spreadsheet or CSV file of packages as one import group: each row becomes a
    /// package (as many as its quantity) with an IMPORTED event, or an EXCEPTION event and an error
    /// message when its address or weight is missing.
    /// </summary>
    public class PackageGroupProcessor : IPackageGroupProcessor
    {
        /// <summary>
        /// Marker in a column mapping for a field that has no column. ProcessExcelHeaders proposes
        /// it when no accepted name matches, and ReadExcelRow reads such a field as an empty
        /// string.
        /// </summary>
        private const string DoNotMap = "DONOTMAP";
        /// <summary>
        /// Fixed page size of the package results, so the page index is skip / 50 in whole numbers,
        /// for example skip 120 gives page 2.
        /// </summary>
        private const int ImportPackageResultPageSize = 50;

        private readonly IImportPackageGroupRepository importPackageGroupRepository;
        private readonly IImportPackageFileRepository importPackageFileRepository;
        private readonly IImportPackageEventsRepository importPackageEventsRepository;
        private readonly IPackageRepository packageRepository;
        private readonly IPackageEventRepository packageEventRepository;
        private readonly ISubClientRepository subClientRepository;
        private readonly ICountRepository countRepository;
        private readonly IReportsDbContextFactory factory;
        private readonly IExcelProcessor excelProcessor;
        private readonly ICsvProcessor csvProcessor;
        private readonly IFileHelper fileHelper;
        private readonly IServiceTypeProcessor serviceTypeProcessor;
        private readonly IPackageContainerTypeProcessor packageContainerTypeProcessor;
        private readonly IAddressValidationProcessor addressValidationProcessor;
        private readonly IConfiguration configuration;
        private readonly ILogger<PackageGroupProcessor> logger;
        private readonly IMapper mapper;

        public PackageGroupProcessor(IImportPackageGroupRepository importPackageGroupRepository, IImportPackageFileRepository importPackageFileRepository,
            IImportPackageEventsRepository importPackageEventsRepository, IPackageRepository packageRepository, IPackageEventRepository packageEventRepository,
            ISubClientRepository subClientRepository, ICountRepository countRepository, IReportsDbContextFactory factory, IExcelProcessor excelProcessor,
            ICsvProcessor csvProcessor, IFileHelper fileHelper, IServiceTypeProcessor serviceTypeProcessor, IPackageContainerTypeProcessor packageContainerTypeProcessor,
            IAddressValidationProcessor addressValidationProcessor, IConfiguration configuration, ILogger<PackageGroupProcessor> logger, IMapper mapper)
        {
            this.importPackageGroupRepository = importPackageGroupRepository;
            this.importPackageFileRepository = importPackageFileRepository;
            this.importPackageEventsRepository = importPackageEventsRepository;
            this.packageRepository = packageRepository;
            this.packageEventRepository = packageEventRepository;
            this.subClientRepository = subClientRepository;
            this.countRepository = countRepository;
            this.factory = factory;
            this.excelProcessor = excelProcessor;
            this.csvProcessor = csvProcessor;
            this.fileHelper = fileHelper;
            this.serviceTypeProcessor = serviceTypeProcessor;
            this.packageContainerTypeProcessor = packageContainerTypeProcessor;
            this.addressValidationProcessor = addressValidationProcessor;
            this.configuration = configuration;
            this.logger = logger;
            this.mapper = mapper;
        }

        /// <summary>
        /// Newest groups first, with failed counts, display names and the local creation time. A
        /// group can be deleted once it has left CREATED and none of its packages is manifested.
        /// </summary>
        public async Task<PaginatedResult<ImportPackageGroupVM>> GetPackageGroupsAsync(string subclientName, int pageSize, int skip)
        {
            try
            {
                var groups = await importPackageGroupRepository.GetPackageGroupsAsync(subclientName, pageSize, skip);
                // The count is taken over all of the sub client's groups, not the page, so the
                // pager knows the full total.
                var count = await importPackageGroupRepository.GetPackageGroupsCountAsync(subclientName);
                // The one time zone of the sub client converts every group's creation time on this
                // page.
                var timezone = (await subClientRepository.GetCurrentSubClient(subclientName)).TimeZone;
                // When the lookup has no data, an empty map is used, so every ServiceTypeDisplay
                // falls back to the raw service type.
                var serviceTypeMap = (await serviceTypeProcessor.GetServiceTypeLookup(false)).Data ?? new Dictionary<string, string>();
                var result = new List<ImportPackageGroupVM>();
                foreach (var group in groups)
                {
                    var vm = mapper.Map<ImportPackageGroupVM>(group);
                    vm.SubClientName = subclientName;
                    vm.Timezone = timezone;
                    vm.CreateDateUTC = group.CreateDateUtc;
                    vm.LocalCreatedDate = TimeZoneUtility.GetLocalTimeFromUTC(group.CreateDateUtc, timezone).ToString("MM/dd/yyyy hh:mm tt");
                    // A null service type is looked up as an empty key, because
                    // Dictionary.TryGetValue throws on a null key; when nothing matches, the
                    // display is the stored value, null included.
                    vm.ServiceTypeDisplay = serviceTypeMap.TryGetValue(group.ServiceType ?? string.Empty, out var display) ? display : group.ServiceType;
                    // Each group costs two further queries here, one for its failed count and one
                    // for the deletion test.
                    vm.FailedImportedPackages = await packageRepository.GetNumberOfFailedPackagesForGroupAsync(group.Id);
                    // For example, a group in status CREATED can never be deleted, and a finished
                    // group cannot be deleted once one of its packages has any MANIFESTED event.
                    vm.CanDelete = group.Status != "CREATED" && !(await packageRepository.QueryAsync(
                        p => p.FkImportPackageGroupId == group.Id && p.FkPackageEvents.Any(e => e.Status == "MANIFESTED"), 1)).Any();
                    result.Add(vm);
                }

                // Container type display names are filled in for the whole page at once after the
                // loop.
                await packageContainerTypeProcessor.UpdatePackageContainerTypeDisplay(result);

                // The page index comes from the offset: skip 40 with pageSize 20 gives page 2, and
                // a pageSize of 0 gives page 0 instead of dividing by zero.
                return PaginatedResult<ImportPackageGroupVM>.Success(result, count, pageSize > 0 ? skip / pageSize : 0, pageSize);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"GetPackageGroupsAsync failed: {ex.Message}.");
                return PaginatedResult<ImportPackageGroupVM>.Failure("Could not load package imports");
            }
        }

        /// <summary>
        /// The template file (type csv or xlsx) from the ExcelTemplateStorageBlob container; null
        /// for any other type or when it cannot be read.
        /// </summary>
        public async Task<byte[]> GetPackageTemplateAsync(string type)
        {
            try
            {
                // Only these exact lower-case types pass, so "CSV" returns null and the type can
                // never name any other blob.
                if (type != "csv" && type != "xlsx")
                {
                    return null;
                }

                // A missing setting gives an empty container name rather than null.
                var containerName = configuration.GetSection("ExcelTemplateStorageBlob").Value ?? string.Empty;
                // The blob name is built from the type, for example ImportPackageTemplate.xlsx.
                return await fileHelper.DownloadBlobAsByteArrayAsync(containerName, $"ImportPackageTemplate.{type}");
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"GetPackageTemplateAsync failed: {ex.Message}.");
                return null;
            }
        }

        /// <summary>
        /// Reads the uploaded file with the column mapping of the request, or takes the rows of its
        /// checked addresses (AddressData) with their saved address, and stores the group, its
        /// packages and an IMPORTED group event, then leaves the group in ImportPackageRequestBlob
        /// for the package import job. Weights are in ounces unless IsPounds is set; a row's empty
        /// weight or measurements take the group's.
        /// </summary>
        public async Task<IResult<int>> ImportPackagesAsync(ImportPackageGroupVM vm)
        {
            // Declared outside the try so the catch can record an ERROR event once the group row
            // exists.
            ImportPackageGroup group = null;
            try
            {
                // Checked addresses take priority over the file. Each checked row gets its saved
                // address when that has a first line, otherwise its original one, and WithAddress
                // changes the MatchingPackage object itself.
                var rows = vm.AddressData?.Any() == true
                    ? vm.AddressData.Select(a => WithAddress(a.MatchingPackage, a.SavedAddress?.Address1.HasValue() == true ? a.SavedAddress : a.OriginalAddress)).ToList()
                    : await ReadPackageRows(vm.FileToProcess, vm);
                // An empty file, or a file with no readable rows, fails here before any lookup or
                // write.
                if (!rows.Any())
                {
                    return Result<int>.Fail("The uploaded file has no packages");
                }

                var subClient = await subClientRepository.GetCurrentSubClient(vm.SubClientName);
                // An Id of 0 is how a missing sub client shows here.
                if (subClient.Id == 0)
                {
                    return Result<int>.Fail($"Sub client {vm.SubClientName} was not found");
                }

                // One timestamp is shared by the group, its packages and their events, so they all
                // carry the same creation time.
                var now = DateTime.UtcNow;
                var localNow = TimeZoneUtility.GetLocalTimeFromUTC(now, subClient.TimeZone);
                var packages = new List<Package>();
                foreach (var row in rows)
                {
                    // A row's own weight wins over the group's. When IsPounds is set, the weight
                    // is multiplied by 16, so 2.5 becomes 40 ounces, and a null weight stays null.
                    var weight = row.Weight ?? vm.Weight;
                    weight = weight.HasValue && vm.IsPounds == true ? weight * 16 : weight;
                    // The error is worked out once per row, so every copy made from that row
                    // carries the same message.
                    var error = GetRowError(row, weight);
                    // A quantity of null, 0 or less still gives one package, and a quantity of 3
                    // gives three identical packages.
                    for (var i = 0; i < Math.Max(1, row.QuantityOfPackages ?? 1); i++)
                    {
                        // A missing weight is stored as 0; the row's error message already names
                        // it, so the package is marked as failed.
                        packages.Add(CreatePackage(row, vm, subClient, weight ?? 0, error, now, localNow));
                    }
                }

                group = mapper.Map<ImportPackageGroup>(vm);
                // The Id is reset so the insert always creates a new group, even if the view model
                // carried one.
                group.Id = 0;
                group.CreateDateUtc = now;
                group.FkSubClientId = subClient.Id;
                group.Status = vm.Status.HasValue() ? vm.Status : "CREATED";
                // Without a description the uploaded file's name is used, which is null when the
                // rows came from checked addresses and no file was given.
                group.Description = vm.Description.HasValue() ? vm.Description : vm.FileToProcess?.FileName;
                // This counts the packages after quantities are expanded, not the rows of the
                // file.
                group.TotalImportPackages = packages.Count;
                group = await importPackageGroupRepository.InsertAsync(group);
                // A null from the insert is treated as failure while nothing else has been written
                // yet.
                if (group == null)
                {
                    return Result<int>.Fail("Could not create the package import");
                }

                // Packages can be linked only now, since the group's Id exists only after its
                // insert.
                packages.ForEach(p => p.FkImportPackageGroupId = group.Id);
                await packageRepository.InsertPackagesAsync(packages);

                // For example, 10 packages with 2 errors give the message "10 packages imported, 2
                // with errors".
                var failed = packages.Count(p => p.ErrorLabelMessage.HasValue());
                await importPackageEventsRepository.InsertAsync(new ImportPackageEvents
                {
                    CreateDateUtc = DateTime.UtcNow,
                    FkImportPackageGroupId = group.Id,
                    Status = PackageStatus.IMPORTED.ToString(),
                    Message = $"{packages.Count} packages imported, {failed} with errors"
                });

                // The group is handed on to the package import job, which makes its labels.
                var groupJson = mapper.Map<ImportPackageGroupJson>(vm);
                // The JSON is built from the view model, so its Id must be replaced by the stored
                // group's Id; the blob is then named like importpackagegroup-812.json.
                groupJson.Id = group.Id;
                var requestContainer = configuration.GetSection("ImportPackageRequestBlob").Value ?? string.Empty;
                await fileHelper.UploadStringToBlobAsync(JsonUtility<ImportPackageGroupJson>.Serialize(groupJson), requestContainer, $"importpackagegroup-{group.Id}.json");

                return Result<int>.Success(group.Id);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"ImportPackagesAsync failed: {ex.Message}.");
                // A failure after the group insert (packages, event or blob upload) leaves the
                // group and whatever was already saved in place, and adds an ERROR event to it.
                if (group != null)
                {
                    await importPackageEventsRepository.InsertAsync(new ImportPackageEvents { FkImportPackageGroupId = group.Id, Status = "ERROR", Message = "The packages of the file could not be saved" });
                }
                return Result<int>.Fail("Could not import the packages, please check the file and the column mapping");
            }
        }

        /// <summary>
        /// A zip of the group's output files (its import files and its output file) from the
        /// ImportPackageOutputBlob container; null for an unknown group or a failed download.
        /// </summary>
        public async Task<byte[]> GetImportedPackageResultAsync(int importPackageGroupId)
        {
            try
            {
                // An unknown group id returns null without touching blob storage.
                var group = await importPackageGroupRepository.QueryFirstOrDefaultAsync(g => g.Id == importPackageGroupId);
                if (group == null)
                {
                    return null;
                }

                var containerName = configuration.GetSection("ImportPackageOutputBlob").Value ?? string.Empty;
                // The import files of the group plus its output file; blank names and duplicates
                // are dropped in the loop below.
                var fileNames = (await importPackageFileRepository.QueryAsync(f => f.FkImportPackageGroupId == importPackageGroupId)).Select(f => f.FileName).ToList();
                if (group.OutputFileName.HasValue())
                {
                    fileNames.Add(group.OutputFileName);
                }

                using var zipStream = new MemoryStream();
                // The archive leaves zipStream open (last argument) and must be disposed before
                // ToArray, because only disposal writes the zip's central directory.
                using (var zip = new ZipArchive(zipStream, ZipArchiveMode.Create, true))
                {
                    foreach (var fileName in fileNames.Where(f => f.HasValue()).Distinct())
                    {
                        var contents = await fileHelper.DownloadBlobAsByteArrayAsync(containerName, fileName);
                        // The extension test is case-sensitive, so a ".ZIP" blob is added as one
                        // entry instead of being unpacked.
                        if (Path.GetExtension(fileName) == ".zip")
                        {
                            // A zipped output file (the group's labels) gives its files as they are.
                            using var output = new ZipArchive(new MemoryStream(contents));
                            foreach (var file in output.Entries)
                            {
                                using var from = file.Open();
                                // Inner entries keep only their file name, so any folder paths
                                // inside the inner zip are flattened into the top level.
                                using var to = zip.CreateEntry(file.Name).Open();
                                await from.CopyToAsync(to);
                            }

                            continue;
                        }

                        // Path.GetFileName drops any folder part of the blob name, so the entry
                        // sits at the top of the zip.
                        using var entry = zip.CreateEntry(Path.GetFileName(fileName)).Open();
                        await entry.WriteAsync(contents);
                    }
                }

                return zipStream.ToArray();
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"GetImportedPackageResultAsync failed: {ex.Message}.");
                return null;
            }
        }

        /// <summary>
        /// One page of the group's packages in import order; a status filter keeps the packages
        /// whose newest event has that status (EXCEPTION for the failed rows).
        /// </summary>
        public async Task<PaginatedResult<ImportPackageResultVM>> GetImportPackageResultAsync(int importPackageGroupId, string statusFilter = null, int skip = 0)
        {
            try
            {
                // The context lives only for this call, so both queries below are run to
                // completion before it is disposed.
                using var context = factory.CreateDbContext();
                // The status filter is applied before counting, so the total and the pages cover
                // only the matching packages.
                var packages = GroupPackages(context, importPackageGroupId, statusFilter);
                var count = await packages.CountAsync();
                // ToResults orders by Id, which keeps Skip and Take stable from page to page.
                var results = await ToResults(packages).Skip(skip).Take(ImportPackageResultPageSize).ToListAsync();

                return PaginatedResult<ImportPackageResultVM>.Success(results, count, skip / ImportPackageResultPageSize, ImportPackageResultPageSize);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"GetImportPackageResultAsync failed: {ex.Message}.");
                return PaginatedResult<ImportPackageResultVM>.Failure("Could not load the imported packages");
            }
        }

        /// <summary>
        /// The rows that failed, with their error in Message, as a spreadsheet with the columns of
        /// the import file; null when it cannot be built.
        /// </summary>
        public async Task<byte[]> GetErrorPackagesAsync(int ImportPackageGroupId)
        {
            try
            {
                // This is the same failure test as IsFailure in ToResults: an error message that
                // is neither null nor empty.
                var packages = await packageRepository.QueryAsync(p => p.FkImportPackageGroupId == ImportPackageGroupId && p.ErrorLabelMessage != null && p.ErrorLabelMessage != "");
                // RecordNumber is the 1-based position after ordering by Id. Each package is one
                // row with quantity 1, so a source row of quantity 3 appears three times, and
                // Weight is exported in ounces whatever unit the import used.
                var rows = packages.OrderBy(p => p.Id).Select((p, i) => new ImportPackageFileVM
                {
                    RecordNumber = i + 1,
                    RecipientName = p.ToName,
                    ToFirm = p.ToFirm,
                    Address = p.ToAddressLine1,
                    Address2 = p.ToAddressLine2,
                    City = p.ToCity,
                    State = p.ToState,
                    Zip5 = p.ToZip5,
                    Zip4 = p.ToZip4,
                    EmailAddress = p.ToEmailAddress,
                    FromFirm = p.FromFirm,
                    FromName = p.FromName,
                    FromAddressLine1 = p.FromAddressLine1,
                    FromAddressLine2 = p.FromAddressLine2,
                    FromCity = p.FromCity,
                    FromState = p.FromState,
                    FromZip5 = p.FromZip5,
                    Message = p.ErrorLabelMessage,
                    Weight = p.WeightInOunces,
                    Length = p.Length,
                    Width = p.Width,
                    Height = p.Height,
                    CustomerReferenceNumber1 = p.CustomerReferenceNumber,
                    CustomerReferenceNumber2 = p.CustomerReferenceNumber2,
                    QuantityOfPackages = 1,
                    ToIsResidential = p.ToIsResidential
                }).ToList();

                return await excelProcessor.Export(rows);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"GetErrorPackagesAsync failed: {ex.Message}.");
                return null;
            }
        }

        /// <summary>
        /// Lists the group's events with each time converted to the group's time zone.
        /// LocalCreatedDate stays a DateTime here, while the other lists format it as text.
        /// </summary>
        public async Task<IResult<List<ImportPackageGroupEventsVM>>> GetPackageGroupEventsAsync(int importPackageGroupId)
        {
            try
            {
                var timezone = await importPackageGroupRepository.GetTimezoneByGroupIdAsync(importPackageGroupId);
                var events = await importPackageEventsRepository.GetImportPackageEventsAsync(importPackageGroupId);
                var result = events.Select(e =>
                {
                    var vm = mapper.Map<ImportPackageGroupEventsVM>(e);
                    vm.CreateDateUTC = e.CreateDateUtc;
                    vm.LocalCreatedDate = TimeZoneUtility.GetLocalTimeFromUTC(e.CreateDateUtc, timezone);
                    return vm;
                }).ToList();

                return Result<List<ImportPackageGroupEventsVM>>.Success(result);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"GetPackageGroupEventsAsync failed: {ex.Message}.");
                return Result<List<ImportPackageGroupEventsVM>>.Fail("Could not load the import events");
            }
        }

        /// <summary>
        /// The file's headers and first row, and for each expected field the file's column that
        /// matches one of its accepted names, or DONOTMAP. From-address fields are listed only when
        /// the file has a column for them.
        /// </summary>
        public async Task<IResult<TransformExcelResponse>> ProcessExcelHeaders(TransformExcel vm)
        {
            try
            {
                // Any extension other than .xlsx is read as CSV here, while ReadPackageRows
                // rejects it later.
                var ext = Path.GetExtension(vm.UploadRequest.FileName)?.ToLower();
                using var memory = new MemoryStream(vm.UploadRequest.Data);
                // Only spreadsheets are checked for extra worksheets; a CSV has none.
                if (ext == ".xlsx" && await excelProcessor.DoesExcelContainMultipleWorksheets(memory))
                {
                    return Result<TransformExcelResponse>.Fail("Excel contains more than one spreadsheet, please remove extra spreadsheets and try again");
                }

                // Each reader consumes the stream, so it is rewound before the headers and again
                // before the first row.
                memory.Position = 0;
                var clientHeaders = ext == ".xlsx" ? excelProcessor.ReadHeadersFromExcel(memory) : await csvProcessor.GetHeaderFromCsvStream(memory);
                memory.Position = 0;
                var firstRow = ext == ".xlsx" ? excelProcessor.ReadFirstRowFromExcel(memory) : await csvProcessor.GetFirstRowFromCsv(memory);

                var premappedFields = new Dictionary<string, string>();
                var expectedHeaders = new List<string>();
                foreach (var (field, acceptedNames) in ExpectedHeaders)
                {
                    // Headers are only trimmed and upper-cased before matching, so " Zip Code "
                    // becomes "ZIP CODE", which does not match "ZIPCODE". When several columns
                    // match, the first one in the file wins.
                    var clientHeader = clientHeaders.FirstOrDefault(h => acceptedNames.Contains(h.Trim().ToUpper()));
                    // Add cannot hit a duplicate key, because each field appears once in
                    // ExpectedHeaders.
                    premappedFields.Add(field, clientHeader ?? DoNotMap);
                    // A sender field with no matching column stays in PremappedFields as DONOTMAP
                    // but is left out of the list the user is asked to map.
                    if (!field.StartsWith("FROM") || clientHeader != null)
                    {
                        expectedHeaders.Add(field);
                    }
                }

                return Result<TransformExcelResponse>.Success(new TransformExcelResponse
                {
                    BlobFileName = vm.UploadRequest.FileName,
                    ClientHeaderList = clientHeaders,
                    ExpectedHeaderList = expectedHeaders,
                    PremappedFields = premappedFields,
                    FirstRow = firstRow
                });
            }
            catch (Exception ex)
            {
                // Unlike the other methods, this failure is not logged; the exception's message is
                // passed on to the caller.
                return Result<TransformExcelResponse>.Fail("Could not obtain headers from uploaded file. " + ex.Message);
            }
        }

        /// <summary>
        /// Deletes the group and its packages for good through the database procedure.
        /// </summary>
        public async Task<IResult> DeleteImportPackageGroup(int id)
        {
            try
            {
                await countRepository.DeletePackageImportGroup(id);
                return Result.Success();
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"DeleteImportPackageGroup failed: {ex.Message}.");
                return Result.Fail("Could not delete package import group");
            }
        }

        /// <summary>
        /// Builds the unfiltered, Id-ordered result query on the caller's context without running
        /// it, so the caller must keep that context alive until the query is enumerated.
        /// </summary>
        public async Task<IQueryable<ImportPackageResultVM>> GetImportPackageResultAsync(ReportsDbContext ctx, int importPackageGroupId)
        {
            return ToResults(GroupPackages(ctx, importPackageGroupId, null));
        }

        /// <summary>
        /// The package's events newest first, with times in its sub client's time zone.
        /// </summary>
        public async Task<IResult<List<ImportPackageEventsVM>>> GetPackageEvents(int packageId)
        {
            try
            {
                var events = await packageEventRepository.QueryAsync(e => e.FkPackageId == packageId);
                // The second query projects only the package's sub client time zone, and gives
                // null when no package matches.
                var timezone = (await packageRepository.QueryAsync(p => p.Id == packageId, p => p.FkSubClient.TimeZone)).FirstOrDefault();
                // Sorting happens in memory on the events already loaded.
                var result = events.OrderByDescending(e => e.CreateDateUtc).Select(e =>
                {
                    var vm = mapper.Map<ImportPackageEventsVM>(e);
                    vm.LocalCreatedDate = TimeZoneUtility.GetLocalTimeFromUTC(e.CreateDateUtc, timezone).ToString("MM/dd/yyyy hh:mm tt");
                    return vm;
                }).ToList();

                return Result<List<ImportPackageEventsVM>>.Success(result);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"GetPackageEvents failed: {ex.Message}.");
                return Result<List<ImportPackageEventsVM>>.Fail("Could not load the package events");
            }
        }

        /// <summary>
        /// The setting DownloadFileAgeLimit: how old, in days, output files may be and still be
        /// downloaded.
        /// </summary>
        public IResult<decimal> GetDownloadAgeLimit()
        {
            // Parsed with the invariant culture, so "7.5" reads the same on any server. A missing
            // or non-numeric setting gives a failed result instead of a default.
            return decimal.TryParse(configuration["DownloadFileAgeLimit"], NumberStyles.Number, CultureInfo.InvariantCulture, out var limit)
                ? Result<decimal>.Success(limit)
                : Result<decimal>.Fail("The download file age limit is not configured");
        }

        /// <summary>
        /// Checks each row's recipient address with the address verification service. A delivery
        /// index of 54 or more is a valid address, and its certified form is saved and suggested
        /// when it differs from the row's.
        /// </summary>
        public async Task<List<AddressValidationResponseVM>> ProcessFileIntoAddressValidation(AddressValidationRequestVM request)
        {
            // Declared outside the try, so a failure partway still returns the rows already
            // checked, and a failure while reading the file returns an empty list.
            var responses = new List<AddressValidationResponseVM>();
            try
            {
                // A throwaway group model only carries the column mapping and sender address that
                // ReadPackageRows needs.
                var rows = await ReadPackageRows(request.UploadRequest, new ImportPackageGroupVM { Request = request.Request, FromShippingAddress = request.FromShippingAddress });
                foreach (var row in rows)
                {
                    // A copy of the row's address is taken before the check, so it can be compared
                    // with the service's form and offered back.
                    var original = new AddressValidationVM { Address1 = row.Address, Address2 = row.Address2, City = row.City, State = row.State, Zip5 = row.Zip5, Zip4 = row.Zip4, IsResidential = row.ToIsResidential };
                    // The zip is sent as Zip5 and Zip4 joined with no separator, for example 12345
                    // and 6789 as 123456789; a null Zip4 leaves just the five digits.
                    var response = await addressValidationProcessor.ProcessAddressAsync(new ProcessAddressRequest
                    {
                        Name = row.RecipientName,
                        PrimaryAddress = row.Address,
                        SecondaryAddress = row.Address2,
                        City = row.City,
                        State = row.State,
                        Zip = row.Zip5 + row.Zip4
                    });
                    var cass = response?.CASS;
                    // With no certified address there is no suggestion. An RDI_Indicator of "Y"
                    // marks the address residential, a null indicator keeps the row's own flag,
                    // and any other value marks it non-residential.
                    var suggested = cass == null ? null : new AddressValidationVM
                    {
                        Address1 = cass.Primary_Address,
                        Address2 = cass.Secondary_Address,
                        City = cass.City,
                        State = cass.State,
                        Zip5 = cass.Zip5,
                        Zip4 = cass.Zip4,
                        IsResidential = cass.RDI_Indicator == "Y" || (cass.RDI_Indicator == null && row.ToIsResidential)
                    };
                    // A null response or a null index makes the lifted comparison false, so the
                    // address counts as invalid.
                    var isValid = response?.DEL_IDX >= 54;
                    // The six address fields are joined with "|" and compared ignoring case.
                    // IsResidential is not compared, so a change only in that flag is not a
                    // suggestion.
                    var differs = suggested != null && !string.Equals($"{original.Address1}|{original.Address2}|{original.City}|{original.State}|{original.Zip5}|{original.Zip4}",
                        $"{suggested.Address1}|{suggested.Address2}|{suggested.City}|{suggested.State}|{suggested.Zip5}|{suggested.Zip4}", StringComparison.OrdinalIgnoreCase);

                    // A valid address saves the certified form even when it equals the original;
                    // an invalid one keeps the original and carries the service's error.
                    responses.Add(new AddressValidationResponseVM
                    {
                        OriginalAddress = original,
                        SuggestedAddress = suggested,
                        SavedAddress = isValid ? suggested : original,
                        Error = isValid ? null : response?.MSG3_ERROR_STAT,
                        Error_Stat = cass?.ErrStat,
                        UseSuggested = isValid,
                        IsSuggestion = isValid && differs,
                        MatchingPackage = row
                    });
                }
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"ProcessFileIntoAddressValidation failed: {ex.Message}.");
            }

            return responses;
        }

        /// <summary>
        /// Expected fields with the upper-case column names accepted for them; the fields are the
        /// keys of the column mapping the CSV and spreadsheet readers take.
        /// </summary>
        private static readonly List<(string Field, string[] AcceptedNames)> ExpectedHeaders = new List<(string, string[])>
        {
            ("RECIPIENTNAME", new[] { "RECIPIENTNAME", "TONAME", "NAME" }),
            ("TOADDRESS", new[] { "TOADDRESS", "ADDRESS", "ADDRESS1", "TOADDRESS1", "TOADDRESSLINE1" }),
            ("TOADDRESS2", new[] { "TOADDRESS2", "ADDRESS2", "TOADDRESSLINE2" }),
            ("TOCITY", new[] { "TOCITY", "CITY" }),
            ("TOSTATE", new[] { "TOSTATE", "STATE" }),
            ("TOZIP5", new[] { "TOZIP5", "ZIP5", "ZIP", "ZIPCODE" }),
            ("TOZIP4", new[] { "TOZIP4", "ZIP4" }),
            ("TOEMAILADDRESS", new[] { "TOEMAILADDRESS", "EMAILADDRESS", "EMAIL" }),
            ("FROMFIRM", new[] { "FROMFIRM", "FROMCOMPANY" }),
            ("FROMNAME", new[] { "FROMNAME", "RETURNNAME" }),
            ("FROMADDRESS", new[] { "FROMADDRESS", "FROMADDRESS1", "FROMADDRESSLINE1", "RETURNADDRESS" }),
            ("FROMADDRESS2", new[] { "FROMADDRESS2", "FROMADDRESSLINE2", "RETURNADDRESS2" }),
            ("FROMCITY", new[] { "FROMCITY", "RETURNCITY" }),
            ("FROMSTATE", new[] { "FROMSTATE", "RETURNSTATE" }),
            ("FROMZIP5", new[] { "FROMZIP5", "RETURNZIP5" }),
            ("WEIGHTINOUNCES", new[] { "WEIGHTINOUNCES", "WEIGHT", "WEIGHTINPOUNDS" }),
            ("LENGTH", new[] { "LENGTH" }),
            ("WIDTH", new[] { "WIDTH" }),
            ("HEIGHT", new[] { "HEIGHT" }),
            ("CUSTOMERREFERENCENUMBER1", new[] { "CUSTOMERREFERENCENUMBER1", "CUSTOMERREFERENCENUMBER", "REF1", "REF" }),
            ("CUSTOMERREFERENCENUMBER2", new[] { "CUSTOMERREFERENCENUMBER2", "REF2" }),
            ("QUANTITYOFPACKAGES", new[] { "QUANTITYOFPACKAGES", "QUANTITY" })
        };

        /// <summary>
        /// The rows of an uploaded .csv (through CsvProcessor) or .xlsx file (through the
        /// spreadsheet reader), mapped by the request's HelperObjects.
        /// </summary>
        private async Task<List<ImportPackageFileVM>> ReadPackageRows(UploadRequest upload, ImportPackageGroupVM vm)
        {
            // When HelperObjects repeats a field, the last mapping wins. With no request at all
            // the mapping is empty, so every mapped field reads as empty.
            var headers = (vm.Request?.HelperObjects ?? new List<KeyValuePair<string, string>>()).GroupBy(h => h.Key).ToDictionary(g => g.Key, g => g.Last().Value);
            using var memory = new MemoryStream(upload.Data);
            // Matching here ignores case. Any other extension throws, which the calling method's
            // catch turns into its failure result.
            switch (Path.GetExtension(upload.FileName)?.ToLower())
            {
                case ".csv":
                    return await csvProcessor.ReadFromCsvStreamToVM(memory, headers, vm);
                case ".xlsx":
                    return await excelProcessor.ReadFromExcelStream(memory, row => ReadExcelRow(row, headers, vm));
                default:
                    throw new InvalidOperationException("Please upload a .csv or .xlsx file");
            }
        }

        private static ImportPackageFileVM ReadExcelRow(IExcelRow row, Dictionary<string, string> headers, ImportPackageGroupVM vm)
        {
            // An unmapped field, DONOTMAP or an empty cell gives an empty string, never null, and
            // values are trimmed.
            string Text(string field) => headers.TryGetValue(field, out var column) && column != DoNotMap ? row.Field(column).GetString()?.Trim() ?? string.Empty : string.Empty;
            // Empty or non-numeric text gives null, which later lets the group's weight or
            // measurements apply.
            decimal? Number(string field) => decimal.TryParse(Text(field), NumberStyles.Number, CultureInfo.InvariantCulture, out var value) ? value : null;
            // Unless sender mapping is on, every row gets the group's FromShippingAddress, and
            // empty strings when there is none.
            var fromColumns = vm.Request?.IsFromAddressMappingsEnabled == true;
            var from = vm.FromShippingAddress ?? new FromShippingAddress();
            // The quantity cast truncates, so 2.9 gives 2, and an empty or unreadable quantity
            // gives 1.
            return new ImportPackageFileVM
            {
                RecipientName = Text("RECIPIENTNAME"),
                Address = Text("TOADDRESS"),
                Address2 = Text("TOADDRESS2"),
                City = Text("TOCITY"),
                State = Text("TOSTATE"),
                Zip5 = Text("TOZIP5"),
                Zip4 = Text("TOZIP4"),
                EmailAddress = Text("TOEMAILADDRESS"),
                FromFirm = fromColumns ? Text("FROMFIRM") : from.FromFirm?.Trim() ?? string.Empty,
                FromName = fromColumns ? Text("FROMNAME") : from.FromName?.Trim() ?? string.Empty,
                FromAddressLine1 = fromColumns ? Text("FROMADDRESS") : from.FromAddressLine1?.Trim() ?? string.Empty,
                FromAddressLine2 = fromColumns ? Text("FROMADDRESS2") : from.FromAddressLine2?.Trim() ?? string.Empty,
                FromCity = fromColumns ? Text("FROMCITY") : from.FromCity?.Trim() ?? string.Empty,
                FromState = fromColumns ? Text("FROMSTATE") : from.FromState?.Trim() ?? string.Empty,
                FromZip5 = fromColumns ? Text("FROMZIP5") : from.FromZip5?.Trim() ?? string.Empty,
                Weight = Number("WEIGHTINOUNCES"),
                Length = Number("LENGTH"),
                Width = Number("WIDTH"),
                Height = Number("HEIGHT"),
                CustomerReferenceNumber1 = Text("CUSTOMERREFERENCENUMBER1"),
                CustomerReferenceNumber2 = Text("CUSTOMERREFERENCENUMBER2"),
                QuantityOfPackages = (int?)Number("QUANTITYOFPACKAGES") ?? 1
            };
        }

        private static ImportPackageFileVM WithAddress(ImportPackageFileVM row, AddressValidationVM address)
        {
            // The row object is changed in place and returned, so the caller's AddressData entry
            // sees the new address too.
            row.Address = address.Address1;
            row.Address2 = address.Address2;
            row.City = address.City;
            row.State = address.State;
            row.Zip5 = address.Zip5;
            row.Zip4 = address.Zip4;
            row.ToIsResidential = address.IsResidential;
            return row;
        }

        /// <summary>
        /// Null for a row that can be shipped; otherwise what it lacks.
        /// </summary>
        private static string GetRowError(ImportPackageFileVM row, decimal? weight)
        {
            // For example, state "Texas", zip "1234" and no weight give "Missing or invalid
            // two-letter state, five-digit zip code, weight". A null state or zip also fails its
            // length test; for a null zip the digit test is skipped by the short-circuit, and a
            // null weight fails because !(null > 0) is true.
            var problems = new (bool Missing, string Name)[]
            {
                (row.RecipientName.HasNoValue() && row.ToFirm.HasNoValue(), "recipient name"),
                (row.Address.HasNoValue(), "address"),
                (row.City.HasNoValue(), "city"),
                (row.State?.Trim().Length != 2, "two-letter state"),
                (row.Zip5?.Trim().Length != 5 || !row.Zip5.Trim().All(char.IsDigit), "five-digit zip code"),
                (!(weight > 0), "weight")
            }.Where(x => x.Missing).Select(x => x.Name).ToList();
            return problems.Any() ? "Missing or invalid " + string.Join(", ", problems) : null;
        }

        private static Package CreatePackage(ImportPackageFileVM row, ImportPackageGroupVM vm, SubClient subClient, decimal weight, string error, DateTime now, DateTime localNow)
        {
            // Every package gets a new Guid, so copies of one row stay distinct. Dimensions fall
            // back from the row to the group and then to 0, and the first event is EXCEPTION with
            // the error as its description, or IMPORTED.
            var package = new Package
            {
                CreateDateUtc = now,
                PackageIdCosmos = Guid.NewGuid().ToString(),
                ClientName = subClient.FkSite?.FkClient?.Name,
                SiteName = subClient.FkSite?.Name,
                SubClientName = subClient.Name,
                FkSubClientId = subClient.Id,
                Carrier = vm.Carrier,
                ServiceType = vm.ServiceType,
                PackageContainerType = vm.PackageContainerType,
                ProcessingCategory = vm.ProcessingCategory.ToString(),
                OutputLabelType = vm.OutputLabelType,
                SignatureRequired = vm.SignatureRequired,
                ShipDate = vm.ShipDate?.ToString("yyyy-MM-dd"),
                ToName = row.RecipientName,
                ToFirm = row.ToFirm,
                ToAddressLine1 = row.Address,
                ToAddressLine2 = row.Address2,
                ToCity = row.City,
                ToState = row.State,
                ToZip5 = row.Zip5,
                ToZip4 = row.Zip4,
                ToEmailAddress = row.EmailAddress,
                ToIsResidential = row.ToIsResidential,
                FromFirm = row.FromFirm,
                FromName = row.FromName,
                FromAddressLine1 = row.FromAddressLine1,
                FromAddressLine2 = row.FromAddressLine2,
                FromCity = row.FromCity,
                FromState = row.FromState,
                FromZip5 = row.FromZip5,
                WeightInOunces = weight,
                Length = row.Length ?? vm.Length ?? 0,
                Width = row.Width ?? vm.Width ?? 0,
                Height = row.Height ?? vm.Height ?? 0,
                CustomerReferenceNumber = row.CustomerReferenceNumber1,
                CustomerReferenceNumber2 = row.CustomerReferenceNumber2,
                ErrorLabelMessage = error,
                LocalCreateDateCosmos = localNow,
                CreateDateUtcCosmos = now
            };
            package.FkPackageEvents.Add(new PackageEvent
            {
                CreateDateUtc = now,
                PackageIdCosmos = package.PackageIdCosmos,
                Type = "IMPORT",
                Source = "WEB",
                Status = (error == null ? PackageStatus.IMPORTED : PackageStatus.EXCEPTION).ToString(),
                Description = error ?? "Imported from file"
            });
            return package;
        }

        private static IQueryable<Package> GroupPackages(ReportsDbContext context, int importPackageGroupId, string statusFilter)
        {
            // Read without tracking. A null or empty filter keeps every package; otherwise only
            // packages whose newest event has exactly that status are kept.
            return context.Packages.AsNoTracking()
                .Where(p => p.FkImportPackageGroupId == importPackageGroupId
                    && (statusFilter == null || statusFilter == "" || p.FkPackageEvents.OrderByDescending(e => e.CreateDateUtc).Select(e => e.Status).FirstOrDefault() == statusFilter));
        }

        private static IQueryable<ImportPackageResultVM> ToResults(IQueryable<Package> packages)
        {
            // Orders by Id, that is, in import order. A LocalCreateDateCosmos of DateTime.MinValue
            // is shown as empty, and each package's events are listed newest first.
            return packages.OrderBy(p => p.Id).Select(p => new ImportPackageResultVM
            {
                Id = p.Id,
                PackageIdCosmos = p.PackageIdCosmos,
                TrackingNumber = p.TrackingNumber,
                ToName = p.ToName,
                ToAddressLine1 = p.ToAddressLine1,
                ToCity = p.ToCity,
                ToState = p.ToState,
                ToZip5 = p.ToZip5,
                Status = p.FkPackageEvents.OrderByDescending(e => e.CreateDateUtc).Select(e => e.Status).FirstOrDefault() ?? string.Empty,
                Message = p.ErrorLabelMessage,
                IsFailure = p.ErrorLabelMessage != null && p.ErrorLabelMessage != "",
                LocalCreatedDate = p.LocalCreateDateCosmos == DateTime.MinValue ? string.Empty : p.LocalCreateDateCosmos.ToString("MM/dd/yyyy hh:mm tt"),
                Events = p.FkPackageEvents.OrderByDescending(e => e.CreateDateUtc).Select(e => new ImportPackageEventsVM
                {
                    Id = e.Id,
                    Type = e.Type,
                    Status = e.Status,
                    Description = e.Description,
                    CreateDateUtc = e.CreateDateUtc
                }).ToList()
            });
        }
    }
}

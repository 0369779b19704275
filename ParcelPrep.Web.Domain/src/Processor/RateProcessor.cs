/*
 * Manages rate rows tied to an active group: it reads them, creates, updates and deletes single
 * rows, bulk-imports a whole spreadsheet and downloads the import template. For an import, the
 * uploaded bytes go into one MemoryStream, which is archived to blob storage under a timestamped
 * name and then parsed into RateVM rows. The rows are checked as a set. Only if every check passes
 * is a new active group created and all rows bulk-inserted under its id. Public methods catch
 * exceptions, log the message and return a failed Result with a fixed text, except the template
 * download, which returns null. Blob container names come from configuration keys.
 */
using AutoMapper;
using Microsoft.Extensions.Configuration;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Reports.Data.Models;
using DaldeZoCore.AzureExtensions.Interfaces;
using DaldeZoCore.Common.Models;
using Microsoft.Extensions.Logging;

namespace ParcelPrep.Web.Domain.Processor
{
    public class RateProcessor : IRateProcessor
    {
        private readonly IActiveGroupProcessor activeGroupProcessor;
        private readonly IBulkRepository<Rate> rateBulkRepository;
        private readonly IConfiguration configuration;
        private readonly IExcelProcessor excelProcessor;
        private readonly IFileHelper fileHelper;
        private readonly IExcelProcessor excelHelper;
        private readonly ICsvProcessor csvProcessor;
        private readonly ILogger<RateProcessor> logger;
        private readonly IMapper mapper;
        private readonly IPackageContainerTypeProcessor packageContainerTypeProcessor;
        private readonly IRateRepository rateRepository;

        /// <summary>
        /// Stores each injected collaborator as given, with no checks or other work, so
        /// construction does not touch data or storage.
        /// </summary>
        public RateProcessor(IActiveGroupProcessor activeGroupProcessor,
                             IConfiguration configuration,
                             IExcelProcessor excelProcessor,
                             IFileHelper fileHelper,
                             IPackageContainerTypeProcessor packageContainerTypeProcessor,
                             IBulkRepository<Rate> rateBulkRepository,
                             IRateRepository rateRepository,
                             ILogger<RateProcessor> logger,
                             IMapper mapper,
                             ICsvProcessor csvProcessor,
                             IExcelProcessor excelHelper)
        {
            this.activeGroupProcessor = activeGroupProcessor;
            this.configuration = configuration;
            this.excelProcessor = excelProcessor;
            this.fileHelper = fileHelper;
            this.logger = logger;
            this.mapper = mapper;
            this.packageContainerTypeProcessor = packageContainerTypeProcessor;
            this.rateBulkRepository = rateBulkRepository;
            this.rateRepository = rateRepository;
            this.csvProcessor = csvProcessor;
            this.excelHelper = excelHelper;
        }

        /// <summary>
        /// Loads every rate whose active group key matches and maps each one to a RateVM. It then
        /// hands the list to packageContainerTypeProcessor, which fills in container type display
        /// text before the list is returned. A group with no rows yields a success with an empty
        /// list. On an exception only the exception message is logged, and the caller gets a
        /// generic failure.
        /// </summary>
        public async Task<IResult<IEnumerable<RateVM>>> GetRatesAsync(int activeGroupId)
        {
            try
            {
                var ratesList = await rateRepository.QueryAsync(x => x.FkActiveGroupId == activeGroupId);

                // ToList matters here: it makes the display update and the returned result act on
                // the same RateVM objects. A deferred Select would build fresh objects on each
                // enumeration and lose the update.
                var mapped = ratesList.Select(x =>
                {
                    return mapper.Map<RateVM>(x);
                }).ToList();

                await packageContainerTypeProcessor.UpdatePackageContainerTypeDisplay(mapped);

                return Result<IEnumerable<RateVM>>.Success(mapped);
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message);
                return Result<IEnumerable<RateVM>>.Fail("Rates failed to load");
            }
        }

        /// <summary>
        /// The VM is mapped to an entity first, then validated with ValidateRateVM. Only a valid
        /// rate reaches the repository. A rejected rate gets the same failure text as an exception,
        /// so the caller cannot tell which rule failed.
        /// </summary>
        public async Task<IResult> UpdateRateAsync(RateVM rate)
        {
            try
            {
                var map = mapper.Map<Rate>(rate);

                if (await ValidateRateVM(rate))
                {
                    await rateRepository.UpdateAsync(map);

                    return Result.Success("Rate has been updated");
                }
                else
                {
                    return Result.Fail("Rate could not be updated");
                }
            }
            catch (Exception ex)
            {
                logger.LogError("UpdateRateAsync has failed: " + ex.Message);
                return Result.Fail("Rate could not be updated");
            }
        }

        /// <summary>
        /// Validation happens before mapping. On success the id comes from the entity the
        /// repository returns, which is the key of the new row.
        /// </summary>
        public async Task<IResult<int>> InsertRateAsync(RateVM rate)
        {
            try
            {
                if (await ValidateRateVM(rate))
                {
                    var map = mapper.Map<Rate>(rate);
                    var insert = await rateRepository.InsertAsync(map);

                    return Result<int>.Success(insert.Id);
                }
                else
                {
                    return Result<int>.Fail("Rate could not be added");
                }
            }
            catch (Exception ex)
            {
                logger.LogError("InsertRateAsync: " + ex.Message);
                return Result<int>.Fail("Rate could not be added");
            }
        }

        /// <summary>
        /// Applies the single-rate rules. All 24 zone amounts (3 DDU/NDC/SCF cost, 3 DDU/NDC/SCF
        /// charge, 9 charge and 9 cost zones) must be zero or more. At least one of CubicFtNotOver
        /// and WeightNotOverOz must be greater than zero, with null counted as 0. Examples: weight
        /// 16 with cubic null passes, weight 0 with cubic 0.5 passes, and both null fails. A single
        /// negative zone amount fails regardless of size.
        /// </summary>
        private async Task<bool> ValidateRateVM(RateVM rate)
        {
            bool isValid = true;

            decimal[] rateValues = { rate.CostZoneDdu, rate.CostZoneNdc, rate.CostZoneScf,
                                 rate.ChargeZoneDdu, rate.ChargeZoneNdc, rate.ChargeZoneScf,
                                 rate.ChargeZone1, rate.ChargeZone2, rate.ChargeZone3,
                                 rate.ChargeZone4, rate.ChargeZone5, rate.ChargeZone6,
                                 rate.ChargeZone7, rate.ChargeZone8, rate.ChargeZone9,
                                 rate.CostZone1, rate.CostZone2, rate.CostZone3,
                                 rate.CostZone4, rate.CostZone5, rate.CostZone6,
                                 rate.CostZone7, rate.CostZone8, rate.CostZone9 };

            // Stops at the first negative value, since one is enough to make the rate invalid.
            foreach (var rv in rateValues)
            {
                if (rv < 0)
                {
                    isValid = false;
                    break;
                }
            }

            // The nested ifs mean the rate fails only when both size limits are missing or not
            // positive. Either one being positive is enough.
            if (rate.CubicFtNotOver.GetValueOrDefault() <= 0)
            {
                if (rate.WeightNotOverOz.GetValueOrDefault() <= 0)
                {
                    isValid = false;
                }
            }

            return isValid;
        }

        /// <summary>
        /// Deletes by key through the repository. Any exception from the repository becomes a
        /// generic failure result.
        /// </summary>
        public async Task<IResult> DeleteRateAsync(int Id)
        {
            try
            {
                await rateRepository.DeleteAsync(Id);

                return Result.Success("Rate has been deleted");
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message);
                return Result.Fail("Rate could not be deleted");
            }
        }

        /// <summary>
        /// Imports a rate sheet for a client, subclient and site. The steps run in order: archive
        /// the file, parse it, validate every row, create the active group, then bulk-insert the
        /// rows. On success it returns the new active group id. Nothing is written to the database
        /// unless all rows pass validation.
        /// </summary>
        public async Task<IResult<int>> UploadRateFileAsync(RateUpload upload)
        {
            try
            {
                // One stream backs both the blob upload and the spreadsheet read that follows, so
                // both work from the same uploaded bytes.
                MemoryStream memory = new MemoryStream(upload.FileRequest.Data);
                memory.Position = 0;
                // A missing configuration key becomes an empty container name instead of null.
                var containerName = configuration.GetSection("RateImportStorageBlob").Value ?? string.Empty;
                var fileExtension = Path.GetExtension(upload.FileRequest.FileName);

                // The file is archived before validation, so rejected files are stored too. The
                // name uses a 14-digit UTC timestamp to the second plus the original extension.
                // Two uploads in the same second would therefore get the same blob name.
                await fileHelper.UploadStreamToBlobAsync(memory, containerName, $"rateImport_{DateTime.UtcNow.ToString("yyyyMMddHHmmss")}{fileExtension}");

                ///check rates file
                //map to rateVM
                var rateMapping = await MapToRateVM(memory);

                //check that rates are valid
                var isValidResult = await IsRateUploadValid(rateMapping, false);

                // IsRateUploadValid runs all of its checks, so a failure carries every collected
                // message, not just the first.
                if (isValidResult.Succeeded)
                {
                    // The group record is created only after validation. This upload carries
                    // SubclientName; the container upload does not set it.
                    var activeGroup = new ActiveGroupVM()
                    {
                        AddedBy = upload.AddedBy,
                        ClientName = upload.ClientName,
                        SubclientName = upload.SubClientName,
                        SiteName = upload.SiteName,
                        CreateDateUtc = DateTime.UtcNow,
                        Type = upload.Type
                    };

                    //add new activeGroup
                    var activeGroupIdResult = await activeGroupProcessor.AddActiveGroup(activeGroup);

                    //run insert
                    var rates = rateMapping.Select(x =>
                    {
                        // AutoMapper turns each validated VM into a Rate entity. The group key and
                        // timestamp are filled in next.
                        return mapper.Map<Rate>(x);
                    }).ToList();
                    // Every row is stamped with the new group's id from the result's Data.
                    // DateTime.UtcNow is read separately for each row, so timestamps can differ
                    // slightly between rows.
                    rates.ForEach(x =>
                    {
                        x.FkActiveGroupId = activeGroupIdResult.Data;
                        x.CreateDateUtc = DateTime.UtcNow;
                    });

                    // All rows go in one bulk call after the group exists, because each row refers
                    // to that group's id.
                    await rateBulkRepository.BulkInsertAsync(rates);

                    return Result<int>.Success(activeGroupIdResult.Data);
                }

                // Returns the validation messages as the failure, without the generic text.
                return Result<int>.Fail(isValidResult.Messages);
            }
            catch (Exception ex)
            {
                // Parse errors also end up here, for example a cell that Convert.ToDecimal cannot
                // read. The whole file is then rejected with a generic message, and only the
                // exception text is logged.
                logger.LogError("Failure while processing UploadRateFileAsync: " + ex.Message);
                return Result<int>.Fail("Couldn't process rate upload file please check data for errors");
            }
        }

        /// <summary>
        /// Follows the same path as UploadRateFileAsync, with four differences: a different
        /// configuration key, the containerRateImport_ blob prefix, validation in container mode
        /// (rate type display is not required) and no subclient on the new group.
        /// </summary>
        public async Task<IResult<int>> UploadContainerRateFileAsync(ContainerRateUpload upload)
        {
            try
            {
                MemoryStream memory = new MemoryStream(upload.FileToProcess.Data);
                memory.Position = 0;
                // Uses its own container setting; a missing key becomes an empty name.
                var containerName = configuration.GetSection("ContainerRateImportStorageBlob").Value ?? string.Empty;
                var fileExtension = Path.GetExtension(upload.FileToProcess.FileName);

                // Archived before validation with a second-precision UTC timestamp, as in the rate
                // upload.
                await fileHelper.UploadStreamToBlobAsync(memory, containerName, $"containerRateImport_{DateTime.UtcNow.ToString("yyyyMMddHHmmss")}{fileExtension}");

                ///check rates file
                //map to rateVM
                var rateMapping = await MapToRateVM(memory);

                //check that rates are valid
                var isValidResult = await IsRateUploadValid(rateMapping, true);

                // Container mode skips the rate type display check. The duplicate and
                // negative-value checks still apply.
                if (isValidResult.Succeeded)
                {
                    var activeGroup = new ActiveGroupVM()
                    {
                        AddedBy = upload.AddedBy,
                        ClientName = upload.ClientName,
                        SiteName = upload.SiteName,
                        CreateDateUtc = DateTime.UtcNow,
                        Type = upload.Type
                    };

                    //add new activeGroup
                    var activeGroupIdResult = await activeGroupProcessor.AddActiveGroup(activeGroup);

                    //run insert
                    var rates = rateMapping.Select(x =>
                    {
                        // Maps each validated row to a Rate entity before the group key and
                        // timestamp are applied.
                        return mapper.Map<Rate>(x);
                    }).ToList();
                    rates.ForEach(x =>
                    {
                        // Ties every row to the group just created; the next line stamps its
                        // creation time.
                        x.FkActiveGroupId = activeGroupIdResult.Data;
                        x.CreateDateUtc = DateTime.UtcNow;
                    });

                    // Inserts all rows in one call, after the group row exists.
                    await rateBulkRepository.BulkInsertAsync(rates);

                    return Result<int>.Success(activeGroupIdResult.Data);
                }

                // Returns every collected validation message to the caller.
                return Result<int>.Fail(isValidResult.Messages);
            }
            catch (Exception ex)
            {
                logger.LogError("Failure while processing UploadContainerRateFileAsync: " + ex.Message);
                return Result<int>.Fail("Couldn't process rate upload file please check data for errors");
            }
        }

        /// <summary>
        /// Downloads the fixed blob RateImportTemplate.xlsx from the container named by
        /// ExcelTemplateStorageBlob. On any exception it logs and returns null, so callers must
        /// handle a null array.
        /// </summary>
        public async Task<byte[]> GetRateTemplateAsync()
        {
            try
            {
                var containerName = configuration.GetSection("ExcelTemplateStorageBlob").Value ?? string.Empty;

                return await fileHelper.DownloadBlobAsByteArrayAsync(containerName, $"RateImportTemplate.xlsx");

            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message);

                return null;
            }
        }

        #region private
        /// <summary>
        /// Validates a parsed upload as a whole with three independent checks. Each check appends
        /// its own message, so a sheet with both duplicate keys and a negative amount gets two
        /// messages. Returns Success only if no check failed.
        /// </summary>
        private async Task<IResult> IsRateUploadValid(List<RateVM> rates, bool IsContainerRates)
        {
            bool isValid = true;
            var messages = new List<string>();

            //no duplicate in servicetype/carrier/ratetype/weight set
            var duplicates = rates.GroupBy(x => new { x.ServiceType, x.Carrier, x.WeightNotOverOz, x.CubicFtNotOver, x.ContainerType, x.RateType });

            // Rows are grouped by service type, carrier, weight, cubic feet, container type and
            // rate type. Two rows that match on all six but differ only in charges or costs still
            // count as a duplicate, and so does a pair whose null fields line up.
            if (duplicates.Any(x => x.Count() > 1))
            {
                isValid = false;
                string err = "Cannot contain more than one rate per service type, carrier, rate type, weight, container type combination";

                messages.Add(err);
            }

            //no negative values
            if (rates.Where(x =>
                x.ChargeZone9 < 0 || x.CostZone9 < 0 ||
                x.ChargeZone8 < 0 || x.CostZone8 < 0 ||
                x.ChargeZone7 < 0 || x.CostZone7 < 0 ||
                x.ChargeZone6 < 0 || x.CostZone6 < 0 ||
                x.ChargeZone5 < 0 || x.CostZone5 < 0 ||
                x.ChargeZone4 < 0 || x.CostZone4 < 0 ||
                x.ChargeZone3 < 0 || x.CostZone3 < 0 ||
                x.ChargeZone2 < 0 || x.CostZone2 < 0 ||
                x.ChargeZone1 < 0 || x.CostZone1 < 0 ||
                x.CostZoneScf < 0 || x.ChargeZoneNdc < 0 ||
                x.ChargeZoneScf < 0 || x.CostZoneDdu < 0 ||
                x.CostZoneNdc < 0 || x.ChargeZoneDdu < 0 ||
                x.WeightNotOverOz < 0 || x.CubicFtNotOver < 0).Any())
            {
                // Unlike ValidateRateVM, this check also rejects negative weight or cubic feet. It
                // does not require either one to be positive.
                var message = "Cannot process rate sheet that has negative values";

                isValid = false;
                messages.Add(message);
            }

            //see if carriers service type rate type exist
            var packageContainerTypes = (await packageContainerTypeProcessor.GetPackageContainerTypeList()).Data;

            // A row is flagged when a display value equals string.Empty (a null display value does
            // not match) or when its container type is not in the list from
            // packageContainerTypeProcessor. Container mode leaves out the rate type display test.
            var filtered = IsContainerRates
                ? rates.Where(x => x.CarrierDisplay == string.Empty || x.ServiceTypeDisplay == string.Empty || !packageContainerTypes.Contains(x.ContainerType)).ToList()
                : rates.Where(x => x.CarrierDisplay == string.Empty || x.ServiceTypeDisplay == string.Empty || x.RateTypeDisplayValue == string.Empty || !packageContainerTypes.Contains(x.ContainerType)).ToList();

            if (filtered.Any())
            {
                // Each list holds the distinct raw codes of the flagged rows that failed that
                // test, joined with ", ". A list is empty when no flagged row failed that test.
                var invalidCarriers = string.Join(", ", filtered.Where(x => x.CarrierDisplay == string.Empty).Select(x => x.Carrier).Distinct());
                var invalidServiceTypes = string.Join(", ", filtered.Where(x => x.ServiceTypeDisplay == string.Empty).Select(x => x.ServiceType).Distinct());
                var invalidRateTypes = string.Join(", ", filtered.Where(x => x.RateTypeDisplayValue == string.Empty).Select(x => x.RateType).Distinct());
                var invalidContainerTypes = string.Join(", ", filtered.Where(x => !packageContainerTypes.Contains(x.ContainerType)).Select(x => x.ContainerType).Distinct());

                isValid = false;
                // Any() on a string is true when it has at least one character, so only non-empty
                // lists add a section. Sections appear in this order: rate types, carriers,
                // service types, container types.
                var message = $"Please enter valid carriers, service types and container types." +
                    $"{(invalidRateTypes.Any() ? $" Invalid rate types: {invalidRateTypes}" : string.Empty)}" +
                    $"{(invalidCarriers.Any() ? $" Invalid carriers: {invalidCarriers}" : string.Empty)}" +
                    $"{(invalidServiceTypes.Any() ? $" Invalid service types: {invalidServiceTypes}" : string.Empty)}" +
                    $"{(invalidContainerTypes.Any() ? $" Invalid container types: {invalidContainerTypes}" : string.Empty)}";

                messages.Add(message);
            }

            // Success carries no messages; Fail carries everything collected above.
            return isValid ? Result.Success() : Result.Fail(messages);
        }

        /// <summary>
        /// Parses every sheet row that excelProcessor yields into a RateVM, reading each cell by
        /// column name. Display fields are not set here. Convert.ToDecimal returns 0 for a null
        /// string and throws FormatException for text that is not a number, using the current
        /// culture. That exception passes up to the calling upload method.
        /// </summary>
        private async Task<List<RateVM>> MapToRateVM(MemoryStream memory)
        {
            return (await excelProcessor.ReadFromExcelStream(memory, x =>
                {
                    return new RateVM()
                    {
                        Carrier = x.Field("Carrier").GetString(),
                        ContainerType = x.Field("ContainerType").GetString(),
                        RateType = x.Field("RateType").GetString(),
                        ServiceType = x.Field("ServiceType").GetString(),
                        WeightNotOverOz = Convert.ToDecimal(x.Field("WeightNotOverOz").GetString()),
                        CubicFtNotOver = Convert.ToDecimal(x.Field("CubicFtNotOver").GetString()),
                        ChargeZone1 = Convert.ToDecimal(x.Field("ChargeZone1").GetString()),
                        ChargeZone2 = Convert.ToDecimal(x.Field("ChargeZone2").GetString()),
                        ChargeZone3 = Convert.ToDecimal(x.Field("ChargeZone3").GetString()),
                        ChargeZone4 = Convert.ToDecimal(x.Field("ChargeZone4").GetString()),
                        ChargeZone5 = Convert.ToDecimal(x.Field("ChargeZone5").GetString()),
                        ChargeZone6 = Convert.ToDecimal(x.Field("ChargeZone6").GetString()),
                        ChargeZone7 = Convert.ToDecimal(x.Field("ChargeZone7").GetString()),
                        ChargeZone8 = Convert.ToDecimal(x.Field("ChargeZone8").GetString()),
                        ChargeZone9 = Convert.ToDecimal(x.Field("ChargeZone9").GetString()),
                        CostZone1 = Convert.ToDecimal(x.Field("CostZone1").GetString()),
                        CostZone2 = Convert.ToDecimal(x.Field("CostZone2").GetString()),
                        CostZone3 = Convert.ToDecimal(x.Field("CostZone3").GetString()),
                        CostZone4 = Convert.ToDecimal(x.Field("CostZone4").GetString()),
                        CostZone5 = Convert.ToDecimal(x.Field("CostZone5").GetString()),
                        CostZone6 = Convert.ToDecimal(x.Field("CostZone6").GetString()),
                        CostZone7 = Convert.ToDecimal(x.Field("CostZone7").GetString()),
                        CostZone8 = Convert.ToDecimal(x.Field("CostZone8").GetString()),
                        CostZone9 = Convert.ToDecimal(x.Field("CostZone9").GetString()),
                        ChargeZoneDdu = Convert.ToDecimal(x.Field("ChargeZoneDdu").GetString()),
                        ChargeZoneNdc = Convert.ToDecimal(x.Field("ChargeZoneNdc").GetString()),
                        ChargeZoneScf = Convert.ToDecimal(x.Field("ChargeZoneScf").GetString()),
                        CostZoneDdu = Convert.ToDecimal(x.Field("CostZoneDdu").GetString()),
                        CostZoneNdc = Convert.ToDecimal(x.Field("CostZoneNdc").GetString()),
                        CostZoneScf = Convert.ToDecimal(x.Field("CostZoneScf").GetString())
                    };
                })).ToList();
        } 
        #endregion
    }
}

/*
 * Handles rate estimates for a sub-client: bulk upload of a CSV or XLSX file, download of a
 * processed result workbook, listing groups and their events in local time, header pre-mapping for
 * the upload screen, a single live rate quote, and the blank template. A bulk upload stores the
 * original file in blob storage and parses its rows into RateEstimateJson. It then inserts a
 * RateEstimateGroup row and an IMPORTED event, and writes one JSON file holding the group's SQL id
 * and its rows. The result workbook is later fetched through the group's OutputFileName. Single
 * quotes are posted to an external rate API through one HttpClient built in the constructor, and
 * blob container names, the API URL and its key are all read from IConfiguration.
 */
using AutoMapper;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.RateEstimates;
using System.Net.Http.Json;
using DaldeZoCore.AzureExtensions.Interfaces;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Common.Utilities;
using DaldeZoCore.ParcelPrepExtensions.Utilities;
using RateEstimateRequest = ParcelPrep.Web.Domain.Models.RateEstimateRequest;
using DaldeZoCore.ParcelPrepExtensions.Models.JsonDtos;

namespace ParcelPrep.Web.Domain.Processor
{
    public class RateEstimateProcessor : IRateEstimateProcessor
    {
        /// <summary>
        /// Created once per processor in the constructor rather than injected. Its BaseAddress
        /// comes from CreatePackageApiURL, so SingleRateAPIRequest only sends a relative path.
        /// </summary>
        private readonly HttpClient httpClient;
        private readonly IActiveGroupRepository activeGroupRepository;
        private readonly IBinRepository binRepository;
        private readonly IConfiguration configuration;
        private readonly ICsvProcessor csvProcessor;
        /// <summary>
        /// excelHelper and excelProcessor are separate injections of the same interface. The upload
        /// path parses rows with excelProcessor, while the header and worksheet checks use
        /// excelHelper.
        /// </summary>
        private readonly IExcelProcessor excelHelper;
        private readonly IExcelProcessor excelProcessor;
        private readonly IFileHelper fileHelper;
        private readonly ILogger<RateEstimateProcessor> logger;
        private readonly IMapper mapper;
        private readonly IPackageContainerTypeProcessor packageContainerTypeProcessor;
        private readonly IRateEstimateGroupRepository rateEstimateGroupRepository;
        private readonly IServiceTypeProcessor serviceTypeProcessor;
        private readonly ISiteRepository siteRepository;
        private readonly ISubClientRepository subClientRepository;
        /// <summary>
        /// Stores the injected services and builds the HttpClient. CreatePackageApiURL is read once
        /// here, so a change to that setting affects only processors created afterwards.
        /// </summary>
        public RateEstimateProcessor(IActiveGroupRepository activeGroupRepository, IBinRepository binRepository, IConfiguration configuration, IExcelProcessor excelProcessor,
             IFileHelper fileHelper, ILogger<RateEstimateProcessor> logger, IMapper mapper, IPackageContainerTypeProcessor packageContainerTypeProcessor,
             IRateEstimateGroupRepository rateEstimateGroupRepository, IServiceTypeProcessor serviceTypeProcessor,
             ISubClientRepository subClientRepository, ISiteRepository siteRepository, ICsvProcessor csvProcessor, IExcelProcessor excelHelper)
        {
            // Read only to set the HttpClient's base address; the value is not kept in a field.
            var CreatePackageUrl = configuration.GetSection("CreatePackageApiURL")?.Value;
            this.activeGroupRepository = activeGroupRepository;
            this.binRepository = binRepository;
            this.configuration = configuration;
            this.excelProcessor = excelProcessor;
            this.fileHelper = fileHelper;
            this.httpClient = new HttpClient()
            {
                BaseAddress = new Uri(CreatePackageUrl ?? string.Empty),
            };
            this.logger = logger;
            this.mapper = mapper;
            this.packageContainerTypeProcessor = packageContainerTypeProcessor;
            this.rateEstimateGroupRepository = rateEstimateGroupRepository;
            this.serviceTypeProcessor = serviceTypeProcessor;
            this.siteRepository = siteRepository;
            this.subClientRepository = subClientRepository;
            this.csvProcessor = csvProcessor;
            this.excelHelper = excelHelper;
        }

        /// <summary>
        /// Returns the new group's SQL id on success. Every exception, from parsing through the
        /// blob and database writes, becomes the same generic failure.
        /// </summary>
        public async Task<DaldeZoCore.Common.Models.IResult<int>> RateEstimateUpload(RateEstimateRequest request)
        {
            try
            {
                // Two containers are used: RateEstimateRequestClient receives the untouched
                // upload, and RateEstimateRequestBlob receives the JSON file built below.
                var rateEstimateRequestBlob = configuration.GetSection("RateEstimateRequestBlob").Value ?? string.Empty;
                var RateEstimateRequestClient = configuration.GetSection("RateEstimateRequestClient").Value ?? string.Empty;
                // The upload bytes are wrapped once, and the same stream serves both the blob copy
                // and the parsing.
                var memory = new MemoryStream(request.UploadRequest.Data);
                memory.Position = 0;

                var ext = System.IO.Path.GetExtension(request.UploadRequest.FileName);
                // Two timestamps are taken with separate DateTime.UtcNow calls, so the stored
                // original and the JSON file name can differ by a second. The "HH" format is a
                // 24-hour clock, so 01:00 and 13:00 UTC give different stamps.
                var filename = request.SubClientName + "_RateEstimate_" + DateTime.UtcNow.ToString("yyyyMMddHHmmss") + ".json";

                // Stored before any parsing. A file that later fails to parse still leaves its
                // original in the container, but no group row is created.
                await fileHelper.UploadStreamToBlobAsync(memory, RateEstimateRequestClient, request.SubClientName + "_OriginalRequest_" + DateTime.UtcNow.ToString("yyyyMMddHHmmss") + ext);

                // Copies the helper objects into a dictionary for the parsers. Add throws on a
                // repeated key, and the catch below turns that into the generic failure result.
                var helperObjDict = new Dictionary<string, string>();
                foreach (var ho in request.Request.HelperObjects)
                {
                    helperObjDict.Add(ho.Key, ho.Value);
                }

                var rateEstimateRequests = new List<RateEstimateJson>();
                // The extension check ignores case. Any other extension leaves the list empty,
                // and the group is still recorded with a count of 0.
                if (string.Equals(ext, ".csv", StringComparison.OrdinalIgnoreCase))
                {
                    // Rewinds because the blob upload may have left the stream at its end, so the
                    // CSV reader starts at the first byte.
                    memory.Position = 0;
                    // CSV rows come back as view models and are mapped one by one with AutoMapper.
                    // The Excel path returns RateEstimateJson directly.
                    var result = (await csvProcessor.ReadFromCsvStreamToEstimateVM(memory, helperObjDict, request)).Select(x =>
                    {
                        return mapper.Map<RateEstimateJson>(x);
                    });
                    rateEstimateRequests = result.ToList();
                }
                else if (string.Equals(ext, ".xlsx", StringComparison.OrdinalIgnoreCase))
                {
                    rateEstimateRequests = await excelProcessor.ReadFromExcelStreamToRateEstimate(memory, helperObjDict, request);
                }

                // Group fields are mapped from the request. The row count and the sub-client key
                // are then set by hand, with the key looked up by the sub-client's name.
                var group = mapper.Map<RateEstimateGroup>(request);
                group.TotalEstimateCount = rateEstimateRequests.Count;
                group.FkSubClientId = await subClientRepository.GetCurrentSubClientId(request.SubClientName);

                // The insert must come before the JSON is built. The returned Id is written into
                // the JSON as IdSql and into the event below, which ties the blob file to the
                // database row.
                var createdGroup = await rateEstimateGroupRepository.InsertAsync(group);

                var json = new RateEstimateFileJson
                {
                    RateEstimateGroupJson = new RateEstimateGroupJson
                    {
                        IdSql = createdGroup.Id,
                        Carrier = request.Carrier,
                        ClientName = request.ClientName,
                        FromZip5 = request.FromZip5,
                        FromState = request.FromState,
                        ServiceType = request.ServiceType,
                        SiteName = request.SiteName,
                        SubClientName = request.SubClientName,
                        PackageContainerType = request.PackageContainerType,
                        ServiceLevel = request.ServiceLevel,
                    },
                    RateEstimateJson = rateEstimateRequests
                };

                // Each upload records one IMPORTED event with a UTC timestamp.
                // ViewRateEstimateGroupEvents later converts that timestamp to the group's local
                // time.
                var g = new RateEstimateGroupEvent()
                {
                    CreateDateUtc = DateTime.UtcNow,
                    FkRateEstimateGroupId = createdGroup.Id,
                    Message = "Rate estimate group has been imported",
                    Status = "IMPORTED"
                };

                await rateEstimateGroupRepository.InsertRateEstimateGroupEvent(g);

                var serialized = JsonUtility<RateEstimateFileJson>.Serialize(json);
                // Written last, so a failure here returns Fail even though the group and its event
                // are already inserted.
                await fileHelper.UploadListOfStringsToBlobAsync(new List<string>() { serialized }, rateEstimateRequestBlob, filename);
                return Result<int>.Success(createdGroup.Id);
            }
            catch (Exception ce)
            {
                // Only the message is logged, not the exception object. The caller gets a fixed
                // text rather than the error.
                logger.LogError("Failure while processing RateEstimateUpload: " + ce.Message);
                return Result<int>.Fail("Couldn't process rate upload file please check data for errors");
            }
        }

        /// <summary>
        /// Returns the processed workbook for one group, with a download name built from its
        /// carrier and service type.
        /// </summary>
        public async Task<DaldeZoCore.Common.Models.IResult<BaseDownloadResponse>> RateEstimateDownload(int rateEstimateGroupId)
        {
            try
            {
                var response = new BaseDownloadResponse();
                // If no group has this id, group is null and the next line throws. The catch then
                // returns a Fail with no message.
                var group = await rateEstimateGroupRepository.QueryFirstOrDefaultAsync(x => x.Id == rateEstimateGroupId);
                // Looked up even when the group has no carrier; its Description is read only in
                // the carrier branch below.
                var serviceTypeResult = await serviceTypeProcessor.GetServiceType(false, group.Carrier, group.ServiceType);
                //Get File
                string fileName = $"ServiceLevelRateEstimate_{DateTime.UtcNow.ToString("MMddyyyyHHmmss")}.xlsx";
                // With a carrier, the name is built from the service type's description with
                // spaces removed, for example "Ground Advantage" becomes "GroundAdvantage".
                // Without a carrier the generic ServiceLevelRateEstimate name is used. The "HH"
                // stamp is again a 24-hour clock.
                if (StringUtility.HasValue(group.Carrier))
                {
                    fileName = $"{group.Carrier}_{serviceTypeResult.Data.Description.Replace(" ", "")}_{DateTime.UtcNow.ToString("MMddyyyyHHmmss")}.xlsx";
                }

                // The file is read from the result container under the name stored on the group.
                // The caller receives the freshly built fileName instead, so the stored and
                // downloaded names differ.
                var RateEstimateResultBlob = configuration.GetSection("RateEstimateResultBlob").Value ?? string.Empty;
                var contents = await fileHelper.DownloadBlobAsByteArrayAsync(RateEstimateResultBlob, group.OutputFileName);

                response.FileContents = contents;
                response.FileName = fileName;
                return Result<BaseDownloadResponse>.Success(response);
            }
            catch (Exception ex)
            {
                logger.LogError("RateEstimateDownload " + ex.Message);
                return Result<BaseDownloadResponse>.Fail();
            }
        }

        /// <summary>
        /// Has no try/catch, so repository or mapping failures reach the caller as exceptions
        /// instead of a Fail result.
        /// </summary>
        public async Task<DaldeZoCore.Common.Models.IResult<List<RateEstimateEventsVM>>> ViewRateEstimateGroupEvents(int rateEstimateGroupId)
        {
            // One time zone serves the whole group and is applied to every event's CreateDateUtc
            // below.
            var timeZone = await rateEstimateGroupRepository.GetRateEstimateGroupTimeZone(rateEstimateGroupId);
            var response = (await rateEstimateGroupRepository.ViewRateEstimateGroupEvents(rateEstimateGroupId)).Select(x =>
            {
                return mapper.Map<RateEstimateEventsVM>(x);

            }).ToList();

            // Each event keeps its CreateDateUtc and gains LocalCreatedDate in the group's time
            // zone.
            response.ForEach(x => x.LocalCreatedDate = TimeZoneUtility.GetLocalTimeFromUTC(x.CreateDateUtc, timeZone));

            return Result<List<RateEstimateEventsVM>>.Success(response);
        }

        public async Task<DaldeZoCore.Common.Models.IResult<List<RateEstimateManagementGridVM>>> ViewRateEstimateGroups(string subClientName)
        {
            var groups = await rateEstimateGroupRepository.GetRateEstimateGroupByNameAsync(subClientName);

            var mapped = groups.Select(x => { return mapper.Map<RateEstimateManagementGridVM>(x); }).ToList();

            // Both calls are awaited only for their effect on the mapped rows; nothing is assigned
            // back to mapped. They must therefore run after mapping and before the list is
            // returned.
            await serviceTypeProcessor.UpdateServiceTypeDisplay(mapped);
            await packageContainerTypeProcessor.UpdatePackageContainerTypeDisplay(mapped);

            // The time zone comes from the first group's sub-client and is used for every row,
            // since all groups were found under one sub-client name. An empty result gives a null
            // zone, but the ForEach then has no rows. A group whose FkSubClient is not loaded
            // makes this line throw.
            var timezone = groups.FirstOrDefault()?.FkSubClient.TimeZone;

            mapped.ForEach(x => x.LocalCreateDate = TimeZoneUtility.GetLocalTimeFromUTC(x.CreateDateUtc, timezone));

            return Result<List<RateEstimateManagementGridVM>>.Success(mapped);
        }

        /// <summary>
        /// Prepares column mapping for an uploaded file. It returns the file's headers, its first
        /// row, the expected headers to display, and premappings from each expected header to a
        /// client column.
        /// </summary>
        public async Task<DaldeZoCore.Common.Models.IResult<TransformExcelResponse>> ProcessExcelHeadersForRateEstimate(TransformExcel vm)
        {
            try
            {
                var response = new TransformExcelResponse();
                var memory = new MemoryStream(vm.UploadRequest.Data);
                memory.Position = 0;
                var ext = System.IO.Path.GetExtension(vm.UploadRequest.FileName);

                // Only .xlsx files can fail this check, and only by having more than one
                // worksheet. Every other extension passes and is read as CSV, which is why the
                // Fail message below speaks only of spreadsheets.
                var isValidFile = await IsFileValid(memory, ext);

                if (isValidFile)
                {
                    var clientHeaderList = new List<string>();
                    // Any extension other than .xlsx takes the CSV reader, not just .csv.
                    if (string.Equals(ext, ".xlsx", StringComparison.OrdinalIgnoreCase))
                    {
                        clientHeaderList = excelHelper.ReadHeadersFromExcel(memory);
                    }
                    else
                    {
                        clientHeaderList = await csvProcessor.GetHeaderFromCsvStream(memory);
                    }

                    var firstRow = new List<string>();
                    if (string.Equals(ext, ".xlsx", StringComparison.OrdinalIgnoreCase))
                    {
                        firstRow = excelHelper.ReadFirstRowFromExcel(memory);
                    }
                    else
                    {
                        firstRow = await csvProcessor.GetFirstRowFromCsv(memory);
                    }

                    var premappedFields = new Dictionary<string, string>();

                    var expectedHeaderList = ExpectedHeaderList();
                    var expectedHeaderListAcceptedValues = ExpectedHeaderListAcceptedValues();

                    var expectedHeaderListFinal = new List<string>();
                    // The display list starts with the 16 recipient, size and reference headers.
                    // FROM headers are appended in the loop only when the file has a matching
                    // column.
                    expectedHeaderListFinal.AddRange(RequiredHeadersForDisplayList());

                    foreach (var expectedHeader in expectedHeaderList)
                    {
                        if (expectedHeaderListAcceptedValues.TryGetValue(expectedHeader, out var acceptedHeaders))
                        {
                            // The client's column is upper-cased for the comparison, but its
                            // original spelling is kept as the value, and the first match wins.
                            // Example: "ReturnCity" becomes RETURNCITY, which is in FROMCITY's
                            // list, so FROMCITY is added for display and premapped to
                            // "ReturnCity".
                            var clientHeader = clientHeaderList.Where(x => acceptedHeaders.Contains(x.ToUpper())).FirstOrDefault();
                            if (clientHeader != null)
                            {
                                // Required headers are already in the list, so this guard only
                                // prevents duplicates. Each expected header is visited once, so
                                // the Add below cannot hit a repeated key, and a header with no
                                // matching column gets no premapping entry.
                                if (!expectedHeaderListFinal.Contains(expectedHeader))
                                {
                                    expectedHeaderListFinal.Add(expectedHeader);
                                }
                                premappedFields.Add(expectedHeader, clientHeader);
                            }
                        }
                        else
                        {
                            // Reached only for an expected header with no accepted-values entry.
                            // With the tables as shown, all 25 headers have one.
                            premappedFields.Add(expectedHeader, "DONOTMAP");
                        }
                    }

                    response.ClientHeaderList = clientHeaderList;
                    response.FirstRow = firstRow;
                    response.ExpectedHeaderList = expectedHeaderListFinal; ;
                    response.PremappedFields = premappedFields;

                    return Result<TransformExcelResponse>.Success(response);
                }


                return Result<TransformExcelResponse>.Fail("Excel contains more than one spreadsheet, please remove extra spreadsheets and try again");

            }
            catch (Exception ex)
            {
                return Result<TransformExcelResponse>.Fail("Could not obtain headers from uploaded file. " + ex.Message);
            }

        }

        /// <summary>
        /// Returns false only for an .xlsx workbook with more than one worksheet. Any other
        /// extension counts as valid without reading the stream.
        /// </summary>
        private async Task<bool> IsFileValid(Stream stream, string ext)
        {
            var isValid = true;
            if (string.Equals(ext, ".xlsx", StringComparison.OrdinalIgnoreCase))
            {
                isValid = !(await excelHelper.DoesExcelContainMultipleWorksheets(stream));
            }

            return isValid;
        }

        /// <summary>
        /// Keys are the canonical upper-case header names. Each list holds the upper-case column
        /// names accepted for that key, compared against the client's header after ToUpper. For
        /// example, WEIGHTINOUNCES also accepts WEIGHT and WEIGHTINPOUNDS, and
        /// CUSTOMERREFERENCENUMBER1 accepts plain REF.
        /// </summary>
        private Dictionary<string, List<string>> ExpectedHeaderListAcceptedValues()
        {
            return new Dictionary<string, List<string>>
            {
                {"FIRSTNAME",  new List<string>{"FIRSTNAME"} },
                {"LASTNAME",  new List<string> { "LASTNAME"} },
                {"RECIPIENTNAME",  new List<string> { "TONAME", "RECIPIENTNAME"} },
                {"TOADDRESS",  new List<string> { "ADDRESS", "TOADDRESS", "ADDRESS1", "TOADDRESS1", "ADD","ADD1", "ADR" } },
                {"TOADDRESS2",  new List<string> { "TOADDRESS2","ADDRESS2", "TOADDRESS2","ADD2", "ADR2" } },
                {"TOCITY",  new List<string> { "CITY","TOCITY" } },
                {"TOSTATE",  new List<string> { "TOSTATE","STATE"} },
                {"TOZIP5",  new List<string> { "ZIP5","TOZIP5"} },
                {"TOISRESIDENTIAL",  new List<string> { "TOISRESIDENTIAL","ISRESIDENTIAL", "RESIDENTIAL"} },
                {"FROMFIRM",  new List<string> { "FROMFIRM","FROMCOMPANY" } },
                {"FROMNAME",  new List<string> { "FROMNAME","RETURNNAME" } },
                {"FROMFIRSTNAME",  new List<string> { "FROMFIRSTNAME","RETURNFIRSTNAME" } },
                {"FROMLASTNAME",  new List<string> { "FROMLASTNAME","RETURNLASTNAME" } },
                {"FROMADDRESS",  new List<string> { "FROMADDRESS","FROMADDRESS1","RETURNADDRESS","RETURNADDRESS1" } },
                {"FROMADDRESS2",  new List<string> { "FROMADDRESS2","RETURNADDRESS2" } },
                {"FROMCITY",  new List<string> { "FROMCITY","RETURNCITY"} },
                {"FROMSTATE",  new List<string> { "FROMSTATE","RETURNSTATE"} },
                {"FROMZIP5",  new List<string> { "FROMZIP5","RETURNZIP5"} },
                {"WEIGHTINOUNCES",  new List<string> { "WEIGHTINOUNCES","WEIGHT","WEIGHTINPOUNDS"} },
                {"LENGTH",  new List<string> { "LENGTH"} },
                {"WIDTH",  new List<string> { "WIDTH"} },
                {"HEIGHT",  new List<string> { "HEIGHT"} },
                {"CUSTOMERREFERENCENUMBER1",  new List<string> { "CUSTOMERREFERENCENUMBER1","REF1","REF"} },
                {"CUSTOMERREFERENCENUMBER2",  new List<string> { "CUSTOMERREFERENCENUMBER2","REF2"} },
                {"QUANTITYOFPACKAGES",  new List<string> { "QUANTITYOFPACKAGES"} },
            };
        }

        /// <summary>
        /// Sets the order in which headers are tried and added to the display list. Each entry must
        /// also be a key in ExpectedHeaderListAcceptedValues, or it falls to the DONOTMAP branch.
        /// </summary>
        private List<string> ExpectedHeaderList()
        {
            return new List<string>()
            {
                  "RECIPIENTNAME",
                  "FIRSTNAME",
                  "LASTNAME",
                  "TOADDRESS",
                  "TOADDRESS2",
                  "TOCITY",
                  "TOSTATE",
                  "TOZIP5",
                  "TOISRESIDENTIAL",
                  "FROMFIRM",
                  "FROMNAME",
                  "FROMFIRSTNAME",
                  "FROMLASTNAME",
                  "FROMADDRESS",
                  "FROMADDRESS2",
                  "FROMCITY",
                  "FROMSTATE",
                  "FROMZIP5",
                  "WEIGHTINOUNCES",
                  "LENGTH",
                  "WIDTH",
                  "HEIGHT",
                  "CUSTOMERREFERENCENUMBER1",
                  "CUSTOMERREFERENCENUMBER2",
                  "QUANTITYOFPACKAGES"
            };
        }

        /// <summary>
        /// Copied into the display list first, so these appear whether or not the file has the
        /// column. It equals ExpectedHeaderList without the nine FROM headers, in the same order.
        /// </summary>
        private List<string> RequiredHeadersForDisplayList()
        {
            return new List<string>()
            {
                  "RECIPIENTNAME",
                  "FIRSTNAME",
                  "LASTNAME",
                  "TOADDRESS",
                  "TOADDRESS2",
                  "TOCITY",
                  "TOSTATE",
                  "TOZIP5",
                  "TOISRESIDENTIAL",
                  "WEIGHTINOUNCES",
                  "LENGTH",
                  "WIDTH",
                  "HEIGHT",
                  "CUSTOMERREFERENCENUMBER1",
                  "CUSTOMERREFERENCENUMBER2",
                  "QUANTITYOFPACKAGES"
            };
        }

        public async Task<DaldeZoCore.Common.Models.IResult<SingleRateResponse>> SingleRateAPIRequest(SingleRateEstimateRequest request)
        {
            try
            {
                // With UseOriginBin, the caller's origin is replaced before sending. It comes from
                // the site's own address when there is no active BINS group (Id 0), otherwise from
                // the origin bin's drop-ship city, state and zip.
                if (request.UseOriginBin == true)
                {
                    var site = await siteRepository.GetSite(request.SiteName);
                    var binGroup = await activeGroupRepository.GetCurrentActiveGroup("BINS" ,request.SiteName);
                    if (binGroup.Id == 0)
                    {
                        request.FromState = site.State;
                        request.FromZip5 = site.FiveDigitZip;
                    } 
                    else
                    {
                        var originBin = await binRepository.GetOriginBin(binGroup.Id);
                        var (_, FromState, FromZip5) = AddressUtility.ParseCityStateZip(originBin.DropShipSiteCsz);
                        request.FromState = FromState;
                        // Keeps the first five characters, so a ZIP+4 such as "12345-6789" becomes
                        // "12345".
                        request.FromZip5 = FromZip5.Substring(0, 5);
                    }
                }

                // The relative path resolves against the BaseAddress from CreatePackageApiURL. The
                // API key is read from configuration on every call, and the body is the whole
                // request, including any origin set above.
                var requestMessage = new HttpRequestMessage(HttpMethod.Post, "/api/Rate/GetRateEstimate");
                requestMessage.Headers.Add("X-Api-Key", configuration.GetSection("CreatePackageApiKey")?.Value);
                requestMessage.Content = new StringContent(JsonUtility<SingleRateEstimateRequest>.Serialize(request), null, "application/json");
                // The response content is deserialized into SingleRateResponse as is. Any
                // exception while sending or reading falls to the catch and yields the generic
                // failure.
                var response = await (await httpClient.SendAsync(requestMessage)).Content.ReadFromJsonAsync<SingleRateResponse>();
                
                // For a user tied to one sub-client (any value other than null or "ALL"), each
                // estimate's Cost is overwritten with its Charge, so both fields then hold the
                // same value.
                if (request.UserAssignedSubClient != null && request.UserAssignedSubClient != "ALL")
                {
                    response.RateEstimates.ForEach(x =>
                    {
                        x.Cost = x.Charge;
                    });
                }

                // For a PO Box destination only USPS estimates are kept.
                if (response != null && request.ToIsPoBox && response.RateEstimates.Any())
                {
                    response.RateEstimates.RemoveAll(r => r.Carrier != "USPS");
                }

                return Result<SingleRateResponse>.Success(response);
            }
            catch (Exception)
            {
                return Result<SingleRateResponse>.Fail("Could not process rate request");
            }
        }

        public async Task<DaldeZoCore.Common.Models.IResult<byte[]>> RateEstimateTemplateDownload()
        {
            try
            {
                // The template is a fixed blob name in the ExcelTemplateStorageBlob container. Any
                // download error is logged and returned as a Fail with no message.
                var ExcelTemplateStorageBlob = configuration.GetSection("ExcelTemplateStorageBlob").Value ?? string.Empty;
                var response = await fileHelper.DownloadBlobAsByteArrayAsync(ExcelTemplateStorageBlob, "RateEstimate-Template.xlsx");
                return Result<byte[]>.Success(response);
            }
            catch (Exception ie)
            {
                logger.LogError("RateEstimateTemplateDownload: " + ie.Message);
                return Result<byte[]>.Fail();
            }
        }

        /// <summary>
        /// Reads the whole stream as text, splits it on "\r\n" only, skips the first line as the
        /// header, and parses each remaining line with FromCsv and the pounds flag. A row is kept
        /// when at least one of recipient name, the two address lines, city, state or zip has a
        /// value. A file with only "\n" line endings yields a single line, which Skip(1) discards,
        /// so the result is empty.
        /// </summary>
        private async Task<List<RateEstimateDetailRequest>> MapToRateEstimateForCsv(MemoryStream memory, bool IsPounds)
        {
            return new StreamReader(memory).ReadToEnd().Split("\r\n").Skip(1).Select(x =>
            {
                return RateEstimateDetailRequest.FromCsv(x, IsPounds);
            }).Where(x => (!StringUtility.HasNoValue(x.RecipientName))
            || (!StringUtility.HasNoValue(x.ToAddress))
            || (!StringUtility.HasNoValue(x.ToAddress2))
            || (!StringUtility.HasNoValue(x.ToCity))
            || (!StringUtility.HasNoValue(x.ToState))
            || (!StringUtility.HasNoValue(x.ToZip5))).ToList();
        }
    }
}

/*
 * Imports carrier markup spreadsheets and serves the stored originals back for download. An upload
 * first stores the raw bytes in the container named by CarrierMarkupStorageBlob and then reads the
 * rows into markup entries. Next it creates a global CARRIERMARKUPS active group through the
 * active group processor. Finally it writes a JSON document pairing the entries with that group's
 * id to the container named by CarrierMarkupBlob. The spreadsheet's stored name is saved as the
 * group's FileName, and the download reads by such a name from the storage container.
 */
using AutoMapper;
using ClosedXML.Excel;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DaldeZoCore.AzureExtensions.Interfaces;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Common.Utilities;
using DaldeZoCore.ParcelPrepExtensions.Models.JsonDtos;

namespace ParcelPrep.Web.Domain.Processor
{
    public class CarrierMarkupProcessor : ICarrierMarkupProcessor
    {
        private readonly IActiveGroupProcessor activeGroupProcessor;
        private readonly IConfiguration configuration;
        private readonly IExcelProcessor excelProcessor;
        private readonly IFileHelper fileHelper;

        private readonly ILogger<CarrierMarkupProcessor> logger;
        private readonly IMapper mapper;

        public CarrierMarkupProcessor(IActiveGroupProcessor activeGroupProcessor, IConfiguration configuration, IExcelProcessor excelProcessor,
            IFileHelper fileHelper, ILogger<CarrierMarkupProcessor> logger, IMapper mapper)
        {
            this.activeGroupProcessor = activeGroupProcessor;
            this.excelProcessor = excelProcessor;
            this.configuration = configuration;
            this.fileHelper = fileHelper;
            this.logger = logger;
            this.mapper = mapper;
        }

        public async Task<IResult<int>> UploadCarrierMarkupFileAsync(CarrierMarkupVM upload)
        {
            try
            {
                // One stream over the uploaded bytes serves both the raw blob upload and the
                // spreadsheet parsing.
                var memory = new MemoryStream(upload.CarrierMarkupFile.Data);
                // The format uses HH, a 24-hour clock, so names made twelve hours apart differ.
                var filename = $"carrierMarkup_{DateTime.UtcNow:yyyyMMddHHmmss}.json";
                memory.Position = 0;

                // A missing setting becomes an empty container name, which is passed to the file
                // helper as is.
                var carrierMarkupBlob = this.configuration.GetSection("CarrierMarkupStorageBlob").Value ?? string.Empty;
                var carrierMarkupImportBlob = this.configuration.GetSection("CarrierMarkupBlob").Value ?? string.Empty;

                var fileType = Path.GetExtension(upload.CarrierMarkupFile.FileName);
                // Path.GetExtension keeps the leading dot, so an upload named rates.xlsx is stored
                // as carrierMarkupImport_ plus the timestamp plus .xlsx.
                var fileNameExcel = $"carrierMarkupImport_{DateTime.UtcNow:yyyyMMddHHmmss}{fileType}";
                await this.fileHelper.UploadStreamToBlobAsync(memory, carrierMarkupBlob, fileNameExcel);

                // Parsing runs after the raw file is stored. A spreadsheet that fails to parse
                // therefore still leaves its original in storage, and the catch returns the
                // generic failure.
                var carrierMarkupMapping = await MapToCarrierMarkupVM(memory);

                var baseResponse = new BaseResponse { IsSuccessful = true };

                if (!baseResponse.IsSuccessful)
                    return Result<int>.Fail("Carrier Markups are not valid");

                var group = new ActiveGroupVM
                {
                    AddedBy = upload.AddedBy,
                    ClientName = "GLOBAL",
                    SubclientName = "GLOBAL",
                    SiteName = "GLOBAL",
                    Description = $"{DateTime.UtcNow:MM.dd.yyyy} Carrier Markups",
                    IsPublished = true,
                    PublishDateUtc = DateTime.UtcNow,
                    StartDateUtc = upload.StartDate,
                    CreateDateUtc = DateTime.UtcNow,
                    Type = "CARRIERMARKUPS",
                    FileName = fileNameExcel
                };

                // The group must exist before the JSON is built, because the JSON carries its
                // database id as IdSql. An id of zero or less counts as failure.
                var activeGroupresult = await this.activeGroupProcessor.AddActiveGroup(group);
                if (activeGroupresult.Data <= 0)
                    return Result<int>.Fail("Couldn't add active group for carrier markups");

                var carriermarkupFile = new CarrierMarkupFileJson
                {
                    CarrierMarkupJson = carrierMarkupMapping,
                    ActiveGroupJson = new ActiveGroupJson
                    {
                        IdSql = activeGroupresult.Data,
                        Type = group.Type,
                        Name = "GLOBAL",
                        TimeZone = "CENTRAL",
                        StartDateUtc = upload.StartDate
                    }
                };

                var carriermarkupString = JsonUtility<CarrierMarkupFileJson>.Serialize(carriermarkupFile);

                // The returned result is the active group id, not the JSON file's name.
                await this.fileHelper.UploadStringToBlobAsync(carriermarkupString, carrierMarkupImportBlob, filename);

                return Result<int>.Success(activeGroupresult.Data);
            }
            catch (Exception ex)
            {
                this.logger.LogError($"Failure while processing {nameof(this.UploadCarrierMarkupFileAsync)}: {ex.Message}");
                return Result<int>.Fail($"Couldn't process rate upload file please check data for errors");
            }
        }

        public async Task<IResult<BaseDownloadResponse>> DownloadCarrierMarkupImportFileAsync(string fileName)
        {
            try
            {
                var response = new BaseDownloadResponse();
                var carrierMarkupBlob = this.configuration.GetSection("CarrierMarkupStorageBlob").Value ?? string.Empty;

                // Reads from the container that the upload writes raw spreadsheets to. Any failure
                // is logged and returned as a failure with no message.
                var  blobResult = await this.fileHelper.DownloadBlobAsByteArrayAsync(carrierMarkupBlob, fileName);
                response.FileContents = blobResult;
                response.FileName = fileName;

                return Result<BaseDownloadResponse>.Success(response);
            }
            catch (Exception ex)
            {
                this.logger.LogError($"{nameof(this.DownloadCarrierMarkupImportFileAsync)} {ex.Message}");
                return Result<BaseDownloadResponse>.Fail();
            }
        }

        private async Task<List<CarrierMarkupJson>> MapToCarrierMarkupVM(MemoryStream memory)
        {
            // Cells are read by column name. The three numeric columns go through
            // Convert.ToDecimal with the current culture, so text that is not a number in that
            // culture throws and fails the whole upload.
            var carriermarkups = await excelProcessor.ReadFromExcelStream(memory, x=>
            {
                return new CarrierMarkupJson()
                {
                    Carrier = x.Field("Carrier").GetString(),
                    ServiceType = x.Field("ServiceType").GetString(),
                    WeightNotOverLb = Convert.ToDecimal(x.Field("WeightNotOverLb").GetString()),
                    MarkupCostPercentage = Convert.ToDecimal(x.Field("MarkupCostPercentage").GetString()),
                    MarkupChargePercentage = Convert.ToDecimal(x.Field("MarkupChargePercentage").GetString()),
                };
            });

            return carriermarkups.ToList();
        }
    }
}

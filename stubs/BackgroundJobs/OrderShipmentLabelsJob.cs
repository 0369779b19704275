// Stand-in for the maker's separate shipment label job, which takes up the shipments that Ship Packages queues.
using System.IO.Compression;
using System.Text.Json;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using DaldeZoCore.AzureExtensions.Interfaces;
using DaldeZoCore.ParcelPrepExtensions.Models.JsonDtos.OrderShipment;
using DaldeZoCore.Services;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models.OrderShipmentPackages;
using ParcelPrep.Web.Shared.Models;

namespace BackgroundJobs
{
    /// <summary>
    /// The shipment label job: takes each shipment that Ship Packages left in the OrderShipmentProcessing
    /// container, makes the labels its packages lack through the package API, and stores all its
    /// labels as PDFs in one zip in OrderShipmentLabelStorageBlob. The shipment is then COMPLETED, with
    /// the zip as its OutputFileName, or EXCEPTION when a label could not be made.
    /// </summary>
    public class OrderShipmentLabelsJob : BackgroundService
    {
        private readonly IConfiguration configuration;
        private readonly ILogger<OrderShipmentLabelsJob> logger;
        private readonly IServiceScopeFactory scopeFactory;

        public OrderShipmentLabelsJob(IConfiguration configuration, ILogger<OrderShipmentLabelsJob> logger, IServiceScopeFactory scopeFactory)
        {
            this.configuration = configuration;
            this.logger = logger;
            this.scopeFactory = scopeFactory;
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            var folder = DataFolder.Path(this.configuration, "blobs", this.configuration["OrderShipmentProcessing"] ?? "order-shipment-processing");
            while (!stoppingToken.IsCancellationRequested)
            {
                foreach (var file in Directory.Exists(folder) ? Directory.GetFiles(folder, "*.json") : Array.Empty<string>())
                {
                    try
                    {
                        var request = JsonSerializer.Deserialize<OrderShipmentFileRequestJson>(await File.ReadAllTextAsync(file, stoppingToken));
                        using var scope = this.scopeFactory.CreateScope();
                        await this.LabelAsync(scope.ServiceProvider, request.OrderShipmentJson.IdSql);
                    }
                    catch (Exception ex)
                    {
                        this.logger.LogError(ex, "The labels of {File} were not made: {Message}", Path.GetFileName(file), ex.Message);
                    }

                    File.Delete(file);
                }

                await Task.Delay(TimeSpan.FromSeconds(2), stoppingToken);
            }
        }

        private async Task LabelAsync(IServiceProvider services, int orderShipmentId)
        {
            var packageProcessor = services.GetRequiredService<IOrderShipmentPackageProcessor>();
            var labelProcessor = services.GetRequiredService<ILabelProcessor>();
            var packages = (await packageProcessor.GetOrderShipmentPackages(orderShipmentId)).Data?.ToList() ?? new List<OrderShipmentPackageVM>();
            var labelled = true;
            using var zip = new MemoryStream();
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            {
                foreach (var package in packages)
                {
                    if (string.IsNullOrEmpty(package.Base64Label))
                    {
                        await this.CreateLabelAsync(labelProcessor, packageProcessor, package);
                    }

                    if (string.IsNullOrEmpty(package.Base64Label))
                    {
                        labelled = false;
                        continue;
                    }

                    var pdf = string.Equals(package.OutputLabelType, "ZPL", StringComparison.OrdinalIgnoreCase)
                        ? (await labelProcessor.GetPdfAsync(package.Base64Label, package.PackageContainerType)).Data
                        : Convert.FromBase64String(package.Base64Label);
                    using var entry = archive.CreateEntry($"{package.TrackingNumber ?? package.OrderShipmentPackageId.ToString()}.pdf").Open();
                    await entry.WriteAsync(pdf ?? Array.Empty<byte>());
                }
            }

            var outputFileName = $"ordershipment-{orderShipmentId}-labels.zip";
            await services.GetRequiredService<IFileHelper>().UploadStreamToBlobAsync(zip, this.configuration["OrderShipmentLabelStorageBlob"], outputFileName);
            var shipments = services.GetRequiredService<IOrderShipmentRepository>();
            var shipment = await shipments.QueryFirstOrDefaultAsync(s => s.Id == orderShipmentId);
            shipment.OutputFileName = outputFileName;
            shipment.OrderShipmentStatus = labelled && packages.Any() ? "COMPLETED" : "EXCEPTION";
            await shipments.UpdateAsync(shipment);
            await services.GetRequiredService<IOrderStatusProcessor>().EvaluateAndSetOrderStatus(shipment.OrderId ?? 0);
        }

        private async Task CreateLabelAsync(ILabelProcessor labelProcessor, IOrderShipmentPackageProcessor packageProcessor, OrderShipmentPackageVM package)
        {
            var result = await labelProcessor.CreateSinglePackage(new CreatePackageRequest
            {
                ClientConsolidationFacility = package.SubClientName,
                ApiRevision = "1",
                OutputLabelType = package.ServiceType == "FIRST_CLASS" ? "PDF" : "ZPL",
                FromName = package.FromName,
                FromFirm = package.FromFirm,
                FromAddressLine1 = package.FromAddressLine1,
                FromAddressLine2 = package.FromAddressLine2,
                FromCity = package.FromCity,
                FromState = package.FromState,
                FromZip5 = package.FromZip5,
                FromZip4 = package.FromZip4,
                FromPhone = package.FromPhone,
                ToName = package.ToName,
                ToFirm = package.ToFirm,
                ToAddressLine1 = package.ToAddressLine1,
                ToAddressLine2 = package.ToAddressLine2,
                ToCity = package.ToCity,
                ToState = package.ToState,
                ToZip5 = package.ToZip5,
                ToZip4 = package.ToZip4,
                ToPhone = package.ToPhone,
                IsOrmd = package.IsOrmd,
                ToIsResidential = package.ToIsResidential,
                ProcessingCategory = package.ProcessingCategory,
                Weight = package.Weight ?? package.WeightInOunces,
                BusinessRuleType = "CLIENT",
                Carrier = package.Carrier,
                ServiceType = package.ServiceType,
                PackageContainerType = package.PackageContainerType,
                WidthMeasurement = package.WidthMeasurement,
                LengthMeasurement = package.LengthMeasurement,
                HeightMeasurement = package.HeightMeasurement,
                ShipDate = DateTime.Today.ToString("MM/dd/yyyy"),
                ShipDateSelection = DateTime.Today,
                CustomerReferenceNumber = package.CustomerReferenceNumber,
                CustomerReferenceNumber2 = package.CustomerReferenceNumber2,
                SignatureRequired = package.SignatureRequired
            });
            var response = result.Data;
            if (result.Succeeded && response?.IsSuccessful == true)
            {
                package.PackageIdCosmos = response.PackageId;
                package.TrackingNumber = response.TrackingNumber;
                package.Cost = response.Cost;
                package.Charge = response.Postage;
                package.Base64Label = response.Base64;
                package.OutputLabelType = response.OutputLabelType ?? package.OutputLabelType;
                package.ErrorLabelMessage = string.Empty;
                package.ProcessedDate = DateTime.UtcNow;
            }
            else
            {
                package.ErrorLabelMessage = response?.Message ?? result.Messages?.FirstOrDefault();
            }

            await packageProcessor.UpdateOrderShipmentPackage(package);
        }
    }
}

// Stand-in for the maker's separate package import job ("Process Import Package Json Files", the web job PACKAGEFILEIMPORT), which makes the labels of an imported package group.
using System.IO.Compression;
using System.Text;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using DaldeZoCore.AzureExtensions.Interfaces;
using DaldeZoCore.Common.Utilities;
using DaldeZoCore.ParcelPrepExtensions.Models.JsonDtos;
using DaldeZoCore.Services;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Shared.Models;

namespace BackgroundJobs
{
    /// <summary>
    /// The package import job: takes each group that an import left in ImportPackageRequestBlob,
    /// once its client has the PACKAGEFILEIMPORT web job (published with package imports). Each
    /// package of the group without an error gets its label through the package API, its tracking
    /// number, cost and a PROCESSED event; a label the API refuses gives the package that error
    /// and an EXCEPTION event. The label PDFs are zipped into ImportPackageOutputBlob as the
    /// group's output file, and the group is COMPLETED with a COMPLETED event.
    /// </summary>
    public class ImportPackageLabelsJob : BackgroundService
    {
        private readonly IConfiguration configuration;
        private readonly ILogger<ImportPackageLabelsJob> logger;
        private readonly IServiceScopeFactory scopeFactory;

        public ImportPackageLabelsJob(IConfiguration configuration, ILogger<ImportPackageLabelsJob> logger, IServiceScopeFactory scopeFactory)
        {
            this.configuration = configuration;
            this.logger = logger;
            this.scopeFactory = scopeFactory;
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            var folder = DataFolder.Path(this.configuration, "blobs", this.configuration["ImportPackageRequestBlob"] ?? "import-package-request-blob");
            while (!stoppingToken.IsCancellationRequested)
            {
                foreach (var file in Directory.Exists(folder) ? Directory.GetFiles(folder, "*.json") : Array.Empty<string>())
                {
                    var done = true;
                    try
                    {
                        var request = JsonUtility<ImportPackageGroupJson>.Deserialize(await File.ReadAllTextAsync(file, stoppingToken));
                        using var scope = this.scopeFactory.CreateScope();
                        done = await this.LabelAsync(scope.ServiceProvider, request.Id);
                    }
                    catch (Exception ex)
                    {
                        this.logger.LogError(ex, "The labels of {File} were not made: {Message}", Path.GetFileName(file), ex.Message);
                    }

                    if (done)
                    {
                        File.Delete(file);
                    }
                }

                await Task.Delay(TimeSpan.FromSeconds(2), stoppingToken);
            }
        }

        /// <summary>
        /// False while the group's client has no package import web job, so the file waits.
        /// </summary>
        private async Task<bool> LabelAsync(IServiceProvider services, int groupId)
        {
            var groups = services.GetRequiredService<IImportPackageGroupRepository>();
            var group = await groups.GetCreatedGroupById(groupId);
            if (group.Id == 0)
            {
                return true;
            }

            var clientName = await services.GetRequiredService<ISubClientRepository>().GetClientNameBySubClientId(group.FkSubClientId);
            var webJob = await services.GetRequiredService<IWebJobRepository>().GetWebJob(clientName, "PACKAGEFILEIMPORT");
            if (webJob == null)
            {
                return false;
            }

            var webJobEvent = await services.GetRequiredService<IWebJobEventRepository>().InsertAsync(new WebJobEvent
            {
                CreateDateUtc = DateTime.UtcNow,
                FkWebJobId = webJob.Id,
                Name = webJob.JobType,
                Description = $"Import package group {group.Id}",
                Status = "STARTED"
            });
            var packageRepository = services.GetRequiredService<IPackageRepository>();
            var packages = await packageRepository.QueryAsync(p => p.FkImportPackageGroupId == group.Id && (p.ErrorLabelMessage == null || p.ErrorLabelMessage == "")
                && !p.FkPackageEvents.Any(e => e.Status == "PROCESSED" || e.Status == "EXCEPTION" || e.Status == "DELETED"));
            var labelled = 0;
            using var zip = new MemoryStream();
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            {
                foreach (var package in packages.OrderBy(p => p.Id))
                {
                    var pdf = await this.CreateLabelAsync(services, package, webJobEvent.Id);
                    if (pdf != null)
                    {
                        using var entry = archive.CreateEntry($"{package.TrackingNumber}.pdf").Open();
                        await entry.WriteAsync(pdf);
                        labelled++;
                    }
                }
            }

            var outputFileName = $"importpackagegroup-{group.Id}-labels.zip";
            await services.GetRequiredService<IFileHelper>().UploadStreamToBlobAsync(zip, this.configuration["ImportPackageOutputBlob"], outputFileName);
            webJobEvent.Status = "COMPLETED";
            webJobEvent.TotalRecords = labelled;
            webJobEvent.Message = outputFileName;
            await services.GetRequiredService<IWebJobEventRepository>().UpdateAsync(webJobEvent);
            await groups.UpdateImportPackageGroupAsync(group.Id, outputFileName, webJobEvent.Id);
            await services.GetRequiredService<IImportPackageEventsRepository>().InsertAsync(new ImportPackageEvents
            {
                CreateDateUtc = DateTime.UtcNow,
                FkImportPackageGroupId = group.Id,
                Status = "COMPLETED",
                Message = $"{labelled} of {packages.Count} labels created"
            });
            return true;
        }

        /// <summary>
        /// The label's PDF, or null when the package API refused it.
        /// </summary>
        private async Task<byte[]> CreateLabelAsync(IServiceProvider services, Package package, int webJobEventId)
        {
            var labelProcessor = services.GetRequiredService<ILabelProcessor>();
            var result = await labelProcessor.CreateSinglePackage(new CreatePackageRequest
            {
                ClientConsolidationFacility = package.SubClientName,
                ApiRevision = "1",
                OutputLabelType = package.OutputLabelType,
                FromName = package.FromName,
                FromFirm = package.FromFirm,
                FromAddressLine1 = package.FromAddressLine1,
                FromAddressLine2 = package.FromAddressLine2,
                FromCity = package.FromCity,
                FromState = package.FromState,
                FromZip5 = package.FromZip5,
                ToName = package.ToName,
                ToFirm = package.ToFirm,
                ToAddressLine1 = package.ToAddressLine1,
                ToAddressLine2 = package.ToAddressLine2,
                ToCity = package.ToCity,
                ToState = package.ToState,
                ToZip5 = package.ToZip5,
                ToZip4 = package.ToZip4,
                ToEmailAddress = package.ToEmailAddress,
                ToIsResidential = package.ToIsResidential,
                ProcessingCategory = int.TryParse(package.ProcessingCategory, out var category) ? category : null,
                Weight = package.WeightInOunces,
                BusinessRuleType = "CLIENT",
                Carrier = package.Carrier,
                ServiceType = package.ServiceType,
                PackageContainerType = package.PackageContainerType,
                WidthMeasurement = package.Width,
                LengthMeasurement = package.Length,
                HeightMeasurement = package.Height,
                ShipDate = DateTime.Today.ToString("MM/dd/yyyy"),
                ShipDateSelection = DateTime.Today,
                CustomerReferenceNumber = package.CustomerReferenceNumber,
                CustomerReferenceNumber2 = package.CustomerReferenceNumber2,
                SignatureRequired = package.SignatureRequired
            });
            var response = result.Data;
            var created = result.Succeeded && response?.IsSuccessful == true;
            byte[] pdf = null;
            if (created)
            {
                package.TrackingNumber = response.TrackingNumber;
                package.Cost = response.Cost;
                package.Charge = response.Postage;
                package.OutputLabelType = response.OutputLabelType;
                package.Base64Label = response.Base64;
                var isZpl = string.Equals(response.OutputLabelType, "ZPL", StringComparison.OrdinalIgnoreCase);
                package.Zpl = isZpl ? Encoding.UTF8.GetString(Convert.FromBase64String(response.Base64)) : null;
                using var label = new MemoryStream(Convert.FromBase64String(response.Base64));
                await services.GetRequiredService<IFileHelper>().UploadStreamToBlobAsync(label, this.configuration["PackageLabelBlob"], $"{package.PackageIdCosmos}.{response.OutputLabelType?.ToLower()}");
                pdf = isZpl ? (await labelProcessor.GetPdfAsync(response.Base64, package.PackageContainerType)).Data : Convert.FromBase64String(response.Base64);
            }
            else
            {
                package.ErrorLabelMessage = response?.Message ?? result.Messages?.FirstOrDefault() ?? "The label could not be created";
            }

            await services.GetRequiredService<IPackageRepository>().UpdateAsync(package);
            await services.GetRequiredService<IPackageEventRepository>().InsertAsync(new PackageEvent
            {
                CreateDateUtc = DateTime.UtcNow,
                FkPackageId = package.Id,
                FkWebJobEventId = webJobEventId,
                PackageIdCosmos = package.PackageIdCosmos,
                Type = "LABEL",
                Source = "WEB",
                Status = created ? "PROCESSED" : "EXCEPTION",
                Description = created ? "Label created" : package.ErrorLabelMessage
            });
            return pdf;
        }
    }
}

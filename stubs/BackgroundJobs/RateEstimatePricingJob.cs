// Stand-in for the maker's separate rate-estimate pricing job, which prices the files that a rate-estimate upload queues.
using ClosedXML.Excel;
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
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.RateEstimates;

namespace BackgroundJobs
{
    /// <summary>
    /// The rate-estimate pricing job: takes each file that a rate-estimate upload left in
    /// RateEstimateRequestBlob and asks the package API for each row's rates: the group's carrier
    /// and service type when it has them, else the cheapest. The rows with their rate and total
    /// go into a spreadsheet in RateEstimateResultBlob, which becomes the group's OutputFileName,
    /// with the sum as its TotalEstimateCost and a PROCESSED event.
    /// </summary>
    public class RateEstimatePricingJob : BackgroundService
    {
        private readonly IConfiguration configuration;
        private readonly ILogger<RateEstimatePricingJob> logger;
        private readonly IServiceScopeFactory scopeFactory;

        public RateEstimatePricingJob(IConfiguration configuration, ILogger<RateEstimatePricingJob> logger, IServiceScopeFactory scopeFactory)
        {
            this.configuration = configuration;
            this.logger = logger;
            this.scopeFactory = scopeFactory;
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            var folder = DataFolder.Path(this.configuration, "blobs", this.configuration["RateEstimateRequestBlob"] ?? "rate-estimate-request-blob");
            while (!stoppingToken.IsCancellationRequested)
            {
                foreach (var file in Directory.Exists(folder) ? Directory.GetFiles(folder, "*.json") : Array.Empty<string>())
                {
                    try
                    {
                        var request = JsonUtility<RateEstimateFileJson>.Deserialize(await File.ReadAllTextAsync(file, stoppingToken));
                        using var scope = this.scopeFactory.CreateScope();
                        await this.PriceAsync(scope.ServiceProvider, request);
                    }
                    catch (Exception ex)
                    {
                        this.logger.LogError(ex, "The rate estimate {File} was not priced: {Message}", Path.GetFileName(file), ex.Message);
                    }

                    File.Delete(file);
                }

                await Task.Delay(TimeSpan.FromSeconds(2), stoppingToken);
            }
        }

        private async Task PriceAsync(IServiceProvider services, RateEstimateFileJson request)
        {
            var group = request.RateEstimateGroupJson;
            var rateEstimates = services.GetRequiredService<IRateEstimateProcessor>();
            using var workbook = new XLWorkbook();
            var sheet = workbook.AddWorksheet("Rate Estimate");
            var headers = new[] { "Recipient Name", "To Address", "To Address 2", "To City", "To State", "To Zip5", "Residential", "Weight (oz)", "Length", "Width", "Height",
                "Customer Reference 1", "Customer Reference 2", "Quantity", "Carrier", "Service", "Zone", "Rate", "Total", "Message" };
            for (var c = 0; c < headers.Length; c++)
            {
                sheet.Cell(1, c + 1).Value = headers[c];
            }

            var total = 0m;
            var priced = 0;
            var r = 2;
            foreach (var row in request.RateEstimateJson)
            {
                var result = await rateEstimates.SingleRateAPIRequest(new SingleRateEstimateRequest
                {
                    ClientConsolidationFacility = group.SubClientName,
                    UserAssignedSubClient = group.SubClientName,
                    SiteName = group.SiteName,
                    Height = row.Height,
                    Width = row.Width,
                    Length = row.Length,
                    WeightInOunces = row.WeightInOunces,
                    PackageContainerType = group.PackageContainerType,
                    FromState = group.FromState,
                    FromZip5 = group.FromZip5,
                    ToZip5 = row.ToZip5,
                    ToIsResidential = row.ToIsResidential
                });
                var rates = result.Succeeded ? result.Data?.RateEstimates ?? new List<RateEstimateResponse>() : new List<RateEstimateResponse>();
                var rate = string.IsNullOrEmpty(group.Carrier)
                    ? rates.OrderBy(e => e.Cost).FirstOrDefault()
                    : rates.FirstOrDefault(e => e.Carrier == group.Carrier && e.ServiceType == group.ServiceType);
                var quantity = Math.Max(1, row.QuantityOfPackages);
                var values = new XLCellValue[] { row.RecipientName, row.ToAddress, row.ToAddress2, row.ToCity, row.ToState, row.ToZip5, row.ToIsResidential, row.WeightInOunces,
                    row.Length, row.Width, row.Height, row.CustomerReferenceNumber1, row.CustomerReferenceNumber2, quantity };
                for (var c = 0; c < values.Length; c++)
                {
                    sheet.Cell(r, c + 1).Value = values[c];
                }

                if (rate != null)
                {
                    sheet.Cell(r, 15).Value = rate.Carrier;
                    sheet.Cell(r, 16).Value = rate.ServiceTypeDescription ?? rate.ServiceType;
                    sheet.Cell(r, 17).Value = rate.Zone;
                    sheet.Cell(r, 18).Value = rate.Cost;
                    sheet.Cell(r, 19).Value = rate.Cost * quantity;
                    total += rate.Cost * quantity;
                    priced++;
                }
                else
                {
                    sheet.Cell(r, 20).Value = result.Succeeded ? "No rate for this package" : result.Messages?.FirstOrDefault();
                }

                r++;
            }

            var outputFileName = $"{group.SubClientName}_RateEstimateResult_{group.IdSql}.xlsx";
            using var output = new MemoryStream();
            workbook.SaveAs(output);
            output.Position = 0;
            await services.GetRequiredService<IFileHelper>().UploadStreamToBlobAsync(output, this.configuration["RateEstimateResultBlob"], outputFileName);

            var groups = services.GetRequiredService<IRateEstimateGroupRepository>();
            var rateEstimateGroup = await groups.GetRateEstimateGroupByIdAsync(group.IdSql);
            rateEstimateGroup.OutputFileName = outputFileName;
            rateEstimateGroup.TotalEstimateCost = total;
            await groups.UpdateAsync(rateEstimateGroup);
            await groups.InsertRateEstimateGroupEvent(new RateEstimateGroupEvent
            {
                CreateDateUtc = DateTime.UtcNow,
                FkRateEstimateGroupId = group.IdSql,
                Message = $"{priced} of {request.RateEstimateJson.Count} rate estimates priced",
                Status = "PROCESSED"
            });
        }
    }
}

// Stand-in for the maker's separate EVS manifest job, which takes up the manifests that Generate Manifest queues.
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using DaldeZoCore.AzureExtensions.Interfaces;
using DaldeZoCore.Services;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;

namespace BackgroundJobs
{
    /// <summary>
    /// The EVS manifest job: takes each message ("site_user_targetdate") that Generate Manifest put on
    /// the EvsFileJobQueue queue. The site's USPS packages that are processed and not yet manifested
    /// get a MANIFESTED event, one line each in a .manifest file in the blob folder named by the EVS
    /// web job's FilePath (evs-manifests when it has none), and the web job gets a COMPLETED event
    /// whose message is that file's name.
    /// </summary>
    public class EvsManifestJob : BackgroundService
    {
        private readonly IConfiguration configuration;
        private readonly ILogger<EvsManifestJob> logger;
        private readonly IServiceScopeFactory scopeFactory;

        public EvsManifestJob(IConfiguration configuration, ILogger<EvsManifestJob> logger, IServiceScopeFactory scopeFactory)
        {
            this.configuration = configuration;
            this.logger = logger;
            this.scopeFactory = scopeFactory;
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            var queue = DataFolder.Path(this.configuration, "queues", this.configuration["EvsFileJobQueue"] ?? "evs-file-job-queue");
            while (!stoppingToken.IsCancellationRequested)
            {
                foreach (var file in Directory.Exists(queue) ? Directory.GetFiles(queue).OrderBy(f => f).ToArray() : Array.Empty<string>())
                {
                    try
                    {
                        using var scope = this.scopeFactory.CreateScope();
                        await this.ManifestAsync(scope.ServiceProvider, await File.ReadAllTextAsync(file, stoppingToken));
                    }
                    catch (Exception ex)
                    {
                        this.logger.LogError(ex, "The manifest of {File} was not made: {Message}", Path.GetFileName(file), ex.Message);
                    }

                    File.Delete(file);
                }

                await Task.Delay(TimeSpan.FromSeconds(2), stoppingToken);
            }
        }

        private async Task ManifestAsync(IServiceProvider services, string message)
        {
            // Site and user names may hold underscores, so the site is the EVS job whose name starts
            // the message, and the target date follows the last underscore.
            var webJob = (await services.GetRequiredService<IWebJobRepository>().GetByJobType("EVS"))
                .Where(j => message.StartsWith(j.JobGroupName + "_")).OrderByDescending(j => j.JobGroupName.Length).FirstOrDefault();
            if (webJob == null)
            {
                this.logger.LogWarning("No EVS web job for the manifest message {Message}", message);
                return;
            }

            var user = message[(webJob.JobGroupName.Length + 1)..];
            var targetDate = DateTime.TryParse(user[(user.LastIndexOf('_') + 1)..], out var date) ? date : DateTime.Today;
            user = user.Contains('_') ? user[..user.LastIndexOf('_')] : user;
            var packages = (await services.GetRequiredService<IPackageRepository>().GetUnmanifestedPackagesAsync(webJob.JobGroupName, "ALL"))
                .Where(p => p.Carrier == "USPS").OrderBy(p => p.Id).ToList();
            var fileName = $"{webJob.JobGroupName}_{targetDate:yyyyMMdd}_{DateTime.UtcNow:HHmmss}.manifest";
            var lines = packages.Select(p => string.Join("|", p.TrackingNumber, p.PackageIdCosmos, p.ServiceType, p.PackageContainerType, p.WeightInOunces, p.ToZip5, p.SubClientName)).ToList();
            await services.GetRequiredService<IFileHelper>().UploadListOfStringsToBlobAsync(lines, string.IsNullOrWhiteSpace(webJob.FilePath) ? "evs-manifests" : webJob.FilePath, fileName);

            var webJobEvent = await services.GetRequiredService<IWebJobEventRepository>().InsertAsync(new WebJobEvent
            {
                CreateDateUtc = DateTime.UtcNow,
                FkWebJobId = webJob.Id,
                Name = webJob.JobType,
                Description = $"Manifest of {targetDate:MM/dd/yyyy} for {user}",
                Status = "COMPLETED",
                TotalRecords = packages.Count,
                Message = fileName
            });
            var packageEvents = services.GetRequiredService<IPackageEventRepository>();
            foreach (var package in packages)
            {
                await packageEvents.InsertAsync(new PackageEvent
                {
                    CreateDateUtc = DateTime.UtcNow,
                    FkPackageId = package.Id,
                    FkWebJobEventId = webJobEvent.Id,
                    PackageIdCosmos = package.PackageIdCosmos,
                    Type = "MANIFEST",
                    Source = "EVS",
                    Status = "MANIFESTED",
                    Description = $"Manifested in {fileName}"
                });
            }
        }
    }
}

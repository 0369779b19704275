// Stand-in for the maker's separate PrintSmith Vision sync job, which fills the sync tables the order import reads.
using System.Text.Json;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using DaldeZoCore.Integrations.Interfaces;
using DaldeZoCore.Integrations.Models.PrintSmithVision;
using DaldeZoCore.Integrations.Models.PrintSmithVision.Request;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;
using DaldeZoCore.Services;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models.IntegrationConfiguration;
using ParcelPrep.Web.Domain.Models.OrderIntegrations;

namespace BackgroundJobs
{
    /// <summary>
    /// The PrintSmith Vision sync job: copies each connected sub-client's invoices, their jobs
    /// and their accounts from the order system into the sync tables that the order import and the
    /// integration configuration read. It syncs every connected sub-client each PsvSyncJobMinutes
    /// (1 when unset), and a sub-client at once when a manual sync puts its message on the
    /// PsvSyncJobQueue queue.
    /// </summary>
    public class PsvSyncJob : BackgroundService
    {
        private readonly IConfiguration configuration;
        private readonly ILogger<PsvSyncJob> logger;
        private readonly IServiceScopeFactory scopeFactory;

        public PsvSyncJob(IConfiguration configuration, ILogger<PsvSyncJob> logger, IServiceScopeFactory scopeFactory)
        {
            this.configuration = configuration;
            this.logger = logger;
            this.scopeFactory = scopeFactory;
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            var queue = DataFolder.Path(this.configuration, "queues", this.configuration["PsvSyncJobQueue"] ?? "psv-sync-job-queue");
            var every = TimeSpan.FromMinutes(this.configuration.GetValue("PsvSyncJobMinutes", 1.0));
            var nextRun = DateTime.UtcNow;
            while (!stoppingToken.IsCancellationRequested)
            {
                var subClientNames = new List<string>();
                foreach (var file in Directory.Exists(queue) ? Directory.GetFiles(queue).OrderBy(f => f).ToArray() : Array.Empty<string>())
                {
                    subClientNames.Add(JsonSerializer.Deserialize<PsvSyncRequest>(await File.ReadAllTextAsync(file, stoppingToken))?.SubClientName);
                    File.Delete(file);
                }

                using (var scope = this.scopeFactory.CreateScope())
                {
                    if (DateTime.UtcNow >= nextRun)
                    {
                        nextRun = DateTime.UtcNow + every;
                        var subClientIds = (await scope.ServiceProvider.GetRequiredService<IMisIntegrationAssociationRepository>()
                            .QueryAsync(a => a.IntegrationType == IntegrationType.PrintSmith)).Select(a => a.FkSubClientId).ToList();
                        subClientNames.AddRange((await scope.ServiceProvider.GetRequiredService<ISubClientRepository>().QueryAsync(s => subClientIds.Contains(s.Id))).Select(s => s.Name));
                    }

                    foreach (var subClientName in subClientNames.Where(n => !string.IsNullOrEmpty(n)).Distinct())
                    {
                        try
                        {
                            await this.SyncAsync(scope.ServiceProvider, subClientName);
                        }
                        catch (Exception ex)
                        {
                            this.logger.LogError(ex, "The PrintSmith Vision sync of {SubClient} failed: {Message}", subClientName, ex.Message);
                        }
                    }
                }

                await Task.Delay(TimeSpan.FromSeconds(2), stoppingToken);
            }
        }

        private async Task SyncAsync(IServiceProvider services, string subClientName)
        {
            var subClient = await services.GetRequiredService<ISubClientRepository>().QueryFirstOrDefaultAsync(s => s.Name == subClientName);
            var connection = (await services.GetRequiredService<IIntegrationConnectionProcessor>().GetConnections(subClientName)).Data?.FirstOrDefault(c => c.Type == "Psv");
            var baseUrl = (await services.GetRequiredService<IIntegrationSettingProcessor>().GetIntegrationSetting(new GetIntegrationSettingRequest
            {
                SubClientName = subClientName,
                IntegrationType = IntegrationType.PrintSmith,
                Setting = "BaseUrl"
            })).Data?.IntegrationSetting?.IntegrationSettingValues?.FirstOrDefault()?.Value;
            if (subClient == null || connection == null)
            {
                return;
            }

            var response = await services.GetRequiredService<IPrintSmithVisionApiClient>().GetInvoices(new PsvRequest { BaseUrl = baseUrl, ApiUserName = connection.OAuthClientId, ApiUserPassword = connection.OAuthSecret });
            if (!response.IsSuccessful)
            {
                this.logger.LogWarning("The PrintSmith Vision sync of {SubClient} got no invoices: {Message}", subClientName, response.Message);
                return;
            }

            var statuses = services.GetRequiredService<IPsvSyncStatusRepository>();
            var status = await statuses.GetSyncStatusForSubClientAndType(subClient.Id, Constants.InvoiceSyncSourceType.Invoice);
            status.Status = "SYNC_IN_PROGRESS";
            status.TotalRecords = response.Invoices.Count;
            status.ProcessedRecords = 0;
            status = status.Id == 0 ? await statuses.InsertAsync(status) : await statuses.SetSyncStatus(status);

            // Invoices and accounts already synced keep their rows: they are matched by invoice id,
            // job id and account name.
            var invoiceSyncs = services.GetRequiredService<IPsvInvoiceSyncRepository>();
            var existing = await invoiceSyncs.GetAllPsvInvoiceSyncsForSubClient(subClient.Id);
            var now = DateTime.UtcNow;
            await invoiceSyncs.SavePsvInvoiceSyncs(response.Invoices.Select(i => ToInvoiceSync(i, subClient.Id, existing.FirstOrDefault(e => e.InvoiceId == i.InvoiceId), now)).ToList());

            var accountSyncs = services.GetRequiredService<IPsvAccountSyncRepository>();
            var accountNames = (await accountSyncs.GetAllPsvAccountSyncsForSubClient(subClient.Id)).Select(a => a.AccountName).ToList();
            await accountSyncs.SavePsvAccountSyncs(response.Invoices.Select(i => i.Account?.AccountName).Where(n => !string.IsNullOrEmpty(n) && !accountNames.Contains(n)).Distinct()
                .Select(n => new PsvAccountSync { FkSubClientId = subClient.Id, AccountName = n, AccountStatus = "Active", Created = now, Modified = now }).ToList());

            status.Status = "SYNC_COMPLETED";
            status.ProcessedRecords = response.Invoices.Count;
            status.LastRunDateTime = now;
            status.ManualSyncRequested = false;
            await statuses.SetSyncStatus(status);
        }

        private static PsvInvoiceSync ToInvoiceSync(Invoice invoice, int subClientId, PsvInvoiceSync existing, DateTime now)
        {
            var sync = new PsvInvoiceSync
            {
                Id = existing?.Id ?? 0,
                InvoiceId = invoice.InvoiceId,
                FkSubClientId = subClientId,
                InvoiceNumber = invoice.InvoiceNumber ?? string.Empty,
                Created = existing?.Created ?? invoice.OrderedDate ?? now,
                Modified = now,
                Title = invoice.Title ?? string.Empty,
                AccountName = invoice.Account?.AccountName ?? string.Empty,
                ShippingMethodName = invoice.ShippingMethod?.Name ?? string.Empty,
                BillToName = invoice.BillToAddress?.Name ?? string.Empty,
                BillToCompany = invoice.BillToAddress?.Company ?? string.Empty,
                BillToStreet1 = invoice.BillToAddress?.Street1 ?? string.Empty,
                BillToStreet2 = invoice.BillToAddress?.Street2 ?? string.Empty,
                BillToCity = invoice.BillToAddress?.City ?? string.Empty,
                BillToState = invoice.BillToAddress?.State ?? string.Empty,
                BillToZip = invoice.BillToAddress?.Zip ?? string.Empty,
                BillToPhone = invoice.BillToAddress?.Phone ?? string.Empty,
                ShipToName = invoice.ShipToAddress?.Name ?? string.Empty,
                ShipToCompany = invoice.ShipToAddress?.Company ?? string.Empty,
                ShipToStreet1 = invoice.ShipToAddress?.Street1 ?? string.Empty,
                ShipToStreet2 = invoice.ShipToAddress?.Street2 ?? string.Empty,
                ShipToCity = invoice.ShipToAddress?.City ?? string.Empty,
                ShipToState = invoice.ShipToAddress?.State ?? string.Empty,
                ShipToZip = invoice.ShipToAddress?.Zip ?? string.Empty,
                ShipToPhone = invoice.ShipToAddress?.Phone ?? string.Empty,
                SpecialInstructions = invoice.SpecialInstructions?.Instructions ?? string.Empty,
                CustomerPO = invoice.CustomerPO ?? string.Empty,
                ResaleId = invoice.ResaleId ?? string.Empty
            };
            foreach (var job in invoice.Jobs)
            {
                sync.FkPsvJobSyncs.Add(new PsvJobSync
                {
                    Id = existing?.FkPsvJobSyncs.FirstOrDefault(j => j.JobId == job.JobId)?.Id ?? 0,
                    FkPsvInvoiceSyncId = sync.Id,
                    JobId = job.JobId,
                    JobType = job.JobType ?? string.Empty,
                    JobIndex = job.JobIndex,
                    Description = job.Description ?? string.Empty,
                    ProductionLocationName = job.ProductionLocationName ?? string.Empty,
                    QuantityOrdered = job.QuantityOrdered
                });
            }

            return sync;
        }
    }
}

/*
 * Creates one USPS package through the API and follows it into the carrier expense reports, the
 * EVS package count and the manifest queue. The site is seeded with an enabled EVS web job so that
 * the job check finds one. The queued manifest request is read back as a file from a queue folder
 * under DataFolder. A second sign-in, with the No Financial Info role, reads the summary as raw
 * JSON.
 */
using System.Net.Http.Json;
using System.Text.Json;
using DaldeZoCore.Common.Models;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models.Package;
using ParcelPrep.Web.Shared.Models;

namespace ParcelPrep.Tests
{
    public class ReportsTests : IClassFixture<ServerFactory>
    {
        private readonly ServerFactory factory;

        public ReportsTests(ServerFactory factory)
        {
            this.factory = factory;
        }

        [Fact]
        public async Task CreatedPackageIsReportedAndAManifestIsQueuedForItsSite()
        {
            using (var scope = this.factory.Services.CreateScope())
            {
                var client = await this.factory.Get<IClientRepository>(scope).InsertAsync(new Client { Name = "REPCO", Description = "Rep Co", IsPublished = true });
                var site = await this.factory.Get<ISiteRepository>(scope).InsertAsync(new Site { FkClientId = client.Id, Name = "REPSITE", IsPublished = true, TimeZone = "CENTRAL" });
                await this.factory.Get<ISubClientRepository>(scope).InsertAsync(new SubClient { FkSiteId = site.Id, Name = "REPSUB", IsPublished = true, TimeZone = "CENTRAL" });
                // JobGroupName carries the site name, matching the siteName that the job check
                // asks for.
                await this.factory.Get<IWebJobRepository>(scope).InsertAsync(new WebJob { JobGroupName = "REPSITE", JobType = "EVS", IsEnabled = true });
            }
            var api = await this.factory.SignInAsync("Regular", "REPCO", "REPSITE", "REPSUB");
            // ClientConsolidationFacility takes the sub-client name. The ship date is today, which
            // the reports' window of a day either side covers.
            var create = new CreatePackageRequest
            {
                ClientConsolidationFacility = "REPSUB", FromName = "Rep Co", FromAddressLine1 = "1 Main St", FromCity = "Chicago", FromState = "IL", FromZip5 = "60601",
                ToName = "Ann Lee", ToAddressLine1 = "12 Elm St", ToCity = "Dallas", ToState = "TX", ToZip5 = "75201", ProcessingCategory = 3, Weight = 20,
                BusinessRuleType = "NONE", Carrier = "USPS", ServiceType = "PRIORITY_MAIL", PackageContainerType = "PACKAGE", LengthMeasurement = 10, WidthMeasurement = 8,
                HeightMeasurement = 4, ShipDateSelection = DateTime.Today, OutputLabelType = "ZPL",
            };

            var created = await (await api.PostAsJsonAsync("package/CreatePackage", create)).Content.ReadFromJsonAsync<Result<CreatePackageResponse>>();
            var report = await api.GetFromJsonAsync<Result<List<NestedInvoiceExpenseSummaryByCarrierVM>>>(
                $"package/GetNestedInvoiceExpenseSummaryByCarrier?sites=REPSITE&subClients=REPSUB&startDate={DateTime.Today.AddDays(-1)}&endDate={DateTime.Today.AddDays(1)}");
            // Read as JsonElement so the charge and cost properties can be checked as sent. With
            // one package seeded, row 0 is that package.
            var hidden = await (await this.factory.SignInAsync("No Financial Info", "REPCO", "REPSITE", "REPSUB")).GetFromJsonAsync<JsonElement>(
                $"package/GetPackageInvoiceExpenseSummary?sites=REPSITE&subClients=REPSUB&startDate={DateTime.Today.AddDays(-1)}&endDate={DateTime.Today.AddDays(1)}&carrier=USPS");
            var evsCount = await api.GetFromJsonAsync<int>("package/GetPackageCountForEvs?siteName=REPSITE");
            var jobExists = await api.GetFromJsonAsync<bool>("webjob/WebJobExistsForSite?siteName=REPSITE&jobType=EVS");
            // TargetDate is today; the message text built from it is checked below.
            var queued = await api.PostAsJsonAsync("webjob/QueueManifestGeneration", new EvsMessageRequest { SiteName = "REPSITE", UserName = "tester", TargetDate = DateTime.Today });

            Assert.True(created.Data.IsSuccessful, created.Data.Message);
            var usps = Assert.Single(report.Data);
            // One USPS row with count 1, charged exactly the cost that CreatePackage returned.
            Assert.Equal(("USPS", 1, created.Data.Cost), (usps.Carrier, usps.Count, usps.Charge));
            // A user who may not see financial information gets the package without its cost.
            Assert.Equal((created.Data.Cost, 0m), (hidden.GetProperty("data")[0].GetProperty("charge").GetDecimal(), hidden.GetProperty("data")[0].GetProperty("cost").GetDecimal()));
            Assert.Equal((1, true), (evsCount, jobExists));
            Assert.True(queued.IsSuccessStatusCode);
            // Nothing takes the message up here, so it stays in the queue's folder.
            var configuration = this.factory.Services.GetRequiredService<IConfiguration>();
            // The message is written to DataFolder/queues/<EvsFileJobQueue>, and Single requires
            // it to be the only file there.
            var message = Assert.Single(Directory.GetFiles(Path.Combine(configuration["DataFolder"], "queues", configuration["EvsFileJobQueue"])));
            // The file holds site, user and target date joined by underscores. The date is in
            // DateTime.Today's default format, so both sides format the same value in the current
            // culture.
            Assert.Equal($"REPSITE_tester_{DateTime.Today}", File.ReadAllText(message));
        }
    }
}

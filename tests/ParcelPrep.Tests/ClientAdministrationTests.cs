/*
 * Drives client administration through the API as a system administrator. The first test shows
 * that a new client stays out of the client picker until it is published, and that a site and
 * sub-client added afterwards appear in their pickers under their stored names. The second test
 * shows that a sub-client with a negative processing flat fee is turned away with a single
 * message.
 */
using System.Net.Http.Json;
using DaldeZoCore.Common.Models;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared;

namespace ParcelPrep.Tests
{
    public class ClientAdministrationTests : IClassFixture<ServerFactory>
    {
        private readonly ServerFactory factory;

        public ClientAdministrationTests(ServerFactory factory)
        {
            this.factory = factory;
        }

        [Fact]
        public async Task PublishedClientAndItsSubClientAppearInThePickers()
        {
            var api = await this.factory.SignInAsync("System Administrator");

            var client = await (await api.PostAsJsonAsync("Client/InsertClient", new { Name = "Admin Co", Description = "Admin Company" })).Content.ReadFromJsonAsync<Result<int>>();
            // This list is read before publishing, so the later check can show that publishing is
            // what adds the client.
            var beforePublish = await api.GetFromJsonAsync<List<SelectItemVM>>("core/GetClientSelectView");
            var published = await (await api.PostAsJsonAsync("Client/Publish", new { ClientId = client.Data, LocalStartDate = DateTime.UtcNow, PublishedBy = "tester" })).Content.ReadFromJsonAsync<Result>();
            var site = await (await api.PostAsJsonAsync("Site/InsertSite", new { FkClientId = client.Data, Name = "Admin Site", Description = "Admin Site", TimeZone = "CENTRAL" })).Content.ReadFromJsonAsync<Result<int>>();
            var subClient = await (await api.PostAsJsonAsync("SubClient/InsertSubClient", new { FkSiteId = site.Data, Name = "Admin Sub", Description = "Admin Sub", ThreeDigitZipPrefix = "606" })).Content.ReadFromJsonAsync<Result<int>>();

            // If this assert fails, only the publish call's messages are shown.
            Assert.True(client.Succeeded && published.Succeeded && site.Succeeded && subClient.Succeeded, string.Join(";", published.Messages));
            // The picker values are the stored names: "Admin Co" is expected as ADMINCO, and
            // "Admin Site" as ADMINSITE in the checks below.
            Assert.DoesNotContain(beforePublish, c => c.Value == "ADMINCO");
            // Text carries the client's Description, not its Name.
            Assert.Contains(await api.GetFromJsonAsync<List<SelectItemVM>>("core/GetClientSelectView"), c => c.Value == "ADMINCO" && c.Text == "Admin Company");
            // Sub-clients are looked up by the site's stored name, and each item's ParentValue
            // names that site.
            Assert.Contains(await api.GetFromJsonAsync<List<SelectItemVM>>("core/GetSubclientsForSites/ADMINSITE"), s => s.Value == "ADMINSUB" && s.ParentValue == "ADMINSITE");
            Assert.Equal("ADMINSITE", (await api.GetFromJsonAsync<Result<SiteVM>>($"Site/GetSiteByIdAsync?siteId={site.Data}")).Data.Name);
        }

        [Fact]
        public async Task SubClientWithANegativeProcessingFlatFeeIsRefused()
        {
            var api = await this.factory.SignInAsync("System Administrator");
            var client = await (await api.PostAsJsonAsync("Client/InsertClient", new { Name = "Fee Co", Description = "Fee Company" })).Content.ReadFromJsonAsync<Result<int>>();
            var site = await (await api.PostAsJsonAsync("Site/InsertSite", new { FkClientId = client.Data, Name = "Fee Site", Description = "Fee Site", TimeZone = "CENTRAL" })).Content.ReadFromJsonAsync<Result<int>>();

            // Every other field matches a valid sub-client, so the fee of -1 is what the single
            // expected message must be about.
            var subClient = await (await api.PostAsJsonAsync("SubClient/InsertSubClient", new { FkSiteId = site.Data, Name = "Fee Sub", Description = "Fee Sub", ThreeDigitZipPrefix = "606", ProcessingFlatFee = -1m })).Content.ReadFromJsonAsync<Result<int>>();

            Assert.False(subClient.Succeeded);
            Assert.Equal("Flat fee must be greater or equal to zero", Assert.Single(subClient.Messages));
        }
    }
}

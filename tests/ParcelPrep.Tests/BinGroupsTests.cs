/*
 * Builds a bin group end to end. A client and a site are seeded through the repositories, and then
 * an administrator adds a BINS active group for that site, inserts two bins into it, publishes it
 * and reads back both the group and its bins. Each step depends on the one before, because the
 * bins carry the group's Id and publishing takes it too.
 */
using System.Net.Http.Json;
using DaldeZoCore.Common.Models;
using Microsoft.Extensions.DependencyInjection;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models;

namespace ParcelPrep.Tests
{
    public class BinGroupsTests : IClassFixture<ServerFactory>
    {
        private readonly ServerFactory factory;

        public BinGroupsTests(ServerFactory factory)
        {
            this.factory = factory;
        }

        [Fact]
        public async Task PublishedBinGroupReadsBackItsTwoBins()
        {
            using (var scope = this.factory.Services.CreateScope())
            {
                var client = await this.factory.Get<IClientRepository>(scope).InsertAsync(new Client { Name = "BINCO", Description = "Bin Co" });
                await this.factory.Get<ISiteRepository>(scope).InsertAsync(new Site { FkClientId = client.Id, Name = "BINSITE", Description = "Bin Site", TimeZone = "CENTRAL" });
            }
            var api = await this.factory.SignInAsync("System Administrator");

            // Data holds the new group's Id, which the bins, the publish call and both reads all
            // use.
            var group = await (await api.PostAsJsonAsync("ActiveGroup/AddActiveGroup", new ActiveGroupVM { Type = "BINS", SiteName = "BINSITE", AddedBy = "tester", Description = "Draft bins" })).Content.ReadFromJsonAsync<Result<int>>();
            var inserted = new List<Result>();
            // Each pair gives a bin code and a drop-ship city; the bins differ only in those two
            // fields, so the final check can tell them apart.
            foreach (var (code, city) in new[] { ("B01", "Chicago"), ("B02", "Joliet") })
            {
                var bin = new BinVM
                {
                    FkActiveGroupId = group.Data, Bincode = code, LabelListSiteKey = "LL1", LabelListDescription = "Label list", LabelListZip = "606",
                    OriginPointSiteKey = "OP1", OriginPointDescription = "Origin", DropShipSiteTitle = "Drop", DropShipSiteKey = "DS1",
                    DropShipSiteDescription = "Drop site", DropShipSiteAddress = "1 Main St", DropShipSiteCity = city, DropShipSiteState = "IL",
                    DropShipSiteZip = "60601", DestinationType = "DDU", ServiceType = "PMOD", ContainerType = "BAG", Carrier = "USPS",
                };
                inserted.Add(await (await api.PostAsJsonAsync("bins/InsertBin", bin)).Content.ReadFromJsonAsync<Result>());
            }
            // The start date is tomorrow at UTC midnight, so the group is published for a later
            // day.
            var published = await (await api.PostAsJsonAsync("ActiveGroup/Publish", new ActiveGroupPublishVM { ActiveGroupId = group.Data, StartDate = DateTime.UtcNow.Date.AddDays(1) })).Content.ReadFromJsonAsync<Result>();
            var read = await api.GetFromJsonAsync<Result<ActiveGroupVM>>($"ActiveGroup/GetActiveGroupById?Id={group.Data}");
            var bins = await api.GetFromJsonAsync<Result<List<BinVM>>>($"bins/GetAllBins?activeGroupId={group.Data}");

            // Every step's Succeeded is checked in one assert; on failure the messages from the
            // group, both bins and the publish call are joined with semicolons.
            Assert.True(group.Succeeded && inserted.All(x => x.Succeeded) && published.Succeeded, string.Join(";", group.Messages.Concat(inserted.SelectMany(x => x.Messages)).Concat(published.Messages)));
            Assert.True(read.Data.IsPublished);
            // Sorting by Bincode keeps the comparison independent of the order the endpoint
            // returns, and the two-item list also requires that the group holds exactly these
            // bins.
            Assert.Equal(new[] { ("B01", "Chicago"), ("B02", "Joliet") }, bins.Data.OrderBy(x => x.Bincode).Select(x => (x.Bincode, x.DropShipSiteCity)));
        }
    }
}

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
        public async Task BinAddedToASitesBinGroupIsReadBack()
        {
            using (var scope = this.factory.Services.CreateScope())
            {
                var client = await this.factory.Get<IClientRepository>(scope).InsertAsync(new Client { Name = "BINCO", Description = "Bin Co" });
                await this.factory.Get<ISiteRepository>(scope).InsertAsync(new Site { FkClientId = client.Id, Name = "BINSITE", Description = "Bin Site", TimeZone = "CENTRAL" });
            }
            var api = await this.factory.SignInAsync("System Administrator");

            var group = await (await api.PostAsJsonAsync("ActiveGroup/AddActiveGroup", new ActiveGroupVM { Type = "BINS", SiteName = "BINSITE", AddedBy = "tester", Description = "Draft bins" })).Content.ReadFromJsonAsync<Result<int>>();
            var bin = new BinVM
            {
                FkActiveGroupId = group.Data, Bincode = "B01", LabelListSiteKey = "LL1", LabelListDescription = "Label list", LabelListZip = "606",
                OriginPointSiteKey = "OP1", OriginPointDescription = "Origin", DropShipSiteTitle = "Drop", DropShipSiteKey = "DS1",
                DropShipSiteDescription = "Drop site", DropShipSiteAddress = "1 Main St", DropShipSiteCity = "Chicago", DropShipSiteState = "IL",
                DropShipSiteZip = "60601", DestinationType = "DDU", ServiceType = "PARCEL_SELECT", ContainerType = "BAG", Carrier = "USPS",
            };
            var inserted = await (await api.PostAsJsonAsync("bins/InsertBin", bin)).Content.ReadFromJsonAsync<Result>();
            var bins = await api.GetFromJsonAsync<Result<List<BinVM>>>($"bins/GetAllBins?activeGroupId={group.Data}");

            Assert.True(group.Succeeded && inserted.Succeeded, string.Join(";", group.Messages.Concat(inserted.Messages)));
            var read = Assert.Single(bins.Data);
            Assert.Equal(("B01", "Chicago", "IL", "60601"), (read.Bincode, read.DropShipSiteCity, read.DropShipSiteState, read.DropShipSiteZip));
        }
    }
}

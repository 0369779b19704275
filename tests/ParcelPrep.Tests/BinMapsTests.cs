/*
 * Checks that bin maps saved for a BINMAPS active group can be read, edited and saved again
 * without being doubled. A client, site and sub-client are seeded through the repositories because
 * the group names all three. The maps are then inserted and read back, one zip is changed, and the
 * whole read list is posted again before a final read.
 */
using System.Net.Http.Json;
using DaldeZoCore.Common.Models;
using Microsoft.Extensions.DependencyInjection;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models;

namespace ParcelPrep.Tests
{
    public class BinMapsTests : IClassFixture<ServerFactory>
    {
        private readonly ServerFactory factory;

        public BinMapsTests(ServerFactory factory)
        {
            this.factory = factory;
        }

        [Fact]
        public async Task SavedBinMapsAreReadBackAndSavedAgainWithoutRepeats()
        {
            using (var scope = this.factory.Services.CreateScope())
            {
                var client = await this.factory.Get<IClientRepository>(scope).InsertAsync(new Client { Name = "MAPCO", Description = "Map Co" });
                var site = await this.factory.Get<ISiteRepository>(scope).InsertAsync(new Site { FkClientId = client.Id, Name = "MAPSITE", Description = "Map Site", TimeZone = "CENTRAL" });
                await this.factory.Get<ISubClientRepository>(scope).InsertAsync(new SubClient { FkSiteId = site.Id, Name = "MAPSUB", Description = "Map Sub" });
            }
            var api = await this.factory.SignInAsync("System Administrator");

            var group = await (await api.PostAsJsonAsync("ActiveGroup/AddActiveGroup", new ActiveGroupVM { Type = "BINMAPS", ClientName = "MAPCO", SiteName = "MAPSITE", SubclientName = "MAPSUB", AddedBy = "tester" })).Content.ReadFromJsonAsync<Result<int>>();
            var saved = await (await api.PostAsJsonAsync("binmap/InsertOrUpdateBinMaps", new List<BinMapVM>
            {
                new BinMapVM { FkActiveGroupId = group.Data, Bincode = "D01", Zipcode = "75201" },
                new BinMapVM { FkActiveGroupId = group.Data, Bincode = "D02", Zipcode = "78701" },
            })).Content.ReadFromJsonAsync<Result>();
            // Publishing from the inline grid saves again the rows it read, edited.
            var read = await api.GetFromJsonAsync<Result<List<BinMapVM>>>($"binmap/GetBinMaps?activeGroupId={group.Data}");
            // The rows are copied into tuples before the edit below, because that edit changes the
            // same objects held in read.Data.
            var readRows = read.Data.OrderBy(x => x.Bincode).Select(x => (x.Bincode, x.Zipcode)).ToList();
            read.Data.Single(x => x.Bincode == "D02").Zipcode = "78702";
            // All the read rows go back, not just the edited one, in the same way the grid posts
            // them.
            var savedAgain = await (await api.PostAsJsonAsync("binmap/InsertOrUpdateBinMaps", read.Data)).Content.ReadFromJsonAsync<Result>();
            var readAgain = await api.GetFromJsonAsync<Result<List<BinMapVM>>>($"binmap/GetBinMaps?activeGroupId={group.Data}");

            Assert.True(group.Succeeded && saved.Succeeded && savedAgain.Succeeded, string.Join(";", group.Messages.Concat(saved.Messages).Concat(savedAgain.Messages)));
            Assert.Equal(new[] { ("D01", "75201"), ("D02", "78701") }, readRows);
            // Exactly two rows must come back: if the resent rows had been added as new ones, D01
            // and D02 would each appear twice, and four rows would not match this two-item list.
            Assert.Equal(new[] { ("D01", "75201"), ("D02", "78702") }, readAgain.Data.OrderBy(x => x.Bincode).Select(x => (x.Bincode, x.Zipcode)));
        }
    }
}

/*
 * Checks that a markup whose price range overlaps an existing one in the same active group is
 * refused, and that the group's markup grid lists the one that was stored. A MARKUPS active group
 * is created first, and its id goes into every markup the local Markup helper builds, so the
 * insert and the validation compete within one group. The grid is read as raw JSON, so the
 * assertions name its camelCase properties directly.
 */
using System.Net.Http.Json;
using System.Text.Json;
using DaldeZoCore.Common.Models;
using DaldeZoCore.ParcelPrepExtensions.Models.Markup;
using Microsoft.Extensions.DependencyInjection;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.Markup;

namespace ParcelPrep.Tests
{
    public class MarkupsTests : IClassFixture<ServerFactory>
    {
        private readonly ServerFactory factory;

        public MarkupsTests(ServerFactory factory)
        {
            this.factory = factory;
        }

        [Fact]
        public async Task OverlappingMarkupIsRefusedAndTheGroupListsItsMarkup()
        {
            int subClientId;
            using (var scope = this.factory.Services.CreateScope())
            {
                var client = await this.factory.Get<IClientRepository>(scope).InsertAsync(new Client { Name = "MARKCO", Description = "Mark Co" });
                var site = await this.factory.Get<ISiteRepository>(scope).InsertAsync(new Site { FkClientId = client.Id, Name = "MARKSITE", Description = "Mark Site", TimeZone = "CENTRAL" });
                // The subclient id is kept outside the scope because every markup built below
                // needs it.
                subClientId = (await this.factory.Get<ISubClientRepository>(scope).InsertAsync(new SubClient { FkSiteId = site.Id, Name = "MARKSUB", Description = "Mark Sub" })).Id;
            }
            var api = await this.factory.SignInAsync("System Administrator");

            var group = await (await api.PostAsJsonAsync("ActiveGroup/AddActiveGroup", new ActiveGroupVM { Type = "MARKUPS", SiteName = "MARKSITE", SubclientName = "MARKSUB", AddedBy = "tester" })).Content.ReadFromJsonAsync<Result<int>>();
            // Builds a flat markup of 1.5 for a Between price range, so only the start and end
            // price differ between calls.
            MarkupVM Markup(decimal price, decimal endPrice) => new MarkupVM
            {
                ActiveGroupId = group.Data, SubClientId = subClientId, Carrier = "USPS", ServiceType = "PRIORITY_MAIL", PackageContainerType = "PACKAGE",
                MarkupComparison = MarkupComparison.Between, Price = price, EndPrice = endPrice, MarkupType = MarkupType.Flat, MarkupAmount = 1.5m,
            };
            // The 0–10 rule is stored, while 5–15 is only validated. The two ranges share 5–10, so
            // validation must fail.
            var inserted = await (await api.PostAsJsonAsync("Markup/Insert", Markup(0, 10))).Content.ReadFromJsonAsync<Result<int>>();
            var overlap = await (await api.PostAsJsonAsync("Markup/ValidateMarkup", Markup(5, 15))).Content.ReadFromJsonAsync<Result<ValidateMarkupResponse>>();
            // requireTotalCount makes the response carry totalCount next to the page of at most 20
            // rows.
            var grid = await api.GetFromJsonAsync<JsonElement>($"Markup/GetMarkups?activeGroupId={group.Data}&requireTotalCount=true&skip=0&take=20");

            Assert.True(group.Succeeded && inserted.Succeeded, string.Join(";", group.Messages.Concat(inserted.Messages)));
            Assert.False(overlap.Data.IsSuccessful);
            Assert.Equal("Start Price or End Price overlap existing rule", overlap.Data.Message);
            Assert.Equal(1, grid.GetProperty("totalCount").GetInt32());
            var row = grid.GetProperty("data")[0];
            // An endPrice of 10 shows the listed row is the stored 0–10 rule and not the refused
            // 5–15 one.
            Assert.Equal((inserted.Data, "MARKSUB", 10m), (row.GetProperty("markupId").GetInt32(), row.GetProperty("subClientName").GetString(), row.GetProperty("endPrice").GetDecimal()));
        }
    }
}

/*
 * Checks the service rule endpoints end to end as a signed-in administrator. The client, site and
 * subclient are seeded directly through the repositories. The test then creates an active group
 * over HTTP, inserts a rule into it, updates that rule and reads the group's rules back. Results
 * are asserted only after all calls, with any error messages joined into the failure text.
 */
using System.Net.Http.Json;
using DaldeZoCore.Common.Models;
using Microsoft.Extensions.DependencyInjection;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models;

namespace ParcelPrep.Tests
{
    public class ServiceRulesTests : IClassFixture<ServerFactory>
    {
        private readonly ServerFactory factory;

        public ServiceRulesTests(ServerFactory factory)
        {
            this.factory = factory;
        }

        [Fact]
        public async Task AddedRuleIsEditedAndReadBack()
        {
            // The scope is disposed before the HTTP calls; the seeded names must match the ones
            // posted to AddActiveGroup below.
            using (var scope = this.factory.Services.CreateScope())
            {
                var client = await this.factory.Get<IClientRepository>(scope).InsertAsync(new Client { Name = "RULECO", Description = "Rule Co" });
                var site = await this.factory.Get<ISiteRepository>(scope).InsertAsync(new Site { FkClientId = client.Id, Name = "RULESITE", Description = "Rule Site", TimeZone = "CENTRAL" });
                await this.factory.Get<ISubClientRepository>(scope).InsertAsync(new SubClient { FkSiteId = site.Id, Name = "RULESUB", Description = "Rule Sub" });
            }
            var api = await this.factory.SignInAsync("System Administrator");

            // The result's Data is the new active group's id, which the rule and the later
            // GetRules query both use.
            var group = await (await api.PostAsJsonAsync("ActiveGroup/AddActiveGroup", new ActiveGroupVM { Type = "SERVICERULES", ClientName = "RULECO", SiteName = "RULESITE", SubclientName = "RULESUB", AddedBy = "tester" })).Content.ReadFromJsonAsync<Result<int>>();
            var rule = new ServiceRuleVM { FkActiveGroupId = group.Data, Carrier = "USPS", ServiceType = "PRIORITY_MAIL", IsPoBox = true, MinWeight = 0, MaxWeight = 16, ZoneMin = 1, ZoneMax = 8 };
            var inserted = await (await api.PostAsJsonAsync("ServiceRule/InsertRule", rule)).Content.ReadFromJsonAsync<Result<int>>();
            // Setting Id to the inserted rule's id makes the update target that row; only
            // MaxWeight changes, from 16 to 32.
            rule.Id = inserted.Data;
            rule.MaxWeight = 32;
            var updated = await (await api.PutAsJsonAsync("ServiceRule/UpdateRule", rule)).Content.ReadFromJsonAsync<Result>();
            var rules = await api.GetFromJsonAsync<Result<List<ServiceRuleVM>>>($"ServiceRule/GetRules?activeGroupId={group.Data}");

            Assert.True(group.Succeeded && inserted.Succeeded && updated.Succeeded, string.Join(";", group.Messages.Concat(inserted.Messages).Concat(updated.Messages)));
            var read = Assert.Single(rules.Data);
            // A MaxWeight of 32 shows the update was stored, while ZoneMax 8 and the other fields
            // come through unchanged from the insert.
            Assert.Equal((inserted.Data, "USPS", "PRIORITY_MAIL", true, 32m, 8m), (read.Id.Value, read.Carrier, read.ServiceType, read.IsPoBox, read.MaxWeight.Value, read.ZoneMax.Value));
        }
    }
}

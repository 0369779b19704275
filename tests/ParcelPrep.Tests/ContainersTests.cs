using System.Net.Http.Json;
using DaldeZoCore.Common.Models;
using Microsoft.Extensions.DependencyInjection;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Shared.Models;

namespace ParcelPrep.Tests
{
    public class ContainersTests : IClassFixture<ServerFactory>
    {
        private readonly ServerFactory factory;

        public ContainersTests(ServerFactory factory)
        {
            this.factory = factory;
        }

        [Fact]
        public async Task ContainerIsFoundByBarcodeWithItsEventsNewestFirst()
        {
            var now = DateTime.UtcNow;
            using (var scope = this.factory.Services.CreateScope())
            {
                await this.factory.Get<IContainerRepository>(scope).InsertAsync(new Container
                {
                    UspsContainerId = "99M901234567890123", ClientName = "CONTCO", SiteName = "CONTSITE", Carrier = "USPS",
                    ServiceType = "PMOD", ContainerType = "BAG", TrackingNumber = "9270190000000000000011", CreateDateUtc = now.AddHours(-3),
                    FkContainerEvents =
                    {
                        new ContainerEvent { Type = "CREATED", Status = "CREATED", Source = "WEB", Description = "Container created", CreateDateUtc = now.AddHours(-3) },
                        new ContainerEvent { Type = "CLOSED", Status = "CLOSED", Source = "WEB", Description = "Container closed", CreateDateUtc = now.AddHours(-2) },
                    },
                    FkTrackContainers = { new TrackContainer { EventCode = "AC", EventDescription = "Accepted", EventDate = now.AddHours(-1), EventLocation = "CHICAGO IL", EventZip = "60601" } },
                });
            }
            var api = await this.factory.SignInAsync("Regular", "CONTCO");

            var found = await (await api.PostAsJsonAsync("Container/ContainerSearch", new ContainerSearchRequestVM { ClientName = "CONTCO", SearchString = "99M901234567890123" })).Content.ReadFromJsonAsync<Result<ContainerSearchResultVM>>();

            Assert.True(found.Succeeded, string.Join(";", found.Messages));
            Assert.Equal(("CLOSED", "CHICAGO IL", "9270190000000000000011"), (found.Data.Status, found.Data.LastKnownLocation, found.Data.TrackingNumber));
            Assert.Equal(new[] { "AC", "CLOSED", "CREATED" }, found.Data.Events.Select(e => e.EventType));
        }
    }
}

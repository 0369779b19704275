/*
 * Integration tests for container search and the container summary, run against the in-process
 * server from ServerFactory. Each test first writes rows straight through the repositories inside
 * a DI scope and disposes that scope. It then signs in and reads the data back over HTTP, so the
 * assertions check what the API derives from stored rows. The client and site names differ from
 * those in the other test classes, which keeps the searches and counts on this test's own rows.
 */
using System.Net.Http.Json;
using DaldeZoCore.Common.Models;
using Microsoft.Extensions.DependencyInjection;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.Infrastructure;
using ParcelPrep.Web.Shared.Models;

namespace ParcelPrep.Tests
{
    public class ContainersTests : IClassFixture<ServerFactory>
    {
        /// <summary>
        /// xUnit creates one ServerFactory per test class through IClassFixture and passes that
        /// same instance to every test's constructor.
        /// </summary>
        private readonly ServerFactory factory;

        public ContainersTests(ServerFactory factory)
        {
            this.factory = factory;
        }

        [Fact]
        public async Task ContainerIsFoundByBarcodeWithItsEventsNewestFirst()
        {
            // One captured time anchors every offset, so the order of -3h, -2h and -1h holds
            // however long the inserts take.
            var now = DateTime.UtcNow;
            using (var scope = this.factory.Services.CreateScope())
            {
                // The container carries two workflow events and one carrier tracking scan, and the
                // search below must merge both lists into one timeline.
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
            // The sign-in names the same client, CONTCO, that the search request names.
            var api = await this.factory.SignInAsync("Regular", "CONTCO");

            // The container id is passed as the free-text search string.
            var found = await (await api.PostAsJsonAsync("Container/ContainerSearch", new ContainerSearchRequestVM { ClientName = "CONTCO", SearchString = "99M901234567890123" })).Content.ReadFromJsonAsync<Result<ContainerSearchResultVM>>();

            Assert.True(found.Succeeded, string.Join(";", found.Messages));
            // Status comes from the latest ContainerEvent (CLOSED at -2h), while the location
            // comes from the tracking scan, so both sources are checked at once.
            Assert.Equal(("CLOSED", "CHICAGO IL", "9270190000000000000011"), (found.Data.Status, found.Data.LastKnownLocation, found.Data.TrackingNumber));
            // Newest first across both sources: AC at -1h, CLOSED at -2h, CREATED at -3h. A scan's
            // EventCode fills the same EventType field as an event's Type.
            Assert.Equal(new[] { "AC", "CLOSED", "CREATED" }, found.Data.Events.Select(e => e.EventType));
        }

        [Fact]
        public async Task ContainerSummaryListsOnlyTheGivenSite()
        {
            // The window starts a day back and both containers are stamped with the current time,
            // so each falls inside it and only the site filter can drop one.
            var start = DateTime.UtcNow.AddDays(-1);
            using (var scope = this.factory.Services.CreateScope())
            {
                // The two containers differ only in site, and their ids are built from it:
                // 99MSUMEAST and 99MSUMWEST.
                foreach (var site in new[] { "SUMEAST", "SUMWEST" })
                {
                    await this.factory.Get<IContainerRepository>(scope).InsertAsync(new Container
                    {
                        UspsContainerId = "99M" + site, ClientName = "CONTCO", SiteName = site, Carrier = "USPS", ServiceType = "PMOD", ContainerType = "BAG",
                        CreateDateUtcCosmos = DateTime.UtcNow, FkContainerEvents = { new ContainerEvent { Type = "CREATED", Status = "CREATED", Source = "WEB" } },
                    });
                }
            }
            var api = await this.factory.SignInAsync("Regular", "CONTCO");

            // The :s format writes the start as a sortable ISO 8601 timestamp for the query
            // string.
            var page = await api.GetFromJsonAsync<PaginatedResult<ContainerSummaryVM>>($"Container/GetContainersForSummary?siteName=SUMEAST&startDateUtc={start:s}&skip=0");

            // Only the SUMEAST container passes the site filter, so exactly one is counted and
            // returned.
            Assert.Equal(1, page.TotalCount);
            Assert.Equal(new[] { "99MSUMEAST" }, page.Data.Select(c => c.UspsContainerId));
        }
    }
}

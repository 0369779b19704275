/*
 * Schedules a pickup, finds it in the pickup grid, cancels it and checks that its view shows both
 * the open and the cancelled event. The confirmation number comes from the schedule response. The
 * database id comes from the grid row and is needed by both the cancel request and the view.
 * Because of this, the calls must run in the order shown.
 */
using System.Net.Http.Json;
using System.Text.Json;
using DaldeZoCore.Common.Models;
using Microsoft.Extensions.DependencyInjection;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.Pickups;

namespace ParcelPrep.Tests
{
    public class PickupsTests : IClassFixture<ServerFactory>
    {
        private readonly ServerFactory factory;

        public PickupsTests(ServerFactory factory)
        {
            this.factory = factory;
        }

        [Fact]
        public async Task ScheduledPickupIsListedAndCancelled()
        {
            using (var scope = this.factory.Services.CreateScope())
            {
                var client = await this.factory.Get<IClientRepository>(scope).InsertAsync(new Client { Name = "PICKCO", Description = "Pick Co", IsPublished = true });
                var site = await this.factory.Get<ISiteRepository>(scope).InsertAsync(new Site { FkClientId = client.Id, Name = "PICKSITE", IsPublished = true, TimeZone = "CENTRAL" });
                await this.factory.Get<ISubClientRepository>(scope).InsertAsync(new SubClient { FkSiteId = site.Id, Name = "PICKSUB", Description = "Pick Sub", IsPublished = true, TimeZone = "CENTRAL" });
            }
            var api = await this.factory.SignInAsync("Regular", "PICKCO", "PICKSITE", "PICKSUB");
            // The pickup day is tomorrow, or two days ahead when today is Saturday, so it never
            // falls on a Sunday. For example, a Saturday run picks Monday.
            var day = DateTime.Today.AddDays(DateTime.Today.DayOfWeek == DayOfWeek.Saturday ? 2 : 1);
            // ClientConsolidationFacility and CompanyName both take the subclient name, and the
            // ready and close times are HH:mm strings.
            var schedule = new SchedulePickupRequest
            {
                ClientConsolidationFacility = "PICKSUB", CompanyName = "PICKSUB", Carrier = "USPS", FirstName = "Ann", LastName = "Lee", AddressLine = "1 Main St",
                City = "Chicago", State = "IL", Zip5 = "60601", PickupPoint = "Front Door", Phone = "3125550100", TotalWeightInPounds = 12,
                Packages = { new SchedulePickupPackage { ServiceType = "Priority_Mail", Quantity = 2 } },
                PickupDateInfo = new SchedulePickupDateInfo { PickupDate = day, PickupReadyTime = "09:00", PickupCloseTime = "17:00" },
            };

            // The response carries the pickup request number, which both the grid check and the
            // cancel use.
            var scheduled = await (await api.PostAsJsonAsync("Pickup/SchedulePickup", schedule)).Content.ReadFromJsonAsync<SchedulePickupResponse>();
            var grid = await api.GetFromJsonAsync<JsonElement>("Pickup/GetPickups?subClientName=PICKSUB&requireTotalCount=true&skip=0&take=20");
            // This subclient has only the one scheduled pickup, so the first row is that pickup.
            var row = grid.GetProperty("data")[0];
            // SqlId is the grid row's id, the same value the view is read with.
            var cancel = new CancelPickupRequest { SqlId = row.GetProperty("id").GetInt32(), ClientConsolidationFacility = "PICKSUB", Carrier = "USPS", PickupConfirmationNumber = scheduled.PickupRequestNumber, PickupDate = day };
            var cancelled = await (await api.PostAsJsonAsync("Pickup/CancelPickup", cancel)).Content.ReadFromJsonAsync<CancelPickupResponse>();
            var view = await api.GetFromJsonAsync<Result<PickupViewVM>>($"Pickup/ViewPickup?Id={cancel.SqlId}");

            Assert.True(scheduled.IsSuccessful, scheduled.Message);
            Assert.Equal(1, grid.GetProperty("totalCount").GetInt32());
            // pickupReadyDate is the pickup day at the 09:00 ready time, that is, day plus 9
            // hours.
            Assert.Equal((scheduled.PickupRequestNumber, "OPEN", day.AddHours(9)), (row.GetProperty("pickupRequestNumber").GetString(), row.GetProperty("status").GetString(), row.GetProperty("pickupReadyDate").GetDateTime()));
            Assert.True(cancelled.IsSuccessful, cancelled.Message);
            Assert.True(view.Succeeded, string.Join(";", view.Messages));
            // Cancelling adds an event alongside the open one, so the view holds both statuses;
            // they are sorted for comparison.
            Assert.Equal(new[] { "CANCELLED", "OPEN" }, view.Data.Events.Select(e => e.Status).OrderBy(s => s));
        }
    }
}

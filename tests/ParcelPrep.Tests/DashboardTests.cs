/*
 * Checks that package chart data for a date range splits into the expected counts per day and per
 * service type. Three packages are inserted directly: two on the first day and one on the next,
 * each created at 10:00 so it lands well inside its day. The endpoint returns one entry per
 * counted package, and the test does the grouping itself, once by date and once by service type.
 */
using System.Net.Http.Json;
using Microsoft.Extensions.DependencyInjection;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Shared.Models;

namespace ParcelPrep.Tests
{
    public class DashboardTests : IClassFixture<ServerFactory>
    {
        private readonly ServerFactory factory;

        public DashboardTests(ServerFactory factory)
        {
            this.factory = factory;
        }

        [Fact]
        public async Task ChartDataCountsPackagesByDayAndByType()
        {
            var firstDay = DateTime.Today.AddDays(-3);
            using (var scope = this.factory.Services.CreateScope())
            {
                var packages = this.factory.Get<IPackageRepository>(scope);
                foreach (var (day, serviceType) in new[] { (0, "PRIORITY_MAIL"), (0, "GROUND_ADVANTAGE"), (1, "PRIORITY_MAIL") })
                {
                    var created = firstDay.AddDays(day).AddHours(10);
                    // The tracking number joins day and service name length. Day 0 with
                    // PRIORITY_MAIL (13 letters) gives 9200013 and GROUND_ADVANTAGE gives 9200016,
                    // so all three are distinct.
                    await packages.InsertAsync(new Package
                    {
                        PackageIdCosmos = Guid.NewGuid().ToString(), SiteName = "DASHSITE", SubClientName = "DASHSUB", Carrier = "USPS", ServiceType = serviceType,
                        PackageContainerType = "PACKAGE", TrackingNumber = "9200" + day + serviceType.Length, CreateDateUtc = created, LocalCreateDateCosmos = created, CreateDateUtcCosmos = created,
                    });
                }
            }
            var api = await this.factory.SignInAsync("Regular");

            // endDate is two days after firstDay, so both days with packages fall between the
            // bounds.
            var chart = await api.GetFromJsonAsync<List<PackageChartDataVM>>(
                $"package/GetPackageChartData?siteName=DASHSITE&subClientName=DASHSUB&startDate={firstDay}&endDate={firstDay.AddDays(2)}");

            // Grouping by date must give firstDay with 2 entries and the next day with 1.
            Assert.Equal(new[] { (firstDay, 2), (firstDay.AddDays(1), 1) }, chart.GroupBy(p => p.CreateDate.Date).OrderBy(g => g.Key).Select(g => (g.Key, g.Count())));
            Assert.Equal(new[] { ("GROUND_ADVANTAGE", 1), ("PRIORITY_MAIL", 2) }, chart.GroupBy(p => p.ServiceType).OrderBy(g => g.Key).Select(g => (g.Key, g.Count())));
        }
    }
}

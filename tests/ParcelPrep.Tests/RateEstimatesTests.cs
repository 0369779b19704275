/*
 * Runs the rate estimate flow twice: once as a bulk estimate from an uploaded CSV, and once as a
 * single estimate. For the upload, the header scan runs first and its result is expanded into the
 * full field mapping that the estimate request needs. The group id that request returns then
 * selects the group's events. The group listing for the subclient must show that id with both rows
 * counted. The single request names the same site and subclient and asks for rates from the site's
 * origin.
 */
using System.Net.Http.Json;
using System.Text;
using DaldeZoCore.Common.Models;
using Microsoft.Extensions.DependencyInjection;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.RateEstimates;

namespace ParcelPrep.Tests
{
    public class RateEstimatesTests : IClassFixture<ServerFactory>
    {
        private readonly ServerFactory factory;

        public RateEstimatesTests(ServerFactory factory)
        {
            this.factory = factory;
        }

        [Fact]
        public async Task TwoRowFileBecomesAnImportedGroupAndOnePackageIsRatedFromTheSite()
        {
            using (var scope = this.factory.Services.CreateScope())
            {
                var client = await this.factory.Get<IClientRepository>(scope).InsertAsync(new Client { Name = "ESTCO", Description = "Est Co", IsPublished = true });
                // The site gets its own state and ZIP (IL, 60607), which the single estimate below
                // rates from in place of the request's FromZip5 of 75201.
                var site = await this.factory.Get<ISiteRepository>(scope).InsertAsync(new Site { FkClientId = client.Id, Name = "ESTSITE", IsPublished = true, TimeZone = "CENTRAL", State = "IL", FiveDigitZip = "60607" });
                await this.factory.Get<ISubClientRepository>(scope).InsertAsync(new SubClient { FkSiteId = site.Id, Name = "ESTSUB", IsPublished = true, TimeZone = "CENTRAL" });
            }
            var api = await this.factory.SignInAsync("Regular", "ESTCO", "ESTSITE", "ESTSUB");
            var file = new UploadRequest
            {
                FileName = "estimate.csv", Extension = ".csv",
                Data = Encoding.UTF8.GetBytes("RecipientName,Address,City,State,Zip5,Weight,Length,Width,Height\r\nAnn Lee,12 Elm St,Dallas,TX,75201,20,10,8,4\r\nBo Chen,9 Oak Ave,Austin,TX,78701,12,6,6,6\r\n"),
            };

            // The mapping screen sends every expected field, unmatched ones as DONOTMAP.
            var headers = (await (await api.PostAsJsonAsync("/RateEstimate/ProcessExcelHeaders", new TransformExcel { UploadRequest = file })).Content.ReadFromJsonAsync<Result<TransformExcelResponse>>()).Data;
            // The mapping keeps ExpectedHeaderList's order and length and looks up each name in
            // PremappedFields with GetValueOrDefault.
            var mapping = headers.ExpectedHeaderList.Select(h => new KeyValuePair<string, string>(h, headers.PremappedFields.GetValueOrDefault(h, "DONOTMAP"))).ToList();
            // The request reuses the same file bytes the header scan read.
            var request = new RateEstimateRequest
            {
                UploadRequest = file, Description = "Mailing", ClientName = "ESTCO", SiteName = "ESTSITE", SubClientName = "ESTSUB", Carrier = "USPS", ServiceType = "PRIORITY_MAIL",
                PackageContainerType = "PACKAGE", FromZip5 = "60607", FromState = "IL", IsPounds = false, Request = new TransformUploadRequest { HelperObjects = mapping },
            };
            // Result<int> carries the id of the new estimate group.
            var group = await (await api.PostAsJsonAsync("/RateEstimate/RateEstimateRequest", request)).Content.ReadFromJsonAsync<Result<int>>();
            var events = await api.GetFromJsonAsync<Result<List<RateEstimateEventsVM>>>($"/RateEstimate/ViewEvents?groupId={group.Data}");
            // The listing is filtered by subclient, and this subclient has only this one group.
            var groups = await api.GetFromJsonAsync<Result<List<RateEstimateManagementGridVM>>>("/RateEstimate/ViewRateEstimateGroups?subClientName=ESTSUB");
            // As the package pages ask: from the site (it has no bin group); a PO box keeps USPS rates only.
            var single = new SingleRateEstimateRequest
            {
                ClientConsolidationFacility = "ESTSUB", SiteName = "ESTSITE", FromState = "TX", FromZip5 = "75201", ToZip5 = "60601", WeightInOunces = 20, Length = 10, Width = 8, Height = 4,
                PackageContainerType = "PACKAGE", UseOriginBin = true, ToIsPoBox = true, UserAssignedSubClient = "ESTSUB",
            };
            // The single estimate goes from the site's 60607 to 60601, for a 20 oz package
            // measuring 10 x 8 x 4.
            var rates = await (await api.PostAsJsonAsync("/RateEstimate/SingleRateRequest", single)).Content.ReadFromJsonAsync<Result<SingleRateResponse>>();

            Assert.True(group.Succeeded, string.Join(";", group.Messages));
            var imported = Assert.Single(events.Data);
            Assert.Equal(("IMPORTED", "Rate estimate group has been imported"), (imported.Status, imported.Message));
            // TotalEstimateCount is 2, one for each data row in the file.
            Assert.Equal((group.Data, 2), (Assert.Single(groups.Data).Id, groups.Data[0].TotalEstimateCount));
            Assert.True(rates.Succeeded, string.Join(";", rates.Messages));
            Assert.NotEmpty(rates.Data.RateEstimates);
            // Every returned estimate must be USPS at zone 1, the pairing the PO box rule and the
            // site origin near 60601 lead to.
            Assert.All(rates.Data.RateEstimates, r => Assert.Equal(("USPS", 1), (r.Carrier, r.Zone)));
        }
    }
}

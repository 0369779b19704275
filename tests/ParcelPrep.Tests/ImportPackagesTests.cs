/*
 * Imports a two-row CSV as a package group, then checks the import event and the request blob the
 * import leaves behind. The header call runs first, and its premapped fields become the mapping in
 * the import request, so the two calls must run in that order. ImportPackages returns the new
 * group id. That id is used both to read the group's events and to build the expected blob file
 * name under the configured data folder.
 */
using System.Net.Http.Json;
using System.Text;
using DaldeZoCore.Common.Models;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared.Models;

namespace ParcelPrep.Tests
{
    public class ImportPackagesTests : IClassFixture<ServerFactory>
    {
        private readonly ServerFactory factory;

        public ImportPackagesTests(ServerFactory factory)
        {
            this.factory = factory;
        }

        [Fact]
        public async Task TwoRowFileIsImportedIntoAGroupWithItsEvent()
        {
            using (var scope = this.factory.Services.CreateScope())
            {
                // Client, site and subclient are chained by generated ids, and the subclient name
                // is later given to the group.
                var client = await this.factory.Get<IClientRepository>(scope).InsertAsync(new Client { Name = "GRPCO", Description = "Group Co", IsPublished = true });
                var site = await this.factory.Get<ISiteRepository>(scope).InsertAsync(new Site { FkClientId = client.Id, Name = "GRPSITE", IsPublished = true, TimeZone = "CENTRAL" });
                await this.factory.Get<ISubClientRepository>(scope).InsertAsync(new SubClient { FkSiteId = site.Id, Name = "GRPSUB", IsPublished = true, TimeZone = "CENTRAL" });
            }
            var api = await this.factory.SignInAsync("Regular", "GRPCO", "GRPSITE", "GRPSUB");
            // There are two data rows after the header, and the same bytes serve both the header
            // scan and the import.
            var file = new UploadRequest
            {
                FileName = "packages.csv", Extension = ".csv",
                Data = Encoding.UTF8.GetBytes("Name,Address,Address2,City,State,Zip,Zip4,Email,Weight,Length,Width,Height,Ref,Ref2,Quantity\r\n"
                    + "Ann Lee,12 Elm St,,Dallas,TX,75201,,,20,10,8,4,A1,,1\r\nBo Chen,9 Oak Ave,,Austin,TX,78701,,,12,6,6,6,A2,,1\r\n"),
            };

            // PremappedFields from this response is passed unchanged as HelperObjects, so the
            // import reads the columns the server itself matched.
            var headers = await (await api.PostAsJsonAsync("/Group/ProcessExcelHeaders", new TransformExcel { UploadRequest = file })).Content.ReadFromJsonAsync<Result<TransformExcelResponse>>();
            var group = new ImportPackageGroupVM
            {
                SubClientName = "GRPSUB", Carrier = "USPS", ServiceType = "PRIORITY_MAIL", PackageContainerType = "PACKAGE", ProcessingCategory = 3, Status = "CREATED",
                FileToProcess = file, Request = new TransformUploadRequest { HelperObjects = headers.Data.PremappedFields.ToList() },
                FromShippingAddress = new FromShippingAddress { FromName = "Group Co", FromAddressLine1 = "1 Main St", FromCity = "Chicago", FromState = "IL", FromZip5 = "60601" },
            };
            // Result<int> carries the id of the created import group.
            var imported = await (await api.PostAsJsonAsync("/Group/ImportPackages", group)).Content.ReadFromJsonAsync<Result<int>>();
            var events = await api.GetFromJsonAsync<Result<List<ImportPackageGroupEventsVM>>>($"Group/GetGroupEvents?importPackageGroupId={imported.Data}");

            Assert.True(imported.Succeeded, string.Join(";", imported.Messages));
            var importedEvent = Assert.Single(events.Data);
            // Both rows import and none fail, so the single event reports 2 and 0.
            Assert.Equal(("IMPORTED", "2 packages imported, 0 with errors"), (importedEvent.Status, importedEvent.Message));
            // The group is handed on to the package import job, which is left out here.
            var configuration = this.factory.Services.GetRequiredService<IConfiguration>();
            // The expected path is
            // DataFolder/blobs/<ImportPackageRequestBlob>/importpackagegroup-<id>.json, with both
            // folder parts read from the server's own configuration.
            Assert.True(File.Exists(Path.Combine(configuration["DataFolder"], "blobs", configuration["ImportPackageRequestBlob"], $"importpackagegroup-{imported.Data}.json")));
        }
    }
}

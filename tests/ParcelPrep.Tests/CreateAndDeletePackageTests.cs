/*
 * Drives one package through creation, search and deletion over the API and checks each step.
 * Client, site and subclient are inserted first through repositories so that the sign-in and the
 * create request can name them. The tracking number returned by creation feeds both search
 * endpoints, and the ids from the detailed search feed the delete request. A last search with the
 * same request shows the package is still found, now marked deleted.
 */
using System.Net.Http.Json;
using DaldeZoCore.Common.Models;
using Microsoft.Extensions.DependencyInjection;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models.Package;
using ParcelPrep.Web.Shared.Models;

namespace ParcelPrep.Tests
{
    public class CreateAndDeletePackageTests : IClassFixture<ServerFactory>
    {
        private readonly ServerFactory factory;

        public CreateAndDeletePackageTests(ServerFactory factory)
        {
            this.factory = factory;
        }

        [Fact]
        public async Task CreatedPackageIsFoundByTrackingNumberAndMarkedDeletedAfterDelete()
        {
            using (var scope = this.factory.Services.CreateScope())
            {
                // Each level links to its parent by the Id returned from InsertAsync, so the three
                // inserts must run in this order.
                var client = await this.factory.Get<IClientRepository>(scope).InsertAsync(new Client { Name = "PKGCO", Description = "Pkg Co", IsPublished = true });
                var site = await this.factory.Get<ISiteRepository>(scope).InsertAsync(new Site { FkClientId = client.Id, Name = "PKGSITE", IsPublished = true, TimeZone = "CENTRAL" });
                await this.factory.Get<ISubClientRepository>(scope).InsertAsync(new SubClient { FkSiteId = site.Id, Name = "PKGSUB", IsPublished = true, TimeZone = "CENTRAL" });
            }
            // The sign-in names the same client, site and subclient that the create and search
            // requests repeat.
            var api = await this.factory.SignInAsync("Regular", "PKGCO", "PKGSITE", "PKGSUB");
            // ClientConsolidationFacility takes the subclient name here.
            var create = new CreatePackageRequest
            {
                ClientConsolidationFacility = "PKGSUB", FromName = "Pkg Co", FromAddressLine1 = "1 Main St", FromCity = "Chicago", FromState = "IL", FromZip5 = "60601",
                ToName = "Ann Lee", ToAddressLine1 = "12 Elm St", ToCity = "Dallas", ToState = "TX", ToZip5 = "75201", ProcessingCategory = 3, Weight = 20,
                BusinessRuleType = "NONE", Carrier = "USPS", ServiceType = "PRIORITY_MAIL", PackageContainerType = "PACKAGE", LengthMeasurement = 10, WidthMeasurement = 8,
                HeightMeasurement = 4, ShipDateSelection = DateTime.Today, OutputLabelType = "ZPL",
            };
            var search = new PackageSearchRequestVM { ClientName = "PKGCO", SiteName = "PKGSITE", SubClientName = "PKGSUB" };

            var created = await (await api.PostAsJsonAsync("package/CreatePackage", create)).Content.ReadFromJsonAsync<Result<CreatePackageResponse>>();
            // The tracking number is only known after creation, so the shared search request is
            // completed here and reused by all three searches below.
            search.SearchString = created.Data.TrackingNumber;
            var suggested = await (await api.PostAsJsonAsync("package/GetPackageSearchResults", search)).Content.ReadFromJsonAsync<Result<List<PackageSearchSimpleResultVM>>>();
            var found = await (await api.PostAsJsonAsync("package/GetPackageSearch", search)).Content.ReadFromJsonAsync<Result<PackageSearchResultVM>>();
            // Delete needs three identifiers from the found package: the tracking number, the
            // Cosmos package id and the numeric Id.
            var delete = new DeletePackageRequest { ClientConsolidationFacility = "PKGSUB", TrackingNumber = found.Data.TrackingNumber, PackageId = found.Data.PackageIdCosmos, Id = found.Data.Id };
            var deleted = await (await api.PostAsJsonAsync("package/DeletePackage", delete)).Content.ReadFromJsonAsync<Result<DeletePackageResponse>>();
            var foundAgain = await (await api.PostAsJsonAsync("package/GetPackageSearch", search)).Content.ReadFromJsonAsync<Result<PackageSearchResultVM>>();

            // Creation is judged on Data.IsSuccessful, while the delete below is checked at both
            // the Result level and the response level.
            Assert.True(created.Data.IsSuccessful, created.Data.Message);
            // The suggestion list must hold exactly one entry, and it must carry the new tracking
            // number.
            Assert.Equal(created.Data.TrackingNumber, Assert.Single(suggested.Data).TrackingNumber);
            Assert.Equal(("PRIORITY_MAIL", "12 Elm St", "PROCESSED"), (found.Data.ServiceType, found.Data.ToAddressLine1, found.Data.Status));
            Assert.True(deleted.Succeeded && deleted.Data.IsSuccessful, string.Join(";", deleted.Messages) + deleted.Data?.Message);
            // After the delete, the same search still finds the package, now with status DELETED.
            Assert.Equal("DELETED", foundAgain.Data.Status);
        }
    }
}

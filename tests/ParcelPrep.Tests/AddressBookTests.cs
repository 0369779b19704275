/*
 * Checks a shipping address round trip through the web API for one client. The client row is
 * seeded straight through the repository, and a user signed in for that client then inserts an
 * address, finds it with a text filter, misses it with a filter that matches nothing, and sends a
 * three-digit zip to address validation. Seeding comes first because the address points at the
 * client's Id and the sign-in names the same client.
 */
using System.Net.Http.Json;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Integrations.Models.VerifyConfirm;
using Microsoft.Extensions.DependencyInjection;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.Infrastructure;

namespace ParcelPrep.Tests
{
    public class AddressBookTests : IClassFixture<ServerFactory>
    {
        private readonly ServerFactory factory;

        public AddressBookTests(ServerFactory factory)
        {
            this.factory = factory;
        }

        [Fact]
        public async Task SavedAddressIsFoundByFilterAndABadZipIsRefused()
        {
            int clientId;
            using (var scope = this.factory.Services.CreateScope())
            {
                // InsertAsync hands back the stored client, and its Id becomes FkClientId on the
                // address; the scope is disposed before any API call.
                clientId = (await this.factory.Get<IClientRepository>(scope).InsertAsync(new Client { Name = "BOOKCO", Description = "Book Co", IsPublished = true })).Id;
            }
            var api = await this.factory.SignInAsync("Regular", "BOOKCO");

            var address = new ShippingAddressVM { FkClientId = clientId, Type = "TO", Name = "Ann Lee", AddressLine1 = "12 Elm St", City = "Springfield", State = "IL", Zip5 = "62701" };
            var inserted = await (await api.PostAsJsonAsync("ShippingAddress/InsertShippingAddress", address)).Content.ReadFromJsonAsync<Result<int>>();
            // "Elm" occurs in AddressLine1 "12 Elm St", so exactly one row is expected; "Oak"
            // occurs in no field of the address, so the second search should come back empty.
            var found = await api.GetFromJsonAsync<PaginatedResult<ShippingAddressVM>>("ShippingAddress/GetFilteredShippingAddresses?skip=0&clientName=BOOKCO&type=TO&filter=Elm");
            var missed = await api.GetFromJsonAsync<PaginatedResult<ShippingAddressVM>>("ShippingAddress/GetFilteredShippingAddresses?skip=0&clientName=BOOKCO&type=TO&filter=Oak");
            var request = new ProcessAddressRequest { Name = "Ann Lee", PrimaryAddress = "12 Elm St", City = "Springfield", State = "IL", Zip = "627" };
            var validation = await (await api.PostAsJsonAsync("addressvalidation/ProcessAddressAsync", request)).Content.ReadFromJsonAsync<ProcessAddressResponse>();

            Assert.True(inserted.Succeeded, string.Join(";", inserted.Messages));
            Assert.Equal(inserted.Data, Assert.Single(found.Data).Id);
            Assert.Empty(missed.Data);
            Assert.True(validation.DEL_IDX < 54, validation.MSG3_ERROR_STAT);
        }
    }
}

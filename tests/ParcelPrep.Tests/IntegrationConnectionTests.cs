using System.Net.Http.Json;
using System.Security.Cryptography;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Tests
{
    public class IntegrationConnectionTests : IClassFixture<ServerFactory>, IDisposable
    {
        private readonly ServerFactory factory;
        private readonly WebApplicationFactory<Program> carriers = new WebApplicationFactory<Program>();

        public IntegrationConnectionTests(ServerFactory factory)
        {
            this.factory = factory;
        }

        [Fact]
        public async Task FedExConnectionIsListedTestedAndRemoved()
        {
            // The server's outgoing calls (the FedEx token request) go to the carrier stand-in; the
            // secrets are encrypted with a key of the test's own.
            var server = this.factory.WithWebHostBuilder(b => b
                .UseSetting("UpsApis:Crypto:Key", Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)))
                .UseSetting("UpsApis:Crypto:IV", Convert.ToBase64String(RandomNumberGenerator.GetBytes(16)))
                .ConfigureTestServices(s => s.ConfigureHttpClientDefaults(h => h.ConfigurePrimaryHttpMessageHandler(() => this.carriers.Server.CreateHandler()))));
            using (var scope = server.Services.CreateScope())
            {
                var client = await this.factory.Get<IClientRepository>(scope).InsertAsync(new Client { Name = "ShipCo", IsPublished = true });
                var site = await this.factory.Get<ISiteRepository>(scope).InsertAsync(new Site { FkClientId = client.Id, Name = "ShipSite", IsPublished = true, TimeZone = "Eastern Standard Time" });
                await this.factory.Get<ISubClientRepository>(scope).InsertAsync(new SubClient { FkSiteId = site.Id, Name = "ShipSub", IsPublished = true, TimeZone = "Eastern Standard Time" });
            }

            var api = server.CreateClient();
            api.DefaultRequestHeaders.Authorization = (await this.factory.SignInAsync("System Administrator")).DefaultRequestHeaders.Authorization;
            var connect = await api.PostAsJsonAsync("IntegrationConnection/ConnectIntegration",
                new IntegrationConnectionVM { SubClientName = "ShipSub", Type = "FedEx", OAuthClientId = "fedex-client", OAuthSecret = "fedex-secret" });
            // This listing yields the id that the test and remove calls need, so the calls must
            // run in this order. The final listing then shows whether the removal took effect.
            var listed = await api.GetFromJsonAsync<Result<List<IntegrationConnectionVM>>>("IntegrationConnection/GetConnections?subClientName=ShipSub");
            // Assert.Single throws unless exactly one connection is listed for ShipSub.
            var id = Assert.Single(listed.Data).Id;
            var tested = await api.GetFromJsonAsync<Result<bool>>($"IntegrationConnection/TestConnection?id={id}&baseUrl=");
            var removed = await api.GetFromJsonAsync<Result<bool>>($"IntegrationConnection/RemoveConnection?id={id}");
            var after = await api.GetFromJsonAsync<Result<List<IntegrationConnectionVM>>>("IntegrationConnection/GetConnections?subClientName=ShipSub");

            Assert.True((await connect.Content.ReadFromJsonAsync<Result<string>>()).Succeeded);
            Assert.Equal(("FedEx", "fedex-client"), (listed.Data[0].Type, listed.Data[0].OAuthClientId));
            Assert.True(tested.Succeeded && tested.Data);
            Assert.True(removed.Succeeded && removed.Data);
            Assert.Empty(after.Data);
        }

        [Fact]
        public async Task UspsSignInTokensAreSavedForTheSubClient()
        {
            using var scope = this.factory.Services.CreateScope();
            var client = await this.factory.Get<IClientRepository>(scope).InsertAsync(new Client { Name = "UspsCo", IsPublished = true });
            var site = await this.factory.Get<ISiteRepository>(scope).InsertAsync(new Site { FkClientId = client.Id, Name = "UspsSite", IsPublished = true, TimeZone = "Eastern Standard Time" });
            await this.factory.Get<ISubClientRepository>(scope).InsertAsync(new SubClient { FkSiteId = site.Id, Name = "UspsSub", IsPublished = true, TimeZone = "Eastern Standard Time" });

            // The processor is called directly with a token response: the access token is good for
            // 8 hours and the refresh token for 7 days. The test itself makes no HTTP call.
            var connected = await this.factory.Get<IIntegrationConnectionProcessor>(scope).ConnectIntegrationWithAccessTokenUsps(new IntegrationConnectionVM { SubClientName = "UspsSub", Type = "USPS" },
                new GetTokenResponse { AccessToken = "usps-access", ExpiresAt = DateTime.UtcNow.AddHours(8), RefreshToken = "usps-refresh", RefreshTokenExpiresAt = DateTime.UtcNow.AddDays(7) });

            // The USPS connection test refreshes the token saved under the sub-client's name.
            Assert.True(connected.Succeeded && connected.Data);
            // The tokens are read back from DataFolder/carrier-tokens/usps/<sub-client name>.json,
            // and only the refresh token text is checked.
            var saved = await File.ReadAllTextAsync(Path.Combine(this.factory.Get<IConfiguration>(scope)["DataFolder"], "carrier-tokens", "usps", "UspsSub.json"));
            Assert.Contains("usps-refresh", saved);
        }

        public void Dispose()
        {
            this.carriers.Dispose();
        }
    }
}

using System.Net.Http.Json;
using System.Security.Cryptography;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Tests
{
    public class TmpCallbackCheckTests : IClassFixture<ServerFactory>
    {
        private readonly ServerFactory factory;
        private readonly WebApplicationFactory<Program> carriers = new WebApplicationFactory<Program>();
        public TmpCallbackCheckTests(ServerFactory factory) { this.factory = factory; }

        [Fact]
        public async Task Callbacks()
        {
            var server = this.factory.WithWebHostBuilder(b => b
                .ConfigureTestServices(s => s.ConfigureHttpClientDefaults(h => h.ConfigurePrimaryHttpMessageHandler(() => this.carriers.Server.CreateHandler()))));
            using (var scope = server.Services.CreateScope())
            {
                var client = await this.factory.Get<IClientRepository>(scope).InsertAsync(new Client { Name = "ShipCo", IsPublished = true });
                var site = await this.factory.Get<ISiteRepository>(scope).InsertAsync(new Site { FkClientId = client.Id, Name = "ShipSite", IsPublished = true, TimeZone = "Eastern Standard Time" });
                await this.factory.Get<ISubClientRepository>(scope).InsertAsync(new SubClient { FkSiteId = site.Id, Name = "ShipSub1", IsPublished = true, TimeZone = "Eastern Standard Time" });
            }
            var api = server.CreateClient();
            api.DefaultRequestHeaders.Authorization = (await this.factory.SignInAsync("System Administrator")).DefaultRequestHeaders.Authorization;
            var anon = server.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });
            var carrier = this.carriers.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });
            foreach (var type in new[] { "UPS", "USPS" })
            {
                var connect = await (await api.PostAsJsonAsync("IntegrationConnection/ConnectIntegration", new IntegrationConnectionVM { SubClientName = "ShipSub1", Type = type, AccountNumber = "A1B2C3" })).Content.ReadFromJsonAsync<Result<string>>();
                Console.WriteLine("DBG url " + connect.Data);
                var signIn = await carrier.GetAsync(new Uri(connect.Data).PathAndQuery);
                Console.WriteLine("DBG signin " + signIn.StatusCode + " " + signIn.Headers.Location + await signIn.Content.ReadAsStringAsync());
                var back = await anon.GetAsync(signIn.Headers.Location.PathAndQuery);
                Console.WriteLine("DBG back " + back.StatusCode + " " + back.Headers.Location);
            }
            Console.WriteLine("DBG list " + await api.GetStringAsync("IntegrationConnection/GetConnections?subClientName=ShipSub1"));
            Console.WriteLine("DBG anon list " + (await anon.GetAsync("IntegrationConnection/GetConnections?subClientName=x")).StatusCode);
        }
    }
}

using System.Net.Http.Json;
using DaldeZoCore.Common.Models;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Shared.Models;
using Microsoft.Extensions.DependencyInjection;

namespace ParcelPrep.Tests
{
    public class NotificationSettingsTests : IClassFixture<ServerFactory>
    {
        private readonly ServerFactory factory;

        public NotificationSettingsTests(ServerFactory factory)
        {
            this.factory = factory;
        }

        [Fact]
        public async Task EmailServerConfigurationForTwoSubClientsIsReadBack()
        {
            using (var scope = this.factory.Services.CreateScope())
            {
                var client = await this.factory.Get<IClientRepository>(scope).InsertAsync(new Client { Name = "MAILCO", Description = "Mail Co", IsPublished = true });
                var site = await this.factory.Get<ISiteRepository>(scope).InsertAsync(new Site { FkClientId = client.Id, Name = "MAILSITE", IsPublished = true });
                foreach (var name in new[] { "MAILSUBA", "MAILSUBB", "MAILSUBC" })
                {
                    await this.factory.Get<ISubClientRepository>(scope).InsertAsync(new SubClient { FkSiteId = site.Id, Name = name, IsPublished = true });
                }
            }

            var api = await this.factory.SignInAsync("System Administrator", "MAILCO");
            var saved = await (await api.PostAsJsonAsync("emailconfiguration/SaveEmailServerConfiguration", new EmailServerConfigurationVM
            {
                PrimarySmtpServer = "smtp.mailco.test", SecondarySmtpServer = "smtp2.mailco.test", SmtpUserName = "mailer", SmtpPassword = "secret",
                FromAddress = "noreply@mailco.test", ClientName = "MAILCO", SiteNames = new() { "MAILSITE" }, SubClientNames = new() { "MAILSUBA", "MAILSUBB" },
            })).Content.ReadFromJsonAsync<Result>();
            var configurations = await api.GetFromJsonAsync<Result<List<EmailServerConfigurationVM>>>("emailconfiguration/GetEmailServerConfigurations?clientName=MAILCO");

            Assert.True(saved.Succeeded, string.Join(";", saved.Messages));
            var configuration = Assert.Single(configurations.Data);
            Assert.Equal("smtp.mailco.test", configuration.PrimarySmtpServer);
            Assert.Equal(new[] { "MAILSUBA", "MAILSUBB" }, configuration.SubClientNames.OrderBy(n => n));
            Assert.Equal(new[] { "MAILSITE" }, configuration.SiteNames);
        }
    }
}

/*
 * Saves the email server and tracking notification settings for a client and reads each back
 * through its list endpoint. Each test inserts a client, a site and several subclients, then signs
 * in as a System Administrator for that client. It saves one configuration naming a subset of
 * those subclients and checks that the client's listing returns exactly that one configuration
 * with the same names. The tracking test also stores a logo before saving the configuration that
 * refers to it, then downloads the logo by the file name the listing returns.
 */
using System.Net.Http.Json;
using DaldeZoCore.Common.Models;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models;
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
                // Three subclients exist but only two are named in the configuration, so the
                // read-back must keep the selection and not list every subclient of the site.
                foreach (var name in new[] { "MAILSUBA", "MAILSUBB", "MAILSUBC" })
                {
                    await this.factory.Get<ISubClientRepository>(scope).InsertAsync(new SubClient { FkSiteId = site.Id, Name = name, IsPublished = true });
                }
            }

            var api = await this.factory.SignInAsync("System Administrator", "MAILCO");
            // One configuration covers the site and two of its subclients.
            var saved = await (await api.PostAsJsonAsync("emailconfiguration/SaveEmailServerConfiguration", new EmailServerConfigurationVM
            {
                PrimarySmtpServer = "smtp.mailco.test", SecondarySmtpServer = "smtp2.mailco.test", SmtpUserName = "mailer", SmtpPassword = "secret",
                FromAddress = "noreply@mailco.test", ClientName = "MAILCO", SiteNames = new() { "MAILSITE" }, SubClientNames = new() { "MAILSUBA", "MAILSUBB" },
            })).Content.ReadFromJsonAsync<Result>();
            var configurations = await api.GetFromJsonAsync<Result<List<EmailServerConfigurationVM>>>("emailconfiguration/GetEmailServerConfigurations?clientName=MAILCO");

            Assert.True(saved.Succeeded, string.Join(";", saved.Messages));
            // Saving once for two subclients must list as a single configuration, not one per
            // subclient.
            var configuration = Assert.Single(configurations.Data);
            Assert.Equal("smtp.mailco.test", configuration.PrimarySmtpServer);
            // The names are sorted before comparing, so their returned order does not matter.
            Assert.Equal(new[] { "MAILSUBA", "MAILSUBB" }, configuration.SubClientNames.OrderBy(n => n));
            Assert.Equal(new[] { "MAILSITE" }, configuration.SiteNames);
        }

        [Fact]
        public async Task TrackNotificationConfigurationIsReadBackWithItsLogo()
        {
            using (var scope = this.factory.Services.CreateScope())
            {
                var client = await this.factory.Get<IClientRepository>(scope).InsertAsync(new Client { Name = "TRACKCO", Description = "Track Co", IsPublished = true });
                var site = await this.factory.Get<ISiteRepository>(scope).InsertAsync(new Site { FkClientId = client.Id, Name = "TRACKSITE", IsPublished = true });
                // Two subclients exist and only TRACKSUBA is chosen, so the read-back must keep
                // that one.
                foreach (var name in new[] { "TRACKSUBA", "TRACKSUBB" })
                {
                    await this.factory.Get<ISubClientRepository>(scope).InsertAsync(new SubClient { FkSiteId = site.Id, Name = name, IsPublished = true });
                }
            }

            // As the edit page saves: the logo under a new name, then the configuration naming it.
            var api = await this.factory.SignInAsync("System Administrator", "TRACKCO");
            // Fixed bytes let the download be compared byte for byte.
            var logo = new byte[] { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 };
            // A new GUID name on each run keeps this upload from sharing a file name with any
            // earlier one.
            var logoName = Guid.NewGuid().ToString();
            // FileName carries no extension and Extension is passed separately, which is why the
            // configuration below names the logo as logoName plus ".png".
            var uploaded = await (await api.PostAsJsonAsync("tracknotificationconfiguration/UploadTrackingNotificationLogo", new UploadRequest { Data = logo, FileName = logoName, Extension = "png" })).Content.ReadFromJsonAsync<Result>();
            var saved = await (await api.PostAsJsonAsync("tracknotificationconfiguration/SaveTrackNotificationConfiguration", new TrackNotificationConfigurationVM
            {
                ClientName = "TRACKCO", CustomContent = "Thank you", LogoFileName = logoName + ".png",
                CategoryNames = new() { "OUT_FOR_DELIVERY", "DELIVERED" }, SiteNames = new() { "TRACKSITE" }, SubClientNames = new() { "TRACKSUBA" },
            })).Content.ReadFromJsonAsync<Result>();
            var configurations = await api.GetFromJsonAsync<Result<List<TrackNotificationConfigurationVM>>>("tracknotificationconfiguration/GetTrackNotificationConfigurations?clientName=TRACKCO");
            var configuration = Assert.Single(configurations.Data);
            // Downloading by the name the listing returns checks that the saved LogoFileName
            // points at the uploaded file.
            var downloaded = await api.GetFromJsonAsync<Result<byte[]>>($"tracknotificationconfiguration/DownloadTrackingNotificationLogo?fileName={configuration.LogoFileName}");

            Assert.True(uploaded.Succeeded && saved.Succeeded, string.Join(";", uploaded.Messages.Concat(saved.Messages)));
            // Category names are sorted before comparing, because their stored order is not what
            // is tested.
            Assert.Equal(new[] { "DELIVERED", "OUT_FOR_DELIVERY" }, configuration.CategoryNames.OrderBy(n => n));
            Assert.Equal(("TRACKSUBA", "TRACKSITE"), (Assert.Single(configuration.SubClientNames), Assert.Single(configuration.SiteNames)));
            Assert.Equal(logo, downloaded.Data);
        }
    }
}

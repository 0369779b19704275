// Stand-in for the maker's common library: the e-mail sender (IEmailService). Each mail is written
// as a message file (.eml) to <DataFolder>/outbox/ instead of being sent.
using DaldeZoCore.Communications.Interfaces;
using Microsoft.Extensions.Configuration;

namespace DaldeZoCore.Services
{
    /// <summary>
    /// Writes each mail to the outbox folder. The sender is the setting "EmailFrom".
    /// </summary>
    public class EmailService : IEmailService
    {
        private readonly IConfiguration configuration;

        public EmailService(IConfiguration configuration)
        {
            this.configuration = configuration;
        }

        public async Task SendUserInviteEmail(string email, string applicationName, string ticketUrl)
        {
            if (string.IsNullOrWhiteSpace(email) || !email.Contains('@'))
            {
                throw new ArgumentException($"'{email}' is not an e-mail address.", nameof(email));
            }

            var body = $"You have been invited to {applicationName}.\r\n\r\nSet your password here to sign in:\r\n{ticketUrl}\r\n";
            var message = $"From: {applicationName} <{this.configuration["EmailFrom"] ?? "no-reply@example.com"}>\r\n" +
                $"To: {email}\r\n" +
                $"Subject: Your invitation to {applicationName}\r\n" +
                $"Date: {DateTime.UtcNow:R}\r\n" +
                "Content-Type: text/plain; charset=utf-8\r\n\r\n" + body;
            await DataFolder.WriteAsync(DataFolder.Path(this.configuration, "outbox", DataFolder.UniqueName(".eml")), message);
        }
    }
}

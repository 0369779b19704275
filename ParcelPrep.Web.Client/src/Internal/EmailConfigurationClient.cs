/*
 * Wraps two endpoints for a client's e-mail server configurations: a GET that lists them for a
 * client name, and a POST that saves one, both answered with the server's Result envelope.
 */
using ParcelPrep.Web.Shared.Models;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Client.Internal
{
    /// <summary>
    /// Client for a client's e-mail server configurations.
    /// </summary>
    public class EmailConfigurationClient
    {
        private readonly HttpClient httpClient;

        public EmailConfigurationClient(HttpClient httpClient)
        {
            this.httpClient = httpClient;
        }

        public async Task<Result<List<EmailServerConfigurationVM>>> GetEmailServerConfigurations(string clientName)
        {
            // A null client name is sent as an empty value because Uri.EscapeDataString throws on
            // null; a non-success status makes GetFromJsonAsync throw rather than return a Result.
            return await httpClient.GetFromJsonAsync<Result<List<EmailServerConfigurationVM>>>($"emailconfiguration/GetEmailServerConfigurations?clientName={Uri.EscapeDataString(clientName ?? string.Empty)}");
        }

        public async Task<Result> SaveEmailServerConfiguration(EmailServerConfigurationVM configuration)
        {
            var response = await httpClient.PostAsJsonAsync("emailconfiguration/SaveEmailServerConfiguration", configuration);
            return await response.Content.ReadFromJsonAsync<Result>();
        }
    }
}

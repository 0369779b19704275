/*
 * Fetches an account's calculated balance. It posts the account id as a JSON request body and
 * reads the reply as a Result envelope.
 */
using System.Net.Http.Json;
using ParcelPrep.Web.Domain.Models.Account;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Client.Internal
{
    public class AccountClient
    {
        private HttpClient httpClient;

        public AccountClient(HttpClient httpClient)
        {
            this.httpClient = httpClient;
        }

        public async Task<Result<AccountCalculatedBalanceResponse>> GetCalculatedBalance(string recurlyAccountId)
        {
            AccountCalculatedBalanceRequest calculatedBalanceRequest = new AccountCalculatedBalanceRequest
            {
                RecurlyAccountId = recurlyAccountId
            };

            // The leading slash resolves the path from the host root, so any path segment in the
            // HttpClient base address is dropped.
            var response = await httpClient.PostAsJsonAsync<AccountCalculatedBalanceRequest>("/Account/GetCalculatedBalance", calculatedBalanceRequest);

            return await response.Content.ReadFromJsonAsync<Result<AccountCalculatedBalanceResponse>>();
        }
    }
}

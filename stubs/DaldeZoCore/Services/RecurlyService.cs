// Stand-in for the maker's common library: the billing service client (Recurly). Plain stand-in that
// answers unpaid: no accounts, add-ons, billing infos, transactions or invoices, a balance of 0, and
// every new payment method, purchase or charge refused. Only a test's own call to SeedAccount sets
// an account otherwise; nothing in the program calls it.
using System.Collections.Concurrent;
using DaldeZoCore.RecurlyExtensions.Interfaces;
using DaldeZoCore.RecurlyExtensions.Models;
using Recurly.Resources;

namespace DaldeZoCore.Services
{
    /// <summary>
    /// Billing accounts kept in memory (register as a singleton), empty until a test seeds one.
    /// </summary>
    public class RecurlyService : IRecurlyService
    {
        /// <summary>
        /// The message of every refused payment method, purchase and charge.
        /// </summary>
        public const string Refused = "Billing is not available: the billing service here is a stand-in that takes no payments.";

        private readonly ConcurrentDictionary<string, SeededAccount> accounts = new ConcurrentDictionary<string, SeededAccount>();

        /// <summary>
        /// For tests only: gives the account the billing infos and balance (what it owes; a credit
        /// is negative).
        /// </summary>
        public void SeedAccount(string accountId, decimal balance, params BillingInfo[] billingInfos)
        {
            this.accounts[accountId] = new SeededAccount(balance, billingInfos.ToList());
        }

        public Task<GetAccountsResponse> GetAccountsByEmail(string email)
        {
            return Task.FromResult(new GetAccountsResponse { IsSuccessful = true });
        }

        public Task<GetAccountSubscriptionsResponse> GetAccountSubscriptions(string accountId)
        {
            return Task.FromResult(new GetAccountSubscriptionsResponse { IsSuccessful = true });
        }

        public Task<GetAccountBalanceResponse> GetAccountBalanceResponseAsync(string accountId)
        {
            return Task.FromResult(new GetAccountBalanceResponse { IsSuccessful = true, Amount = this.Account(accountId)?.Balance ?? 0 });
        }

        public Task<GetBillingInfosResponse> GetBillingInfos(string accountId)
        {
            var account = this.Account(accountId);
            lock (this.accounts)
            {
                return Task.FromResult(new GetBillingInfosResponse { IsSuccessful = true, BillingInfos = account?.BillingInfos.ToList() ?? new List<BillingInfo>() });
            }
        }

        public Task<CreateBillingInfoResponse> CreateBillingInfo(CreateBillingInfoRequest request)
        {
            return Task.FromResult(new CreateBillingInfoResponse { IsSuccessful = false, Message = Refused });
        }

        public Task<RemoveBillingInfoResponse> RemoveBillingInfo(string accountId, string billingInfoId)
        {
            lock (this.accounts)
            {
                var removed = this.Account(accountId)?.BillingInfos.RemoveAll(b => b.Id == billingInfoId) > 0;
                return Task.FromResult(new RemoveBillingInfoResponse { IsSuccessful = removed, Message = removed ? null : NotFound(accountId, billingInfoId) });
            }
        }

        public Task<UpdateBillingInfoResponse> SetBillingInfoAsPrimaryPaymentMethod(string accountId, string billingInfoId)
        {
            lock (this.accounts)
            {
                var billingInfos = this.Account(accountId)?.BillingInfos ?? new List<BillingInfo>();
                var found = billingInfos.Any(b => b.Id == billingInfoId);
                if (found)
                {
                    billingInfos.ForEach(b => b.PrimaryPaymentMethod = b.Id == billingInfoId);
                }

                return Task.FromResult(new UpdateBillingInfoResponse { IsSuccessful = found, Message = found ? null : NotFound(accountId, billingInfoId) });
            }
        }

        public Task<GetTransactionsResponse> GetTransactionsByTransactionType(GetTransactionsByTypeRequest request)
        {
            return Task.FromResult(new GetTransactionsResponse { IsSuccessful = true });
        }

        public Task<GetInvoicesResponse> GetInvoices(List<string> invoiceIds)
        {
            return Task.FromResult(new GetInvoicesResponse { IsSuccessful = true });
        }

        public Task<CreatePurchasesResponse> CreatePurchase(CreatePurchasePrePaymentRequest request)
        {
            return Task.FromResult(new CreatePurchasesResponse { IsSuccessful = false, Message = Refused });
        }

        public Task<CreateChargeResponse> CreateCharge(CreateChargeRequest request)
        {
            return Task.FromResult(new CreateChargeResponse { IsSuccessful = false, Message = Refused });
        }

        private SeededAccount Account(string accountId)
        {
            return accountId != null && this.accounts.TryGetValue(accountId, out var account) ? account : null;
        }

        private static string NotFound(string accountId, string billingInfoId)
        {
            return $"Billing info '{billingInfoId}' was not found on account '{accountId}'.";
        }

        private sealed record SeededAccount(decimal Balance, List<BillingInfo> BillingInfos);
    }
}

// Stand-in for the maker's common library: the billing service client. Interface only.
using DaldeZoCore.RecurlyExtensions.Models;

namespace DaldeZoCore.RecurlyExtensions.Interfaces
{
    public interface IRecurlyService
    {
        Task<GetAccountsResponse> GetAccountsByEmail(string email);
        Task<GetAccountSubscriptionsResponse> GetAccountSubscriptions(string accountId);
        /// <summary>
        /// Amount is what the account owes; a credit is negative.
        /// </summary>
        Task<GetAccountBalanceResponse> GetAccountBalanceResponseAsync(string accountId);
        Task<GetBillingInfosResponse> GetBillingInfos(string accountId);
        Task<CreateBillingInfoResponse> CreateBillingInfo(CreateBillingInfoRequest request);
        Task<RemoveBillingInfoResponse> RemoveBillingInfo(string accountId, string billingInfoId);
        Task<UpdateBillingInfoResponse> SetBillingInfoAsPrimaryPaymentMethod(string accountId, string billingInfoId);
        Task<GetTransactionsResponse> GetTransactionsByTransactionType(GetTransactionsByTypeRequest request);
        Task<GetInvoicesResponse> GetInvoices(List<string> invoiceIds);
        Task<CreatePurchasesResponse> CreatePurchase(CreatePurchasePrePaymentRequest request);
        Task<CreateChargeResponse> CreateCharge(CreateChargeRequest request);
    }
}

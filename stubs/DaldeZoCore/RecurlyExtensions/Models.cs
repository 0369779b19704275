// Stand-in for the maker's common library: the requests and responses of the billing service client.
using DaldeZoCore.Common.Models;
using Recurly.Constants;
using Recurly.Resources;

namespace DaldeZoCore.RecurlyExtensions.Models
{
    /// <summary>
    /// A billing account; RecurlyAccountId is its id, Code the code it was created with.
    /// </summary>
    public class RecurlyAccount
    {
        public string RecurlyAccountId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
    }

    /// <summary>
    /// An add-on of a subscription of a billing account.
    /// </summary>
    public class RecurlyAddOn
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string RecurlySubscriptionId { get; set; }
    }

    public class GetAccountsResponse : BaseResponse
    {
        public List<RecurlyAccount> Accounts { get; set; } = new List<RecurlyAccount>();
    }

    public class GetAccountSubscriptionsResponse : BaseResponse
    {
        public List<RecurlyAddOn> AddOns { get; set; } = new List<RecurlyAddOn>();
    }

    public class GetAccountBalanceResponse : BaseResponse
    {
        public decimal Amount { get; set; }
    }

    public class GetBillingInfosResponse : BaseResponse
    {
        public List<BillingInfo> BillingInfos { get; set; } = new List<BillingInfo>();
    }

    /// <summary>
    /// Adds the payment method behind a token made by the billing service's form.
    /// </summary>
    public class CreateBillingInfoRequest
    {
        public string AccountId { get; set; }
        public string TokenId { get; set; }
    }

    public class CreateBillingInfoResponse : BaseResponse
    {
    }

    public class RemoveBillingInfoResponse : BaseResponse
    {
    }

    public class UpdateBillingInfoResponse : BaseResponse
    {
    }

    public class GetTransactionsByTypeRequest
    {
        public string AccountId { get; set; }
        public DateTime BeginDateTimeUtc { get; set; }
        public DateTime EndDateTimeUtc { get; set; }
        public FilterTransactionType FilterTransactionType { get; set; }
    }

    public class GetTransactionsResponse : BaseResponse
    {
        public List<Transaction> Transactions { get; set; } = new List<Transaction>();
    }

    public class GetInvoicesResponse : BaseResponse
    {
        public List<Invoice> Invoices { get; set; } = new List<Invoice>();
    }

    /// <summary>
    /// Buys Amount of prepaid credit with a stored payment method.
    /// </summary>
    public class CreatePurchasePrePaymentRequest
    {
        public string AccountId { get; set; }
        public string BillingInfoId { get; set; }
        public decimal Amount { get; set; }
        public string Description { get; set; }
    }

    public class CreatePurchasesResponse : BaseResponse
    {
    }

    public class CreateChargeRequest
    {
        public string AccountId { get; set; }
        public decimal Amount { get; set; }
        public string AccountingCode { get; set; }
        public string Description { get; set; }
    }

    public class CreateChargeResponse : BaseResponse
    {
    }
}

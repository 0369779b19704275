/*
 * Declares the billing contract. Stored card and bank methods are addressed by accountId plus
 * billingInfoId. The public key, the presets, the fee percentage and the fee accounting code are
 * read synchronously, while the account calls are asynchronous.
 */
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.Account;
using ParcelPrep.Web.Domain.Models.Financials;
using ParcelPrep.Web.Shared.Models;
using DaldeZoCore.Common.Models;
using DaldeZoCore.RecurlyExtensions.Models;

namespace ParcelPrep.Web.Domain.Interfaces
{
    /// <summary>
    /// Payment methods, payments, prepayments, charges and balances of billing accounts.
    /// </summary>
    public interface IFinancialProcessor
    {
        IResult<string> GetPublicApiKey();
        Task<IResult<CreateBillingInfoResponse>> CreateBillingInfo(CreateBillingInfoRequest request);
        Task<IResult<IEnumerable<PaymentMethodVM>>> GetBillingInfos(string accountId);
        /// <summary>
        /// DeleteBillingInfo and MakeBillingInfoPrimary both report their outcome as a bool inside
        /// the IResult.
        /// </summary>
        Task<IResult<bool>> DeleteBillingInfo(string accountId, string billingInfoId);
        Task<IResult<bool>> MakeBillingInfoPrimary(string accountId, string billingInfoId);
        /// <summary>
        /// The window bounds are UTC, and siteName is passed alongside accountId.
        /// </summary>
        Task<IResult<IEnumerable<PaymentTransactionVM>>> GetPaymentTransactions(string siteName, string accountId, DateTime beginDateTimeUtc, DateTime endDateTimeUtc);
        Task<IResult<bool>> CreatePurchasePrePayment(CreatePurchasePrePaymentRequest request);
        IResult<List<decimal>> GetPrePaymentAmountPresets();
        IResult<List<decimal>> GetPrePaymentThresholdPresets();
        /// <summary>
        /// The balance request carries only the account id.
        /// </summary>
        Task<IResult<AccountCalculatedBalanceResponse>> GetCalculatedBalance(AccountCalculatedBalanceRequest request);
        IResult<decimal> GetCreditCardFeePercentage();
        IResult<string> GetCreditCardFeeAccountingCode();
        Task<IResult<bool>> CreateCharge(CreateChargeRequest request);
    }
}

/*
 * Wraps the server's Financial, Account and AutoTransactionSetting endpoints so client code gets
 * Result values instead of raw HTTP responses. Most methods follow one path: send the request
 * through the injected HttpClient, return a Fail with a local message when the status code is not
 * a success, then deserialize the body as a Result of the expected type and pass on either its
 * Data or its first message. The calls are independent and share only the HttpClient, so they need
 * no particular order. CreateCharge takes an accounting code as a parameter, which
 * GetCreditCardFeeAccountingCode is there to fetch.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using DevExpress.Blazor;
using Microsoft.JSInterop;
using ParcelPrep.Web.Domain.Models.Account;
using ParcelPrep.Web.Domain.Models.Financials;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Common.Utilities;
using DaldeZoCore.RecurlyExtensions.Models;

namespace ParcelPrep.Web.Client.Internal;

/// <summary>
/// Keeps no per-call state; each method builds its own request and reads its own response.
/// </summary>
public class FinancialClient
{
    /// <summary>
    /// Every request uses a relative path such as "Financial/..." or "Account/...", so this
    /// client's BaseAddress decides which server is called.
    /// </summary>
    private readonly HttpClient httpClient;
    private IJSRuntime jsRuntime;

    public FinancialClient(
        HttpClient httpClient,
        IJSRuntime jSRuntime)
    {
        this.httpClient = httpClient;
        jsRuntime = jSRuntime;
    }

    #region hosted payment pages

    /// <summary>
    /// Posts with no body and returns the Data of the server's Result unwrapped, so the caller gets
    /// a plain string rather than an IResult.
    /// </summary>
    public async Task<string> GetPublicApiKey()
    {
        HttpResponseMessage responseMessage = await httpClient.PostAsync("Financial/GetPublicApiKey", null);

        Result<string> result = await responseMessage.Content.ReadFromJsonAsync<Result<string>>();

        return result.Data;
    }

    /// <summary>
    /// Links a token to an account on the server. A failure can come from two layers: a non-success
    /// status gives a local message naming both ids, while a parsed but unsuccessful Result passes
    /// the server's own message on.
    /// </summary>
    public async Task<IResult<CreateBillingInfoResponse>> CreateBillingInfo(string accountId, string tokenId)
    {
        var createBillingInfoRequest = new CreateBillingInfoRequest
        {
            AccountId = accountId,
            TokenId = tokenId
        };

        HttpResponseMessage response = await httpClient.PostAsJsonAsync("Financial/CreateBillingInfo", createBillingInfoRequest);

        if (!response.IsSuccessStatusCode)
        {
            return Result<CreateBillingInfoResponse>.Fail($"Could not create billing info for account {accountId} using token {tokenId}");
        }

        Result<CreateBillingInfoResponse>? resultMessage = await response.Content.ReadFromJsonAsync<Result<CreateBillingInfoResponse>>();

        if (resultMessage is null || !resultMessage.Succeeded)
        {
            // Takes only the first server message. A body with Succeeded false and no messages
            // yields Fail with an empty string, and a missing body yields the same.
            return Result<CreateBillingInfoResponse>.Fail(resultMessage?.Messages?.FirstOrDefault() ?? string.Empty);
        }

        return Result<CreateBillingInfoResponse>.Success(resultMessage.Data);
    }

    /// <summary>
    /// The account id goes into the query string as given, without escaping.
    /// </summary>
    public async Task<IResult<List<PaymentMethodVM>>> GetBillingInfos(string accountId)
    {
        HttpResponseMessage httpResponse = await httpClient.GetAsync($"Financial/GetBillingInfos?accountId={accountId}");

        if (!httpResponse.IsSuccessStatusCode)
        {
            return Result<List<PaymentMethodVM>>.Fail($"Could not retrieve payment methods for account {accountId}");
        }

        Result<List<PaymentMethodVM>>? resultMessage = await httpResponse.Content.ReadFromJsonAsync<Result<List<PaymentMethodVM>>>();

        if (resultMessage is null || !resultMessage.Succeeded)
        {
            return Result<List<PaymentMethodVM>>.Fail(resultMessage?.Messages?.FirstOrDefault() ?? string.Empty);
        }

        return Result<List<PaymentMethodVM>>.Success(resultMessage.Data);
    }

    /// <summary>
    /// Success is judged by the status code alone; the response body is never read, so the value is
    /// always true when the status is a success.
    /// </summary>
    public async Task<IResult<bool>> DeleteBillingInfo(string accountId, string billingInfoId)
    {
        HttpResponseMessage httpResponse = await httpClient.DeleteAsync($"Financial/DeleteBillingInfo?accountId={accountId}&billingInfoId={billingInfoId}");

        if (!httpResponse.IsSuccessStatusCode)
        {
            return Result<bool>.Fail($"Could not delete billing info {billingInfoId} for account {accountId}");
        }

        return Result<bool>.Success(true);
    }

    public async Task<IResult<bool>> MakeBillingInfoPrimary(string accountId, string billingInfoId)
    {
        // PATCH is sent with null content, because both ids travel in the query string.
        HttpResponseMessage httpResponse = await httpClient.PatchAsync($"Financial/MakeBillingInfoPrimary?accountId={accountId}&billingInfoId={billingInfoId}", null);

        if (!httpResponse.IsSuccessStatusCode)
        {
            return Result<bool>.Fail($"Could not make billing info {billingInfoId} primary for account {accountId}");
        }

        return Result<bool>.Success(true);
    }


    #endregion hosted payment pages

    #region payment transactions

    /// <summary>
    /// The start and end of the range are expected in UTC, as the parameter names state. They are
    /// written into the query using the invariant culture's DateTime format, whatever the current
    /// culture.
    /// </summary>
    public async Task<IResult<List<PaymentTransactionVM>>> GetPaymentTransactions(string siteName, string accountId, DateTime startDateTimeUtc, DateTime endDateTimeUtc)
    {
        // Stops before any request when StringUtility.HasNoValue flags the account id, so the
        // server is never asked for transactions without one.
        if (StringUtility.HasNoValue(accountId))
        {
            return Result<List<PaymentTransactionVM>>.Fail($"Could not retrieve payment transactions. An account id was not provided");
        }

        // Only siteName is escaped, and a null siteName becomes an empty string, so the query
        // still carries "siteName=" with nothing after it.
        HttpResponseMessage httpResponse = await httpClient.GetAsync($"Financial/GetPaymentTransactions" +
            $"?siteName={Uri.EscapeDataString(siteName ?? string.Empty)}&accountId={accountId}&startDateTimeUtc={startDateTimeUtc.ToString(CultureInfo.InvariantCulture)}&endDateTimeUtc={endDateTimeUtc.ToString(CultureInfo.InvariantCulture)}");

        if (!httpResponse.IsSuccessStatusCode)
        {
            return Result<List<PaymentTransactionVM>>.Fail($"Could not retrieve payment transactions for account {accountId}");
        }

        Result<List<PaymentTransactionVM>>? resultMessage = await httpResponse.Content.ReadFromJsonAsync<Result<List<PaymentTransactionVM>>>();

        if (resultMessage is null || !resultMessage.Succeeded)
        {
            return Result<List<PaymentTransactionVM>>.Fail(resultMessage?.Messages?.FirstOrDefault() ?? string.Empty);
        }

        return Result<List<PaymentTransactionVM>>.Success(resultMessage.Data);
    }

    /// <summary>
    /// The amount comes from the separate prePayAmount argument and not from the entry; from the
    /// entry only AccountId, BillingInfoId and Memo (sent as Description) are used.
    /// </summary>
    public async Task<IResult<bool>> CreatePurchasePrePayment(PaymentTransactionEntryVM paymentTransactionEntryVM, decimal prePayAmount)
    {
        var createPurchasePrePaymentRequest = new CreatePurchasePrePaymentRequest
        {
            AccountId = paymentTransactionEntryVM.AccountId,
            BillingInfoId = paymentTransactionEntryVM.BillingInfoId,
            Amount = prePayAmount,
            Description = paymentTransactionEntryVM.Memo
        };

        HttpResponseMessage responseMessage = await httpClient.PostAsJsonAsync($"Financial/CreatePurchasePrePayment", createPurchasePrePaymentRequest);

        if (!responseMessage.IsSuccessStatusCode)
        {
            return Result<bool>.Fail("Could not post prepayment");
        }

        // The Data of a successful Result is passed through as given, so a succeeded response with
        // Data false still returns Success(false).
        var resultMessage = responseMessage.Content.ReadFromJsonAsync<Result<bool>>().Result;

        if (resultMessage is null || !resultMessage.Succeeded)
        {
            return Result<bool>.Fail(resultMessage?.Messages?.FirstOrDefault() ?? string.Empty);
        }

        return Result<bool>.Success(resultMessage.Data);
    }

    /// <summary>
    /// Fetches the fixed list of amounts the server offers for a prepayment; the decimals are
    /// returned in the order the server sends them.
    /// </summary>
    public async Task<IResult<List<decimal>>> GetPrePaymentAmountPresets()
    {
        HttpResponseMessage httpResponse = await httpClient.GetAsync($"Financial/GetPrePaymentAmountPresets");

        if (!httpResponse.IsSuccessStatusCode)
        {
            return Result<List<decimal>>.Fail($"Could not retrieve pre payment amount preset values");
        }

        Result<List<decimal>>? resultMessage = httpResponse.Content.ReadFromJsonAsync<Result<List<decimal>>>().Result;

        if (resultMessage is null || !resultMessage.Succeeded)
        {
            return Result<List<decimal>>.Fail(resultMessage?.Messages?.FirstOrDefault() ?? string.Empty);
        }

        return Result<List<decimal>>.Success(resultMessage.Data);
    }

    /// <summary>
    /// Same flow as the amount presets, against the threshold endpoint, with its own failure
    /// message.
    /// </summary>
    public async Task<IResult<List<decimal>>> GetPrePaymentThresholdPresets()
    {
        HttpResponseMessage httpResponse = await httpClient.GetAsync($"Financial/GetPrePaymentThresholdPresets");

        if (!httpResponse.IsSuccessStatusCode)
        {
            return Result<List<decimal>>.Fail($"Could not retrieve pre payment threshold preset values");
        }

        Result<List<decimal>>? resultMessage = httpResponse.Content.ReadFromJsonAsync<Result<List<decimal>>>().Result;

        if (resultMessage is null || !resultMessage.Succeeded)
        {
            return Result<List<decimal>>.Fail(resultMessage?.Messages?.FirstOrDefault() ?? string.Empty);
        }

        return Result<List<decimal>>.Success(resultMessage.Data);
    }

    /// <summary>
    /// Goes to the Account controller, not Financial, and returns the concrete Result type rather
    /// than IResult, unlike the other methods here.
    /// </summary>
    public async Task<Result<AccountCalculatedBalanceResponse>> GetCalculatedBalance(string recurlyAccountId)
    {
        var accountCalculatedBalanceRequest = new AccountCalculatedBalanceRequest
        {
            RecurlyAccountId = recurlyAccountId
        };

        // The account id is sent in a JSON body rather than in the query string.
        HttpResponseMessage httpResponse = await httpClient.PostAsJsonAsync($"Account/GetCalculatedBalance", accountCalculatedBalanceRequest);

        if (!httpResponse.IsSuccessStatusCode)
        {
            return Result<AccountCalculatedBalanceResponse>.Fail($"Could not retrieve calculated balance");
        }

        Result<AccountCalculatedBalanceResponse>? resultMessage = await httpResponse.Content.ReadFromJsonAsync<Result<AccountCalculatedBalanceResponse>>();

        if (resultMessage is null || !resultMessage.Succeeded)
        {
            return Result<AccountCalculatedBalanceResponse>.Fail(resultMessage?.Messages?.FirstOrDefault() ?? string.Empty);
        }

        return Result<AccountCalculatedBalanceResponse>.Success(resultMessage.Data);
    }

    #endregion payment transactions

    #region auto transactions

    /// <summary>
    /// Posts the view model itself as the body. The outcome is read from the deserialized Result
    /// alone; a null body or an unsuccessful Result becomes Fail with the first server message.
    /// </summary>
    public async Task<IResult<bool>> SaveAutoTransactionSetting(AutoTransactionSettingVM autoTransactionSettingVM)
    {
        HttpResponseMessage responseMessage = await httpClient.PostAsJsonAsync($"AutoTransactionSetting/SaveAutoTransactionSetting", autoTransactionSettingVM);

        var resultMessage = await responseMessage.Content.ReadFromJsonAsync<Result<bool>>();

        // Success and failure branches are the reverse of the other methods' guard checks, but
        // they lead to the same two outcomes.
        if (resultMessage is not null && resultMessage.Succeeded)
        {
            return Result<bool>.Success(resultMessage.Data);
        }
        else
        {
            return Result<bool>.Fail(resultMessage?.Messages?.FirstOrDefault() ?? string.Empty);
        }
    }

    /// <summary>
    /// Returns the stored setting for one account. The account id is put into the query unescaped,
    /// as in the billing info lookups.
    /// </summary>
    public async Task<IResult<AutoTransactionSettingVM>> GetAutoTransactionSetting(string accountId)
    {
        HttpResponseMessage httpResponse = await httpClient.GetAsync($"AutoTransactionSetting/GetAutoTransactionSetting?accountId={accountId}");

        if (!httpResponse.IsSuccessStatusCode)
        {
            return Result<AutoTransactionSettingVM>.Fail($"Could not retrieve auto transaction setting for account {accountId}");
        }

        Result<AutoTransactionSettingVM>? resultMessage = await httpResponse.Content.ReadFromJsonAsync<Result<AutoTransactionSettingVM>>();

        if (resultMessage is null || !resultMessage.Succeeded)
        {
            return Result<AutoTransactionSettingVM>.Fail(resultMessage?.Messages?.FirstOrDefault() ?? string.Empty);
        }

        return Result<AutoTransactionSettingVM>.Success(resultMessage.Data);
    }

    #endregion auto transactions

    #region fees

    /// <summary>
    /// Returns the percentage exactly as the server's decimal holds it; no scaling or rounding is
    /// done here.
    /// </summary>
    public async Task<IResult<decimal>> GetCreditCardFeePercentage()
    {
        HttpResponseMessage httpResponse = await httpClient.GetAsync($"Financial/GetCreditCardFeePercentage");

        if (!httpResponse.IsSuccessStatusCode)
        {
            return Result<decimal>.Fail($"Could not retrieve credit card fee percentage");
        }

        Result<decimal>? resultMessage = httpResponse.Content.ReadFromJsonAsync<Result<decimal>>().Result;

        if (resultMessage is null || !resultMessage.Succeeded)
        {
            return Result<decimal>.Fail(resultMessage?.Messages?.FirstOrDefault() ?? string.Empty);
        }

        return Result<decimal>.Success(resultMessage.Data);
    }

    /// <summary>
    /// Fetches the accounting code that CreateCharge expects as its third argument.
    /// </summary>
    public async Task<IResult<string>> GetCreditCardFeeAccountingCode()
    {
        HttpResponseMessage httpResponse = await httpClient.GetAsync($"Financial/GetCreditCardFeeAccountingCode");

        if (!httpResponse.IsSuccessStatusCode)
        {
            return Result<string>.Fail($"Could not retrieve credit card fee accounting code");
        }

        var resultMessage = httpResponse.Content.ReadFromJsonAsync<Result<string>>().Result;

        if (resultMessage is null || !resultMessage.Succeeded)
        {
            return Result<string>.Fail(resultMessage?.Messages?.FirstOrDefault() ?? string.Empty);
        }

        return Result<string>.Success(resultMessage.Data);
    }

    /// <summary>
    /// Only AccountId is taken from the entry; the amount and accounting code come from the
    /// arguments, and the entry's BillingInfoId and Memo are not sent.
    /// </summary>
    public async Task<IResult<bool>> CreateCharge(PaymentTransactionEntryVM paymentTransactionEntryVM, decimal chargeAmount, string creditCardFeeAccountingCode)
    {
        var createChargeRequest = new CreateChargeRequest
        {
            AccountId = paymentTransactionEntryVM.AccountId,
            Amount = chargeAmount,
            AccountingCode = creditCardFeeAccountingCode,
            Description = "Charge for credit card use"
        };

        HttpResponseMessage responseMessage = await httpClient.PostAsJsonAsync($"Financial/CreateCharge", createChargeRequest);

        if (!responseMessage.IsSuccessStatusCode)
        {
            return Result<bool>.Fail("Could not post charge");
        }

        // As with the prepayment, the server's boolean Data is returned as it is on success.
        var resultMessage = responseMessage.Content.ReadFromJsonAsync<Result<bool>>().Result;

        if (resultMessage is null || !resultMessage.Succeeded)
        {
            return Result<bool>.Fail(resultMessage?.Messages?.FirstOrDefault() ?? string.Empty);
        }

        return Result<bool>.Success(resultMessage.Data);
    }
    #endregion fees
}

/*
 * Wraps a Recurly billing service, configuration and several other processors so that callers get
 * IResult values. Most methods make one Recurly call, check IsSuccessful, and turn the response
 * into Success or Fail; when a call throws, they log the exception and inner exception and return
 * a fixed failure text. GetPaymentTransactions joins payment transactions to their invoices and
 * shifts their times into the site's time zone. GetCalculatedBalance adds package charges, taken
 * per carrier and sub-client, to the Recurly account balance. The remaining methods read settings
 * such as the public key, the prepayment presets and the credit card fee values from
 * configuration.
 */
using AutoMapper;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.Account;
using ParcelPrep.Web.Domain.Models.Financials;
using ParcelPrep.Web.Shared.Models;
using Recurly.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Json;
using System.Threading.Tasks;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Common.Utilities;
using static DaldeZoCore.ParcelPrepExtensions.Constants;
using DaldeZoCore.RecurlyExtensions.Interfaces;
using DaldeZoCore.RecurlyExtensions.Models;

namespace ParcelPrep.Web.Domain.Processor;

public class FinancialProcessor : IFinancialProcessor
{
    /// <summary>
    /// Source of the settings read by GetPublicApiKey, the preset methods and the credit card fee
    /// methods.
    /// </summary>
    private readonly IConfiguration configuration;
    private readonly IJSRuntime jsRuntime;
    private readonly ILineItemProcessor lineItemProcessor;
    private readonly ILogger<FinancialProcessor> logger;
    private readonly IMapper mapper;
    private readonly IPackageProcessor packageProcessor;
    /// <summary>
    /// Every billing, transaction, invoice and balance call goes through this service.
    /// </summary>
    private readonly IRecurlyService recurlyService; 
    private readonly ISiteProcessor siteProcessor;
    private readonly ISubClientProcessor subClientProcessor;


    public FinancialProcessor(IConfiguration configuration, IJSRuntime jSRuntime, ILineItemProcessor lineItemProcessor,
        ILogger<FinancialProcessor> logger, IMapper mapper, IPackageProcessor packageProcessor, IRecurlyService recurlyService, 
        ISiteProcessor siteProcessor, ISubClientProcessor subClientProcessor)
    {
        this.configuration = configuration;
        this.jsRuntime = jSRuntime;
        this.lineItemProcessor = lineItemProcessor;
        this.logger = logger;
        this.mapper = mapper;
        this.packageProcessor = packageProcessor;
        this.recurlyService = recurlyService;
        this.siteProcessor = siteProcessor;
        this.subClientProcessor = subClientProcessor;
    }

    public IResult<string> GetPublicApiKey()
    {
        try
        {
            // A missing key gives the default and still returns Success; Fail is returned only
            // when reading the value throws.
            return Result<string>.Success(configuration.GetValue<string>("RecurlyAPIPublicKey", string.Empty));
        }
        catch (Exception exe)
        {
            logger.LogError($"{exe.Message}: Inner Exception: {exe.InnerException}");
            return Result<string>.Fail("Unable to retrieve recurly public api key");
        }
    }

    public async Task<IResult<CreateBillingInfoResponse>> CreateBillingInfo(CreateBillingInfoRequest request)
    {
        try
        {
            // The response is wrapped in Success without checking IsSuccessful, so the caller has
            // to inspect it for a service-side failure.
            return Result<CreateBillingInfoResponse>.Success(await recurlyService.CreateBillingInfo(request));
        }
        catch (Exception exe)
        {
            logger.LogError($"{exe.Message}: Inner Exception: {exe.InnerException}");
            return Result<CreateBillingInfoResponse>.Fail("Could not add billing info");
        }
    }

    public async Task<IResult<IEnumerable<PaymentMethodVM>>> GetBillingInfos(string accountId)
    {
        try
        {
            List<PaymentMethodVM> billingInfos = new();
            GetBillingInfosResponse response = await recurlyService.GetBillingInfos(accountId);

            // On an unsuccessful response, Recurly's own message becomes the failure message.
            if (response.IsSuccessful)
            {
                // AutoMapper turns each Recurly billing info into a PaymentMethodVM.
                billingInfos = mapper.Map<List<PaymentMethodVM>>(response.BillingInfos);
            }
            else
            {
                return Result<List<PaymentMethodVM>>.Fail(response.Message);
            }

            return Result<List<PaymentMethodVM>>.Success(billingInfos);
        }
        catch (Exception exe)
        {
            logger.LogError($"{exe.Message}: Inner Exception: {exe.InnerException}");
            return Result<List<PaymentMethodVM>>.Fail("Could not retrieve payment methods");
        }
    }

    public async Task<IResult<bool>> DeleteBillingInfo(string accountId, string billingInfoId)
    {
        try
        {
            // Success carries true only; any failure detail comes from response.Message.
            RemoveBillingInfoResponse response = await recurlyService.RemoveBillingInfo(accountId, billingInfoId);

            if (response.IsSuccessful)
            {
                return Result<bool>.Success(true);
            }
            else
            {
                return Result<bool>.Fail(response.Message);
            }
        }
        catch (Exception exe)
        {
            logger.LogError($"{exe.Message}: Inner Exception: {exe.InnerException}");
            return Result<bool>.Fail("Could not delete billing info");
        }
    }

    public async Task<IResult<bool>> MakeBillingInfoPrimary(string accountId, string billingInfoId)
    {
        try
        {
            // Success carries true only; any failure detail comes from response.Message.
            UpdateBillingInfoResponse response = await recurlyService.SetBillingInfoAsPrimaryPaymentMethod(accountId, billingInfoId);

            if (response.IsSuccessful)
            {
                return Result<bool>.Success(true);
            }
            else
            {
                return Result<bool>.Fail(response.Message);
            }
        }
        catch (Exception exe)
        {
            logger.LogError($"{exe.Message}: Inner Exception: {exe.InnerException}");
            return Result<bool>.Fail("Could not set billing info as primary payment method");
        }
    }

    public async Task<IResult<IEnumerable<PaymentTransactionVM>>> GetPaymentTransactions(string siteName, string accountId, DateTime beginDateTimeUtc, DateTime endDateTimeUtc)
    {
        try
        {
            List<PaymentTransactionVM> transactions = new();

            // Get transactions for recurly account
            GetTransactionsByTypeRequest request = new()
            {
                AccountId = accountId,
                BeginDateTimeUtc = beginDateTimeUtc,
                EndDateTimeUtc = endDateTimeUtc,
                FilterTransactionType = Recurly.Constants.FilterTransactionType.Payment
            };

            // Only payment transactions whose timestamps fall between the two UTC bounds are
            // requested.
            GetTransactionsResponse transactionResponse = await recurlyService.GetTransactionsByTransactionType(request);

            if (transactionResponse.IsSuccessful)
            {
                // Get invoices for transactions
                List<string> transactionInvoiceIds = transactionResponse.Transactions.Select(t => t.Invoice.Id).ToList();

                // All invoices are fetched in a single call using the ids collected from the
                // transactions.
                GetInvoicesResponse invoiceResponse = await recurlyService.GetInvoices(transactionInvoiceIds);
                // A failed invoice lookup does not fail the method; an empty list is used instead,
                // so each memo falls back to an empty string.
                List<Invoice> invoices = invoiceResponse.IsSuccessful ? invoiceResponse.Invoices : new();

                // The time zone is fetched once, before the loop, and applied to every
                // transaction.
                string timeZone = await siteProcessor.GetSiteTimeZone(siteName);

                foreach (Transaction transaction in transactionResponse.Transactions)
                {
                    // Map transaction to vm class
                    PaymentTransactionVM mappedTransaction = mapper.Map<PaymentTransactionVM>(transaction);

                    // Add memo to vm from invoice and adjust UTC date to local date from site
                    mappedTransaction.Memo = invoices?.FirstOrDefault(i => i.Id == transaction.Invoice.Id)
                        ?.LineItems?.FirstOrDefault()?.Description ?? string.Empty;
                    // The mapped value is treated as UTC and converted with the site's time zone
                    // name.
                    mappedTransaction.CreatedDateTime = TimeZoneUtility.GetLocalTimeFromUTC(mappedTransaction.CreatedDateTime, timeZone);

                    transactions.Add(mappedTransaction);
                }
                invoices = null;
            }
            else
            {
                return Result<List<PaymentTransactionVM>>.Fail(transactionResponse.Message);
            }

            return Result<List<PaymentTransactionVM>>.Success(transactions);
        }
        catch (Exception exe)
        {
            logger.LogError($"{exe.Message}: Inner Exception: {exe.InnerException}");
            return Result<List<PaymentTransactionVM>>.Fail("Could not retrieve payment transactions");
        }
    }

    public async Task<IResult<bool>> CreatePurchasePrePayment(CreatePurchasePrePaymentRequest request)
    {
        try
        {
            // On failure, Recurly's message goes only to the log, and the caller gets the generic
            // text.
            CreatePurchasesResponse response = await recurlyService.CreatePurchase(request);

            if (response.IsSuccessful)
            {
                return Result<bool>.Success(true);
            }
            else
            {
                logger.LogError("Could not post prepayment: " + response.Message);
                return Result<bool>.Fail("Could not post prepayment");
            }
        }
        catch (Exception exe)
        {
            logger.LogError($"{exe.Message}: Inner Exception: {exe.InnerException}");
            return Result<bool>.Fail("Could not create purchase transaction for prepayment.");
        }
    }

    public IResult<List<decimal>> GetPrePaymentAmountPresets()
    {
        // There is no try/catch here. If the section is absent, the binder yields null, which is
        // returned as Success, and binding errors reach the caller.
        return Result<List<decimal>>.Success(configuration.GetSection("PrePaymentAmountPresets").Get<List<decimal>>());
    }

    public IResult<List<decimal>> GetPrePaymentThresholdPresets()
    {
        // Behaves like the amount presets but reads the threshold section.
        return Result<List<decimal>>.Success(configuration.GetSection("PrePaymentThresholdPresets").Get<List<decimal>>());
    }

    public async Task<IResult<AccountCalculatedBalanceResponse>> GetCalculatedBalance(AccountCalculatedBalanceRequest request)
    {
        try
        {
            string recurlyAccountId = request.RecurlyAccountId;

            // Running total of package charges across every carrier and sub-client.
            decimal processingAmount = 0.0M;

            // Data is used directly, so a failed lookup that leaves it null will throw in the
            // loops below and end up in the catch.
            List<int> subClientIds = (await subClientProcessor.GetSubClientIdsUsingRecurlyAccountAsync(recurlyAccountId)).Data;

            GetAccountBalanceResponse response = await recurlyService.GetAccountBalanceResponseAsync(recurlyAccountId);

            if (!response.IsSuccessful)
            {
                return Result<AccountCalculatedBalanceResponse>.Fail($"Failed to retrieve account information for Recurly account {recurlyAccountId}");
            }

            // The Recurly amount is negated to give the customer balance; for example, an Amount
            // of -250 gives 250.
            decimal customerBalance = -response.Amount;

            // For each carrier, the processed date of the latest line item across all the
            // account's sub-clients is found first. Each sub-client's package charge sum for that
            // carrier and date is then added to the total.
            foreach (var carrier in CarrierConstants.ValidPackageCarriers)
            {
                GetLineItemResponse lineItemResponse = await lineItemProcessor.GetMostRecentLineItemForRecurlyAccount(new GetLatestProcessedDateForRecurlyAccountRequest
                {
                    SubClientIds = subClientIds,
                    Carrier = carrier
                });

                // The same date is used for every sub-client of this carrier.
                DateTime dateToUse = lineItemResponse.ProcessedDateUtc;

                foreach (int subClientId in subClientIds)
                {
                    // Package charges are awaited one at a time per sub-client; with no
                    // sub-clients nothing is added and processingAmount stays 0.
                    processingAmount += await packageProcessor.GetPackageProcessedSystemChargeSum(subClientId, carrier, dateToUse);
                }
            }

            // Worked example: a customer balance of 250 with charges of 40 and 35 gives 250 - 75 =
            // 175.
            return Result<AccountCalculatedBalanceResponse>.Success(new AccountCalculatedBalanceResponse
            {
                CalculatedBalance = customerBalance - processingAmount
            });
        }
        catch (Exception e)
        {
            // The Recurly account id is included in both the log entry and the failure message so
            // the failing account can be identified.
            logger.LogError($"Could not retrieve balance for Recurly account {request.RecurlyAccountId}: {e.Message}: {e.InnerException}");
            return Result<AccountCalculatedBalanceResponse>.Fail($"Could not retrieve balance for Recurly account {request.RecurlyAccountId}");
        }
    }

    public IResult<decimal> GetCreditCardFeePercentage()
    {
        try
        {
            // If the key is missing, zero is returned as Success.
            return Result<decimal>.Success(configuration.GetValue<decimal>("CreditCardFeePercentage", decimal.Zero));
        }
        catch (Exception exe)
        {
            logger.LogError($"{exe.Message}: Inner Exception: {exe.InnerException}");
            return Result<decimal>.Fail("Unable to retrieve credit card fee percentage");
        }
    }

    public IResult<string> GetCreditCardFeeAccountingCode()
    {
        try
        {
            // If the key is missing, the default is returned as Success.
            return Result<string>.Success(configuration.GetValue<string>("CreditCardFeeAccountingCode", string.Empty));
        }
        catch (Exception exe)
        {
            logger.LogError($"{exe.Message}: Inner Exception: {exe.InnerException}");
            return Result<string>.Fail("Unable to retrieve credit card fee accounting code");
        }
    }

    public async Task<IResult<bool>> CreateCharge(CreateChargeRequest request)
    {
        try
        {
            // Success carries only true; when Recurly reports failure, its message is passed
            // straight to the caller.
            CreateChargeResponse response = await recurlyService.CreateCharge(request);

            if (response.IsSuccessful)
            {
                return Result<bool>.Success(true);
            }
            else
            {
                return Result<bool>.Fail(response.Message);
            }
        }
        catch (Exception exe)
        {
            logger.LogError($"{exe.Message}: Inner Exception: {exe.InnerException}");
            return Result<bool>.Fail("Unable to create charge");
        }
    }
}

/*
 * Fronts the billing service for payments under Financial/{action}: each action hands its
 * arguments to the injected IFinancialProcessor and returns the result. Most results go out as a
 * 200 body, but the two billing-info changes map a failure to 400. The transaction list parses its
 * date texts here before the call. The key, preset and fee actions are synchronous because the
 * processor returns those values without awaiting.
 */
using System.Globalization;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Web.Domain.Interfaces;
using DaldeZoCore.RecurlyExtensions.Models;

namespace ParcelPrep.Web.Server.Controllers
{
    /// <summary>
    /// Payment methods, payment transactions, prepayments, charges and their settings, through the
    /// billing service.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("Financial/[action]")]
    public class FinancialController : ControllerBase
    {
        private readonly IFinancialProcessor financialProcessor;

        public FinancialController(IFinancialProcessor financialProcessor)
        {
            this.financialProcessor = financialProcessor;
        }

        [HttpPost]
        public IActionResult GetPublicApiKey()
        {
            // A POST that takes no body; the value comes from the processor's GetPublicApiKey with
            // no arguments and no await.
            return this.Ok((object)this.financialProcessor.GetPublicApiKey());
        }

        [HttpPost]
        public async Task<IActionResult> CreateBillingInfo(CreateBillingInfoRequest request)
        {
            // The request body is passed on whole, and the processor's answer is returned as the
            // 200 body.
            return this.Ok((object)await this.financialProcessor.CreateBillingInfo(request));
        }

        [HttpGet]
        public async Task<IActionResult> GetBillingInfos(string accountId)
        {
            // accountId, from the query string, selects the account whose billing infos are
            // listed.
            return this.Ok((object)await this.financialProcessor.GetBillingInfos(accountId));
        }

        /// <summary>
        /// The client reads only the status, so a failure is answered 400.
        /// </summary>
        [HttpDelete]
        public async Task<IActionResult> DeleteBillingInfo(string accountId, string billingInfoId)
        {
            var result = await this.financialProcessor.DeleteBillingInfo(accountId, billingInfoId);
            // Succeeded picks the status, but the same result object is the body either way, so
            // its messages still reach the caller on a 400.
            return result.Succeeded ? this.Ok((object)result) : this.BadRequest((object)result);
        }

        /// <summary>
        /// The client reads only the status, so a failure is answered 400.
        /// </summary>
        [HttpPatch]
        public async Task<IActionResult> MakeBillingInfoPrimary(string accountId, string billingInfoId)
        {
            var result = await this.financialProcessor.MakeBillingInfoPrimary(accountId, billingInfoId);
            // Same mapping as DeleteBillingInfo, with both ids taken from the query string of a
            // PATCH.
            return result.Succeeded ? this.Ok((object)result) : this.BadRequest((object)result);
        }

        /// <summary>
        /// The dates arrive as the invariant culture's text.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> GetPaymentTransactions(string siteName, string accountId, string startDateTimeUtc, string endDateTimeUtc)
        {
            // Both bounds go through ParseDate before the call, so a text that no culture accepts
            // throws before the processor runs.
            return this.Ok((object)await this.financialProcessor.GetPaymentTransactions(siteName, accountId, ParseDate(startDateTimeUtc), ParseDate(endDateTimeUtc)));
        }

        [HttpPost]
        public async Task<IActionResult> CreatePurchasePrePayment(CreatePurchasePrePaymentRequest request)
        {
            return this.Ok((object)await this.financialProcessor.CreatePurchasePrePayment(request));
        }

        [HttpGet]
        public IActionResult GetPrePaymentAmountPresets()
        {
            // The presets come from the processor synchronously and need no request input.
            return this.Ok((object)this.financialProcessor.GetPrePaymentAmountPresets());
        }

        [HttpGet]
        public IActionResult GetPrePaymentThresholdPresets()
        {
            return this.Ok((object)this.financialProcessor.GetPrePaymentThresholdPresets());
        }

        [HttpGet]
        public IActionResult GetCreditCardFeePercentage()
        {
            return this.Ok((object)this.financialProcessor.GetCreditCardFeePercentage());
        }

        [HttpGet]
        public IActionResult GetCreditCardFeeAccountingCode()
        {
            return this.Ok((object)this.financialProcessor.GetCreditCardFeeAccountingCode());
        }

        [HttpPost]
        public async Task<IActionResult> CreateCharge(CreateChargeRequest request)
        {
            // The charge request body is forwarded whole, and the result comes back with status
            // 200.
            return this.Ok((object)await this.financialProcessor.CreateCharge(request));
        }

        private static DateTime ParseDate(string value)
        {
            // The invariant culture is tried first, then the current culture. When both refuse the
            // text, DateTime.Parse throws FormatException, and a null value throws
            // ArgumentNullException.
            return DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : DateTime.Parse(value, CultureInfo.CurrentCulture);
        }
    }
}

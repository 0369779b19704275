/*
 * Computes an account's calculated balance by combining the billing-service balance with system
 * charges for packages and pickups. It reads the account's sub-client ids and the current Recurly
 * balance, negating the balance amount. For each valid package carrier it finds the latest
 * line-item processed date across those sub-clients, then adds up every sub-client's package and
 * pickup system charges from that date. Any exception, or a failed balance lookup, returns a
 * failure result.
 */
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.Account;
using DaldeZoCore.Common.Models;
using DaldeZoCore.RecurlyExtensions.Interfaces;
using static DaldeZoCore.ParcelPrepExtensions.Constants.CarrierConstants;

namespace ParcelPrep.Web.Domain.Processor;

public class AccountProcessor : IAccountProcessor
{
    private readonly ILineItemProcessor lineItemProcessor;
    private readonly ILogger<AccountProcessor> logger;
    private readonly IPackageProcessor packageProcessor;
    private readonly IRecurlyService recurlyService;
    private readonly ISubClientProcessor subClientProcessor;
    private readonly IPickupRepository pickupRepository;

    public AccountProcessor(
        ILineItemProcessor lineItemProcessor,
        ILogger<AccountProcessor> logger,
        IPackageProcessor packageProcessor,
        IRecurlyService recurlyService,
        ISubClientProcessor subClientProcessor,
        IPickupRepository pickupRepository)
    {
        this.lineItemProcessor = lineItemProcessor;
        this.logger = logger;
        this.packageProcessor = packageProcessor;
        this.recurlyService = recurlyService;
        this.subClientProcessor = subClientProcessor;
        this.pickupRepository = pickupRepository;
    }

    #region AccountReview
	public async Task<IResult<AccountCalculatedBalanceResponse>> GetCalculatedBalance(AccountCalculatedBalanceRequest request)
	{
		try
		{
			var recurlyAccountId = request.RecurlyAccountId;
			// Running total shared across every carrier and sub-client iteration; it is reset only
			// per call.
			var processingAmount = 0.0m;

			var subClientsResult = await subClientProcessor.GetSubClientIdsUsingRecurlyAccountAsync(recurlyAccountId);

			var subClientIds = subClientsResult.Data;

			var getBalanceResponse = await recurlyService.GetAccountBalanceResponseAsync(recurlyAccountId);

			if (!getBalanceResponse.IsSuccessful)
			{
				return Result<AccountCalculatedBalanceResponse>.Fail($"Failed to retrieve account information for Recurly account {recurlyAccountId}");
			}

			// Negates the Recurly amount, so a reported amount of 120.00 becomes -120.00 here.
			var customerBalance = decimal.Negate(getBalanceResponse.Amount);

			foreach (var carrier in ValidPackageCarriers)
			{
				// One date lookup per carrier covers all sub-clients together, so every sub-client
				// of that carrier uses the same cutoff date.
				var response = await this.lineItemProcessor.GetMostRecentLineItemForRecurlyAccount(new GetLatestProcessedDateForRecurlyAccountRequest
				{
					SubClientIds = subClientIds,
					Carrier = carrier
				});

				var dateToUse = response.ProcessedDateUtc;

				foreach (var subClientId in subClientIds)
				{
					processingAmount += await this.packageProcessor.GetPackageProcessedSystemChargeSum(subClientId, carrier, dateToUse);

					processingAmount += await this.pickupRepository.GetPickupSystemCharge(subClientId, carrier, dateToUse);
				}
			}

			return Result<AccountCalculatedBalanceResponse>.Success(new AccountCalculatedBalanceResponse
			{
				CalculatedBalance = customerBalance - processingAmount
			});
		}
		catch (Exception ex)
		{
			// Any exception raised in the try block, from the sub-client lookup onward, ends here
			// and becomes a Fail result instead of propagating.
			logger.LogError($"Could not retrieve balance for Recurly account {request.RecurlyAccountId}: {ex.Message}: {ex.InnerException}");

			return Result<AccountCalculatedBalanceResponse>.Fail($"Could not retrieve balance for Recurly account {request.RecurlyAccountId}");
		}
	}
    #endregion AccountReview
}

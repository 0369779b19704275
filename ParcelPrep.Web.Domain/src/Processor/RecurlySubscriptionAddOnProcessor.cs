/*
 * Wraps Recurly billing lookups and the stored subscription add-on records behind result objects.
 * Account and subscription queries go straight to the Recurly service. Add-on records for a
 * sub-client are read from the repository or upserted into it, with AutoMapper converting between
 * the stored model and the view model in both directions. Each public method catches any
 * exception, logs it and returns a failed result with a fixed message instead of throwing, so
 * callers must check the result rather than expect exceptions.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;
using DaldeZoCore.Common.Models;
using DaldeZoCore.RecurlyExtensions.Interfaces;
using DaldeZoCore.RecurlyExtensions.Models;

namespace ParcelPrep.Web.Domain.Processor;
public class RecurlySubscriptionAddOnProcessor : IRecurlySubscriptionAddOnProcessor
{
    private readonly ILogger<RecurlySubscriptionAddOnProcessor> logger;
    private readonly IMapper mapper;
    private readonly IRecurlySubscriptionAddOnRepository recurlySubscriptionAddOnRepository;
    private readonly IRecurlyService recurlyService;

    public RecurlySubscriptionAddOnProcessor(ILogger<RecurlySubscriptionAddOnProcessor> logger,
        IMapper mapper,
        IRecurlySubscriptionAddOnRepository recurlySubscriptionAddOnRepository,
        IRecurlyService recurlyService)
    {
        this.logger = logger;
        this.mapper = mapper;
        this.recurlySubscriptionAddOnRepository = recurlySubscriptionAddOnRepository;
        this.recurlyService = recurlyService;
    }

    /// <summary>
    /// Materialises the matching accounts into a list. An exception from the service lands in the
    /// catch block, and so does a null Accounts collection, because ToList throws on null.
    /// </summary>
    public async Task<IResult<List<RecurlyAccount>>> GetRecurlyAccounts(string email)
    {
        try
        {
            var recurlyAccounts = await recurlyService.GetAccountsByEmail(email);

            return Result<List<RecurlyAccount>>.Success(recurlyAccounts.Accounts.ToList());
        }
        catch (Exception ex)
        {
            // Only the message and the inner exception's text are logged as a plain string. The
            // outer exception object is not passed to the logger, so its stack trace is not
            // recorded; the same pattern repeats in every method below.
            logger.LogError($"{ex.Message}: Inner Exception: {ex.InnerException}");

            return Result<List<RecurlyAccount>>.Fail("Could not retrieve recurly accounts");
        }
    }

    /// <summary>
    /// The result carries only the AddOns list of the subscriptions response, handed over as the
    /// same list reference. A null response ends in the failed result, but a null AddOns list is
    /// still returned as a success.
    /// </summary>
    public async Task<IResult<List<RecurlyAddOn>>> GetRecurlyAccountSubscriptions(string accountId)
    {
        try
        {
            var subscriptionsResponse = await recurlyService.GetAccountSubscriptions(accountId);

            return Result<List<RecurlyAddOn>>.Success(subscriptionsResponse.AddOns);
        }
        catch (Exception ex)
        {
            logger.LogError($"{ex.Message}: Inner Exception: {ex.InnerException}");

            return Result<List<RecurlyAddOn>>.Fail("Could not retrieve recurly accounts add ons");
        }
    }

    /// <summary>
    /// Maps every repository entity for the sub-client into a list of view models, exposed to the
    /// caller as IEnumerable.
    /// </summary>
    public async Task<IResult<IEnumerable<RecurlySubscriptionAddOnVM>>> GetRecurlySubscriptionAddOnsForSubClient(int subClientId)
    {
        try
        {
            var recurlySubscriptionAddOns = await recurlySubscriptionAddOnRepository.GetRecurlySubscriptionAddOnsForSubClient(subClientId);

            return Result<IEnumerable<RecurlySubscriptionAddOnVM>>.Success(
                mapper.Map<List<RecurlySubscriptionAddOnVM>>(recurlySubscriptionAddOns)
            );
        }
        catch (Exception ex)
        {
            logger.LogError($"{ex.Message}: Inner Exception: {ex.InnerException}");

            return Result<IEnumerable<RecurlySubscriptionAddOnVM>>.Fail("Could not retrieve recurly subscription add ons");
        }
    }

    /// <summary>
    /// Fetches the add-on of the given type for the sub-client and maps it. There is no null check
    /// here, so the success result holds whatever the mapper produces from the repository's value.
    /// </summary>
    public async Task<IResult<RecurlySubscriptionAddOnVM>> GetRecurlySubscriptionAddOnForSubClientByType(int subClientId, string subscriptionAddOnType)
    {
        try
        {
            var recurlySubscriptionAddOn = await recurlySubscriptionAddOnRepository
                .GetSubClientRecurlySubscriptionAddOnByType(subClientId, subscriptionAddOnType);

            return Result<RecurlySubscriptionAddOnVM>.Success(
                mapper.Map<RecurlySubscriptionAddOnVM>(recurlySubscriptionAddOn)
            );
        }
        catch (Exception ex)
        {
            logger.LogError($"{ex.Message}: Inner Exception: {ex.InnerException}");

            return Result<RecurlySubscriptionAddOnVM>.Fail("Could not retrieve recurly subscription add on");
        }
    }

    /// <summary>
    /// Maps the view models back to stored entities and hands the whole list to one repository
    /// upsert call. The same success message is returned however many items were passed.
    /// </summary>
    public async Task<IResult> AddRecurlySubscriptionAddOns(IEnumerable<RecurlySubscriptionAddOnVM> recurlySubscriptionAddOnVMs)
    {
        try
        {
            var recurlySubscriptionAddOns =
                mapper.Map<List<RecurlySubscriptionAddOn>>(recurlySubscriptionAddOnVMs);
            
            await recurlySubscriptionAddOnRepository.UpsertRecurlySubscriptionAddOns(recurlySubscriptionAddOns);

            return Result.Success("Updated recurly subscription add on");
        }
        catch (Exception ex)
        {
            logger.LogError($"{ex.Message}: Inner Exception: {ex.InnerException}");

            return Result.Fail("Could not update recurly subscription add ons");
        }
    }
}

/*
 * Reads and writes MIS integration associations, which link a sub-client to an integration type
 * and an API user name. Each public method first turns a sub-client name into a numeric id through
 * the sub-client processor, then queries or writes the repository, mapping entities to view models
 * with AutoMapper where it returns data. Errors come back as Result values rather than exceptions:
 * any exception is logged and becomes a failed result with a fixed message.
 */
namespace ParcelPrep.Web.Domain.Processor;

using AutoMapper;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models.OrderIntegrations;
using DaldeZoCore.Common.Models;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

public class MisIntegrationAssociationProcessor : IMisIntegrationAssociationProcessor
{
    private ILogger<MisIntegrationAssociationProcessor> logger;
    private readonly IMapper mapper;
    private IMisIntegrationAssociationRepository repository;
    private ISubClientProcessor subClientProcessor;

    /// <summary>
    /// All four collaborators come in through the constructor; besides these the class holds no
    /// state, so one call never depends on the outcome of another.
    /// </summary>
    public MisIntegrationAssociationProcessor(ILogger<MisIntegrationAssociationProcessor> logger,
        IMapper mapper,
        IMisIntegrationAssociationRepository repository,
        ISubClientProcessor subClientProcessor)
    {
        this.logger = logger;
        this.mapper = mapper;
        this.repository = repository;
        this.subClientProcessor = subClientProcessor;
    }

    public async Task<IResult<List<MisIntegrationAssociationVM>>> GetSharedMisIntegrationAssociationsForSubClient(string subClientName, IntegrationType integrationType)
    {
        try
        {
            var idResult = await subClientProcessor.GetSubClientIdFromName(subClientName);
            // Unlike the other two methods, an unresolved name is not rejected here; the
            // repository is queried with sub-client id 0 and whatever it returns is mapped and
            // reported as success.
            var subClientId = idResult.Succeeded ? idResult.Data : 0;

            var associations = await repository.GetSharedMisIntegrationAssociationsForSubClient(subClientId, integrationType);

            return Result<List<MisIntegrationAssociationVM>>.Success(mapper.Map<List<MisIntegrationAssociationVM>>(associations));
        }
        catch(Exception ex)
        {
            // The log entry carries the full exception plus its message and any inner exception,
            // while the caller only gets the generic failure text below.
            logger.LogError(ex, $"{nameof(GetSharedMisIntegrationAssociationsForSubClient)} failed: Exception: {ex.Message}" + (ex.InnerException != null ? $", Inner Exception: {ex.InnerException}" : string.Empty));
            return Result<List<MisIntegrationAssociationVM>>.Fail("Failed to retrieve mis integration association.");
        }
    }

    public async Task<IResult<bool>> AddMistIntegrationAssociation(MisIntegrationAssociationVM misIntegrationAssociationVM)
    {
        int subClientId;
        try
        {
            var idResult = await subClientProcessor.GetSubClientIdFromName(misIntegrationAssociationVM.SubClientName);
            // An unresolved name also becomes 0 here, and is then reported as a failure so that no
            // association is updated or inserted under FkSubClientId 0.
            subClientId = idResult.Succeeded ? idResult.Data : 0;

            if (subClientId == 0)
            {
                return Result<bool>.Fail("Failed to add mis integration association for subclient " + misIntegrationAssociationVM.SubClientName);
            }

            // Associations are keyed on the pair (sub-client id, integration type), so this call
            // acts as an upsert; if several rows share the pair, only the first one returned is
            // touched.
            var existingMisIntegrationAssociation = (await repository.QueryAsync(x => x.FkSubClientId == subClientId && x.IntegrationType == misIntegrationAssociationVM.IntegrationType)).FirstOrDefault();

            if (existingMisIntegrationAssociation != null)
            {
                // Only ApiUserName is overwritten on an existing row; the sub-client and
                // integration type already match the lookup, so there is nothing else to change.
                existingMisIntegrationAssociation.ApiUserName = misIntegrationAssociationVM.ApiUserName;

                var updateResult = await repository.UpdateAsync(existingMisIntegrationAssociation);

                // Success is judged only by UpdateAsync returning a non-null value; the returned
                // entity itself is not passed back to the caller.
                return updateResult != null ? Result<bool>.Success(true) : Result<bool>.Fail("Failed to update mis integration association");
            }

            var newMisIntegrationAssociation = new MisIntegrationAssociation()
            {
                ApiUserName = misIntegrationAssociationVM.ApiUserName,
                IntegrationType = misIntegrationAssociationVM.IntegrationType,
                FkSubClientId = subClientId,
            };

            // The new row is built by hand rather than through the mapper, so FkSubClientId comes
            // from the resolved id and not from anything on the view model.
            var result = await repository.InsertAsync(newMisIntegrationAssociation);

            return result != null ? Result<bool>.Success(true) : Result<bool>.Fail("Failed to insert mis integration association");
        }
        catch (Exception ex)
        {
            logger.LogError(ex, $"{nameof(AddMistIntegrationAssociation)} failed: Exception: {ex.Message}" + (ex.InnerException != null ? $", Inner Exception: {ex.InnerException}" : string.Empty));
            return Result<bool>.Fail("Failed to add mis integration association.");
        }
    }

    public async Task<IResult<MisIntegrationAssociationVM>> GetMisIntegrationAssociationForSubClient(string subClientName, IntegrationType integrationType)
    {
        int subClientId;
        try
        {
            var idResult = await subClientProcessor.GetSubClientIdFromName(subClientName);
            subClientId = idResult.Succeeded ? idResult.Data : 0;

            // As in AddMistIntegrationAssociation, an unknown sub-client fails here instead of
            // querying with id 0.
            if (subClientId == 0)
            {
                return Result<MisIntegrationAssociationVM>.Fail("Failed to retrieve mis integration associations for subclient " + subClientName);
            }

            // When no row matches, FirstOrDefault yields null, and that null is passed to the
            // mapper while the result is still reported as a success, so callers must check Data
            // as well as Succeeded.
            var mis = (await repository.QueryAsync(x => x.FkSubClientId == subClientId && x.IntegrationType == integrationType)).FirstOrDefault();

            return Result<MisIntegrationAssociationVM>.Success(mapper.Map<MisIntegrationAssociationVM>(mis));
        }
        catch (Exception ex)
        {
            logger.LogError(ex, $"{nameof(GetMisIntegrationAssociationForSubClient)} failed: Exception: {ex.Message}" + (ex.InnerException != null ? $", Inner Exception: {ex.InnerException}" : string.Empty));
            return Result<MisIntegrationAssociationVM>.Fail("Failed to retrieve mis integration association.");
        }
    }
}

using AutoMapper;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models.IntegrationConfiguration;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Common.Utilities;

namespace ParcelPrep.Web.Domain.Processor
{
    /// <summary>
    /// Applies a subclient's edited field mappings row by row, and reads them back by integration
    /// type.
    /// </summary>
    public class IntegrationFieldMappingProcessor : IIntegrationFieldMappingProcessor
    {
        private readonly IIntegrationFieldMappingRepository repository;

        private readonly ILogger<IntegrationFieldMappingProcessor> logger;

        private readonly IMapper mapper;

        private readonly ISubClientProcessor subClientProcessor;

        public IntegrationFieldMappingProcessor(
            IIntegrationFieldMappingRepository repository,
            ILogger<IntegrationFieldMappingProcessor> logger,
            IMapper mapper,
            ISubClientProcessor subClientProcessor)
        {
            this.repository = repository;
            this.logger = logger;
            this.mapper = mapper;
            this.subClientProcessor = subClientProcessor;
        }

        public async Task<IResult<BaseResponse>> SetIntegrationFieldMappings(SetIntegrationFieldMappingsRequest request)
        {
            try
            {
                // If the name does not resolve, the save stops here and a failure is returned.
                var subClientIdResult = await this.subClientProcessor.GetSubClientIdFromName(request.SubClientName);
                if (!subClientIdResult.Succeeded)
                {
                    return Result<BaseResponse>.Fail("Failed to update configuration");
                }
                int subClientId = subClientIdResult.Succeeded ? subClientIdResult.Data : 0;

                // - Deleting a mapping is implemented as setting SourceProperty to blank but leaving Id to the mapping in question
                // - Adding a new mapping is implemented by adding a new mapping with Id as 0
                // - It is unnecessary to process a mapping where SourceProperty is blank and Id is 0
                foreach (var mapping in request.FieldMappings)
                {
                    // The mapped entity is built before the ownership check, so it is discarded
                    // for skipped rows.
                    var integrationFieldMapping = this.mapper.Map<IntegrationFieldMapping>(mapping);
                    integrationFieldMapping.FkSubClientId = subClientId;

                    // A non-zero Id must be among the rows stored for this subclient and the
                    // mapping's own IntegrationType. Otherwise one subclient could delete or
                    // overwrite another's rows by Id. Rows with Id 0 skip this check because they
                    // are only inserted.
                    if (mapping.Id != 0 && !await this.BelongsToSubClient(subClientId, mapping))
                    {
                        continue; // skip mapping whose Id is not one of this subclient's mappings
                    }

                    // Order matters across these branches. A row with an Id is always deleted
                    // first, and is re-inserted only when it still has a SourceProperty.
                    if (StringUtility.HasNoValue(mapping.SourceProperty) && mapping.Id != 0)
                    {
                        await this.repository.DeleteAsync(mapping.Id); // delete mapping in which SourceProperty is blank and Id is non-zero
                    }
                    else if (StringUtility.HasValue(mapping.SourceProperty) && mapping.Id != 0)
                    {
                        // A replace is a delete followed by an insert. If the insert throws, the
                        // old row is already gone, and because rows are processed one at a time,
                        // earlier rows stay changed.
                        await this.repository.DeleteAsync(mapping.Id); // replace mapping in which SourceProperty is populated and Id is non-zero
                        integrationFieldMapping.Id = 0; // set this to zero to circumvent InsertAsync exception due to writing to an identity column
                        await this.repository.InsertAsync(integrationFieldMapping);
                    }
                    else if (StringUtility.HasValue(mapping.SourceProperty) && mapping.Id == 0)
                    {
                        await this.repository.InsertAsync(integrationFieldMapping); // add new mapping in which SourceProperty is populated and Id is zero
                    }
                }

                // Success is reported even when every row was skipped.
                return Result<BaseResponse>.Success(new BaseResponse { IsSuccessful = true, Message = string.Empty });
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"{nameof(SetIntegrationFieldMappings)} failed: Message: {ex.Message} | Inner Exception: {ex.InnerException}");
                return await Task.FromResult(Result<BaseResponse>.Fail("Failed to update configuration"));
            }
        }

        public async Task<IResult<GetIntegrationFieldMappingsResponse>> GetIntegrationFieldMappings(GetIntegrationFieldMappingsRequest request)
        {
            try
            {
                var subClientIdResult = await this.subClientProcessor.GetSubClientIdFromName(request.SubClientName);
                // An unresolved name queries with subClientId 0, which returns whatever rows are
                // stored under 0, possibly none, rather than a failure.
                int subClientId = subClientIdResult.Succeeded ? subClientIdResult.Data : 0;
                var fieldMappings = await this.repository.GetIntegrationFieldMappingsBySubclientIdAndIntegrationType(subClientId, request.IntegrationType);
                var mappedFieldMappings = this.mapper.Map<List<IntegrationFieldMappingVM>>(fieldMappings);

                return Result<GetIntegrationFieldMappingsResponse>.Success(new GetIntegrationFieldMappingsResponse { IsSuccessful = true, Message = string.Empty, FieldMappings = mappedFieldMappings });
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"{nameof(GetIntegrationFieldMappings)} failed: Message: {ex.Message} | Inner Exception: {ex.InnerException}");
                return Result<GetIntegrationFieldMappingsResponse>.Fail("Unable to retrieve Integration Field Mappings.");
            }
        }

        /// <summary>
        /// This runs a repository query for every row that has an Id. A null result counts as "not
        /// owned", so the row is skipped.
        /// </summary>
        private async Task<bool> BelongsToSubClient(int subClientId, IntegrationFieldMappingVM mapping)
        {
            var existingMappings = await this.repository.GetIntegrationFieldMappingsBySubclientIdAndIntegrationType(subClientId, mapping.IntegrationType);
            return existingMappings != null && existingMappings.Any(m => m.Id == mapping.Id);
        }
    }
}

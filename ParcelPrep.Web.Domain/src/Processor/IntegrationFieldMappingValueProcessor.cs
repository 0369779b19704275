/*
 * Builds the list of field-mapping values for one order. It loads the integration field mappings
 * for the request's sub-client and integration type, then handles each mapping in turn: a value
 * already stored for that mapping and order is returned as is. If there is none and the
 * integration type is Undefined, the value is pulled from the order's PrintSmith Vision invoice,
 * trimmed to 50 characters, stored, and returned. Stored values are read first on later calls, so
 * the remote fetch happens only while a mapping has no stored value. Any exception is logged and
 * turned into the same failure result used when the mappings cannot be loaded.
 */
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models.IntegrationConfiguration;
using ParcelPrep.Web.Domain.Models.Orders;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Common.Utilities;
using DaldeZoCore.Integrations.Interfaces;
using DaldeZoCore.Integrations.Models.PrintSmithVision.Request;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

namespace ParcelPrep.Web.Domain.Processor
{
    /// <summary>
    /// Keeps no state between calls beyond the injected collaborators, so each call works only from
    /// the request and what the repository and remote services return.
    /// </summary>
    public class IntegrationFieldMappingValueProcessor : IIntegrationFieldMappingValueProcessor
    {
        private readonly IIntegrationConnectionProcessor integrationConnectionProcessor;
        private readonly IIntegrationFieldMappingProcessor integrationFieldMappingProcessor;
        private readonly IIntegrationFieldMappingValueRepository repository;
        private readonly ILogger<IntegrationFieldMappingValueProcessor> logger;
        private readonly IOrderProcessor orderProcessor;
        private readonly IPrintSmithVisionApiClient printSmithVisionApiClient;
        private readonly ISubClientProcessor subClientProcessor;

        public IntegrationFieldMappingValueProcessor(
            IIntegrationConnectionProcessor integrationConnectionProcessor,
            IIntegrationFieldMappingProcessor integrationFieldMappingProcessor,
            IIntegrationFieldMappingValueRepository repository,
            ILogger<IntegrationFieldMappingValueProcessor> logger,
            IOrderProcessor orderProcessor,
            IPrintSmithVisionApiClient printSmithVisionApiClient,
            ISubClientProcessor subClientProcessor)
        {
            this.integrationConnectionProcessor = integrationConnectionProcessor;
            this.integrationFieldMappingProcessor = integrationFieldMappingProcessor;
            this.repository = repository;
            this.logger = logger;
            this.orderProcessor = orderProcessor;
            this.printSmithVisionApiClient = printSmithVisionApiClient;
            this.subClientProcessor = subClientProcessor;
        }

        /// <summary>
        /// Returns one entry per mapping that yields a value, with the mapping's destination
        /// property and the resolved source value. Mappings that yield nothing are left out rather
        /// than sent back as empty entries.
        /// </summary>
        public async Task<IResult<GetIntegrationFieldMappingValueResponse>> GetFieldMappingValues(GetFieldMappingValueRequest request)
        {
            try
            {
                var fieldMappingsResult = await integrationFieldMappingProcessor.GetIntegrationFieldMappings(new GetIntegrationFieldMappingsRequest
                {
                    SubClientName = request.SubClientName,
                    IntegrationType = request.IntegrationType
                });

                // Fails when the call itself fails or when it succeeds but reports the mapping
                // lookup as unsuccessful. Both cases give the same message.
                if (!fieldMappingsResult.Succeeded || (fieldMappingsResult.Succeeded && !fieldMappingsResult.Data.IsSuccessful))
                {
                    return Result<GetIntegrationFieldMappingValueResponse>.Fail("Unable to retrieve Integration Field Mapping Values.");
                }

                var fieldMappingValues = new List<IntegrationFieldMappingValueVM>();

                // When no mappings are configured, the loop does nothing and the method still
                // returns success with an empty list.
                foreach (var fieldMapping in fieldMappingsResult.Data.FieldMappings)
                {
                    // Looks up by mapping id and order id together. If several rows match, only
                    // the first one returned is used.
                    var existingValueResult = await repository.QueryAsync(fmv => fmv.FkIntegrationFieldMappingId == fieldMapping.Id && fmv.FkOrderId == request.OrderId);

                    var existingValue = existingValueResult.FirstOrDefault();

                    if (existingValue != null)
                    {
                        var fieldMappingValue = new IntegrationFieldMappingValueVM
                        {
                            Destination = fieldMapping.DestinationProperty,
                            Source = existingValue.Value
                        };

                        fieldMappingValues.Add(fieldMappingValue);
                    }
                    else
                    {
                        // The invoice fallback runs only for the Undefined integration type. For
                        // any other type, a mapping with no stored value adds nothing to the
                        // result.
                        if (request.IntegrationType == IntegrationType.Undefined)
                        {
                            // Get connection info
                            var connectionResult = await integrationConnectionProcessor.GetConnections(request.SubClientName);

                            if (connectionResult.Succeeded)
                            {
                                var data = connectionResult.Data;

                                // Takes the first connection whose type is exactly "Psv". If there
                                // is none, this mapping is skipped without an error.
                                var connection = data.FirstOrDefault(c => c.Type == "Psv");

                                if (connection != null)
                                {
                                    // Get Order
                                    var orderResult = await orderProcessor.GetByIdAsync(new OrderRequest
                                    {
                                        Id = request.OrderId
                                    });

                                    // The order's IntegrationRecordId is used as the invoice id,
                                    // so it must be present and non-zero. It is cast to int for
                                    // the invoice request.
                                    if (orderResult.Succeeded && orderResult.Data.IsSuccessful && orderResult.Data.Order.IntegrationRecordId is not null and not 0)
                                    {
                                        // Get the value from PrintSmithVision
                                        var psvInvoice = await printSmithVisionApiClient.GetInvoice(new PsvGetInvoiceRequest
                                        {
                                            BaseUrl = request.BaseUrl,
                                            ApiUserName = connection.OAuthClientId,
                                            ApiUserPassword = connection.OAuthSecret,
                                            InvoiceId = (int)orderResult.Data.Order.IntegrationRecordId
                                        });

                                        if (psvInvoice.IsSuccessful)
                                        {
                                            var invoice = psvInvoice.Invoice;

                                            // Matches the mapping's source property name against
                                            // the invoice fields it knows. Any other name gives an
                                            // empty string, so nothing is stored or returned for
                                            // it.
                                            var sourceValue = fieldMapping.SourceProperty switch
                                            {
                                                "InvoiceNumber" => invoice.InvoiceNumber,
                                                "ResaleNumber" => invoice.ResaleId,
                                                "PONumber" => invoice.CustomerPO,
                                                "SpecialInstructions" => invoice?.SpecialInstructions?.Instructions ?? string.Empty,
                                                _ => string.Empty
                                            };

                                            // The direct invoice fields can be null, so null is
                                            // turned into an empty string before the length check
                                            // and the Substring call.
                                            sourceValue = sourceValue ?? string.Empty;

                                            // Keeps at most 50 characters. For example, 72
                                            // characters of special instructions are cut to the
                                            // first 50, and that shortened text is what gets
                                            // stored.
                                            if (sourceValue.Length > 50)
                                            {
                                                sourceValue = sourceValue.Substring(0, 50);
                                            }

                                            // Only values that pass HasValue are stored. Empty
                                            // results are not saved, so later calls will try the
                                            // invoice again for them.
                                            if (sourceValue.HasValue())
                                            {
                                                // The order id stored here is the one from the
                                                // loaded order record, and the mapping id comes from
                                                // the current mapping.
                                                var insertResult = await repository.InsertAsync(new()
                                                {
                                                    Value = sourceValue,
                                                    FkOrderId = orderResult.Data.Order.Id,
                                                    FkIntegrationFieldMappingId = fieldMapping.Id
                                                });

                                                // The value is added to the response only when the
                                                // insert returns a record, so the response lists
                                                // only values that were saved.
                                                if (insertResult is not null)
                                                {
                                                    fieldMappingValues.Add(new IntegrationFieldMappingValueVM
                                                    {
                                                        Destination = fieldMapping.DestinationProperty,
                                                        Source = sourceValue
                                                    });
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Success is reported even when some or all mappings produced no value. Callers
                // can see which ones are missing only by their absent destinations.
                return Result<GetIntegrationFieldMappingValueResponse>.Success(new GetIntegrationFieldMappingValueResponse
                {
                    IsSuccessful = true,
                    Message = string.Empty,
                    FieldMappingValues = fieldMappingValues
                });
            }
            catch (Exception ex)
            {
                // Logs the exception together with its message and inner exception. The caller
                // gets only the generic failure message.
                logger.LogError(ex, $"{nameof(GetFieldMappingValues)} failed: Message: {ex.Message} | Inner Exception: {ex.InnerException}");
                return Result<GetIntegrationFieldMappingValueResponse>.Fail("Unable to retrieve Integration Field Mapping Values.");
            }
        }
    }
}

/*
 * Manages order shipment records for the web layer. Request view models are mapped to data
 * entities with AutoMapper, saved through the repository, and the outcome is wrapped in a Result;
 * exceptions are logged and returned as Fail rather than thrown, except in
 * ModifyOrderShipmentStatusAfterPackageDelete. Deletion is a soft delete that sets the status to
 * "DELETED", and the site and sub-client queries skip those rows. Shipping either queues a label
 * message or uploads a JSON file to blob storage, then moves the shipment through
 * SetOrderShipmentStatus, which also has the order status processor re-evaluate the parent order.
 * Weight and cost totals are recomputed from packages that have no "DELETED" event.
 */
using AutoMapper;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models.OrderShipments;
using System.ComponentModel.DataAnnotations;
using DaldeZoCore.AzureExtensions.Interfaces;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Common.Utilities;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;
using DaldeZoCore.ParcelPrepExtensions.Models.JsonDtos.OrderShipment;
using OrderShipment = ParcelPrep.Reports.Data.Models.OrderShipment;

namespace ParcelPrep.Web.Domain.Processor
{
    public class OrderShipmentProcessor : IOrderShipmentProcessor
    {
        /// <summary>
        /// Supplies the names of the label queue and the blob containers, read by key at each call
        /// rather than cached.
        /// </summary>
        private readonly IConfiguration configuration;
        private readonly IFileHelper fileHelper;
        private readonly ILogger<OrderShipmentProcessor> logger;
        private readonly IMapper mapper;
        private readonly IOrderShipmentRepository orderShipmentRepository;
        private readonly IOrderStatusProcessor orderStatusProcessor;
        private readonly IQueueHelper queueHelper;

        public OrderShipmentProcessor(IConfiguration configuration, 
                                      IFileHelper fileHelper,
                                      ILogger<OrderShipmentProcessor> logger, 
                                      IMapper mapper,
                                      IOrderShipmentRepository orderShipmentRepository,
                                      IOrderStatusProcessor orderStatusProcessor,
                                      IQueueHelper queueHelper)
        {
            this.configuration = configuration;
            this.fileHelper = fileHelper;
            this.logger = logger;
            this.orderShipmentRepository = orderShipmentRepository;
            this.mapper = mapper;
            this.orderStatusProcessor = orderStatusProcessor;
            this.queueHelper = queueHelper;
        }

        /// <summary>
        /// Inserts a new record built from request.OrderShipment. Its body is the same as
        /// CreateAsync. The Result is Success whenever no exception occurs, so callers must also
        /// read response.IsSuccessful, which is true only when the repository returned an entity
        /// with a positive Id.
        /// </summary>
        public async Task<IResult<OrderShipmentResponse>> CopyAsync(OrderShipmentRequest request)
        {
            OrderShipmentResponse response = new();
            try
            {
                OrderShipment orderShipment = mapper.Map<OrderShipment>(request.OrderShipment);
                var orderShipmentResponse = await orderShipmentRepository.CreateOrderShipmentAsync(orderShipment);
                response.OrderShipment = mapper.Map<OrderShipmentVM>(orderShipmentResponse);
                response.IsSuccessful = orderShipmentResponse != null && orderShipmentResponse.Id > 0;
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message);
                return Result<OrderShipmentResponse>.Fail(ex.Message);
            }

            return Result<OrderShipmentResponse>.Success(response);
        }

        /// <summary>
        /// Maps request.OrderShipment to an entity and inserts it. A null return or an Id of 0
        /// still gives Success but leaves IsSuccessful false. Any exception becomes Fail with the
        /// exception message.
        /// </summary>
        public async Task<IResult<OrderShipmentResponse>> CreateAsync(OrderShipmentRequest request)
        {
            OrderShipmentResponse response = new();
            try
            {
                OrderShipment orderShipment = mapper.Map<OrderShipment>(request.OrderShipment);
                var orderShipmentResponse = await orderShipmentRepository.CreateOrderShipmentAsync(orderShipment);
                response.OrderShipment = mapper.Map<OrderShipmentVM>(orderShipmentResponse);
                response.IsSuccessful = orderShipmentResponse != null && orderShipmentResponse.Id > 0;
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message);
                return Result<OrderShipmentResponse>.Fail(ex.Message);
            }

            return Result<OrderShipmentResponse>.Success(response);
        }

        /// <summary>
        /// Confirms a record with the request's Id exists, then passes a freshly mapped entity
        /// built from the request to UpdateAsync. The loaded record is used only for the existence
        /// check, so the saved values come from the request.
        /// </summary>
        public async Task<IResult<OrderShipmentResponse>> UpdateAsync(OrderShipmentRequest request)
        {
            OrderShipmentResponse response = new();
            try
            {
                var o = await orderShipmentRepository.QueryFirstOrDefaultAsync(x => x.Id == request.OrderShipment.Id);
                if (o != null)
                {
                    OrderShipment orderShipment = mapper.Map<OrderShipment>(request.OrderShipment);
                    var orderShipmentResponse = await orderShipmentRepository.UpdateAsync(orderShipment);
                    response.OrderShipment = mapper.Map<OrderShipmentVM>(orderShipmentResponse);
                    response.IsSuccessful = orderShipmentResponse != null && orderShipmentResponse.Id > 0;
                }
                else
                {
                    // The null-conditional operator keeps a null OrderShipment from throwing while
                    // the message is built.
                    var message = $"OrderShipment id {request.OrderShipment?.Id} is invalid";
                    logger.LogError(message);
                    return Result<OrderShipmentResponse>.Fail(message);
                }
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message);
                return Result<OrderShipmentResponse>.Fail(ex.Message);
            }

            return Result<OrderShipmentResponse>.Success(response);
        }

        /// <summary>
        /// Soft-deletes the record by status, keyed on request.Id rather than
        /// request.OrderShipment.Id. response.OrderShipment is left unset. A missing record is
        /// logged as a warning, not an error, and returns Fail.
        /// </summary>
        public async Task<IResult<OrderShipmentResponse>> DeleteAsync(OrderShipmentRequest request)
        {
            OrderShipmentResponse response = new();
            try
            {
                var o = await orderShipmentRepository.QueryFirstOrDefaultAsync(x => x.Id == request.Id);
                if (o != null)
                {
                    // This is the marker that GetAllBySiteNameAsync and GetAllBySubClientNameAsync
                    // filter out.
                    o.OrderShipmentStatus = "DELETED";
                    var orderShipmentResponse = await orderShipmentRepository.UpdateAsync(o);
                    response.IsSuccessful = orderShipmentResponse != null && orderShipmentResponse.Id > 0;
                }
                else
                {
                    var message = $"OrderShipment id {request.Id} is invalid";
                    logger.LogWarning(message);
                    return Result<OrderShipmentResponse>.Fail(message);
                }
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message);
                return Result<OrderShipmentResponse>.Fail(ex.Message);
            }

            return Result<OrderShipmentResponse>.Success(response);
        }

        /// <summary>
        /// Queries the non-deleted shipments for request.SiteName and appends each mapped view
        /// model to request.OrderShipments, so that list must be non-null. The response carries
        /// only the first entry of that list in OrderShipment. An empty result still returns
        /// Success, with IsSuccessful false because the first entry is null.
        /// </summary>
        public async Task<IResult<OrderShipmentResponse>> GetAllBySiteNameAsync(OrderShipmentRequest request)
        {
            OrderShipmentResponse response = new();
            try
            {
                var o = await orderShipmentRepository.QueryAsync(x => x.SiteName == request.SiteName && x.OrderShipmentStatus != "DELETED");
                if (o != null)
                {
                    // The items are added to the request's own list. If it already held entries,
                    // FirstOrDefault on the next line returns the earliest of those, not the first
                    // query result.
                    o.ForEach(o => request.OrderShipments.Add(mapper.Map<OrderShipmentVM>(o)));
                    response.OrderShipment = request.OrderShipments.FirstOrDefault();
                    response.IsSuccessful = response?.OrderShipment?.Id != null && response.OrderShipment.Id > 0;
                    return Result<OrderShipmentResponse>.Success(response);
                }
                else
                {
                    var message = $"OrderShipment id {request?.Id} is invalid";
                    logger.LogError(message);
                    return Result<OrderShipmentResponse>.Fail(message);
                }
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message);
                return Result<OrderShipmentResponse>.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Same flow as GetAllBySiteNameAsync, keyed on SubClientName. Here the success Result is
        /// returned after the try block instead of inside it.
        /// </summary>
        public async Task<IResult<OrderShipmentResponse>> GetAllBySubClientNameAsync(OrderShipmentRequest request)
        {
            OrderShipmentResponse response = new();
            try
            {
                var o = await orderShipmentRepository.QueryAsync(x => x.SubClientName == request.SubClientName && x.OrderShipmentStatus != "DELETED");
                if (o != null)
                {
                    o.ForEach(o => request.OrderShipments.Add(mapper.Map<OrderShipmentVM>(o)));
                    response.OrderShipment = request.OrderShipments.FirstOrDefault();
                    response.IsSuccessful = response?.OrderShipment?.Id != null && response.OrderShipment.Id > 0;
                }
                else
                {
                    var message = $"OrderShipment id {request?.Id} is invalid";
                    logger.LogError(message);
                    return Result<OrderShipmentResponse>.Fail(message);
                }
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message);
                return Result<OrderShipmentResponse>.Fail(ex.Message);
            }

            return Result<OrderShipmentResponse>.Success(response);
        }

        public async Task<IResult<List<OrderShipmentVM>>> GetAllByOrderIdAsync(int orderId)
        {
            try
            {
                // A null repository result is replaced by an empty list. An order with no
                // shipments therefore yields Success with an empty list, and the else branch below
                // is never taken.
                var shipmentsNotDeleted = await orderShipmentRepository.GetOrderShipmentsByOrderId(orderId) ?? new List<OrderShipment>();
                List<OrderShipmentVM> orderShipmentVMs = new();
                if (shipmentsNotDeleted != null)
                {
                    return Result<List<OrderShipmentVM>>.Success(mapper.Map<List<OrderShipmentVM>>(shipmentsNotDeleted));
                }
                else
                {
                    var message = $"Order id {orderId} is invalid";
                    logger.LogError(message);
                    return Result<List<OrderShipmentVM>>.Fail(message);
                }
            }
            catch (Exception ex)
            {
                logger.LogError(ex.Message);
                return Result<List<OrderShipmentVM>>.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Starts shipping for one shipment and returns true once the shipment is handed off. Path
        /// one: an "EXCEPTION" shipment whose package list is loaded but empty is queued for labels
        /// and marked "PROCESSED". Path two: the shipment is validated, serialized with its
        /// packages to a blob, and marked "PROCESSING". The empty-package check must run before
        /// validation, because validation rejects an empty package list. Any exception is logged in
        /// full and returned as a generic failure.
        /// </summary>
        public async Task<IResult<bool>> ShipOrderShipment(int orderShipmentId)
        {
            try
            {
                var orderShipment = await orderShipmentRepository.GetOrderShipmentAndPackagesForShipping(orderShipmentId);
                var orderId = orderShipment?.OrderId ?? 0;

                //should transition directly if no packages and status is exception
                if (orderShipment != null &&
                    orderShipment.FkOrderShipmentPackages != null &&
                    (!orderShipment.FkOrderShipmentPackages.Any()) &&
                    orderShipment.OrderShipmentStatus == "EXCEPTION")
                {
                    // The message body is just the shipment id as text. It is queued before the
                    // status change, so a queue failure jumps to the catch block and leaves the
                    // status as it was.
                    await queueHelper.AddQueueMessage(configuration.GetSection("OrderShipmentLabelsQueue").Value, orderShipmentId.ToString());
                    await SetOrderShipmentStatus(orderShipmentId, "PROCESSED");
                    return await Task.FromResult(Result<bool>.Success(true));
                }

                // Returns the validation Result as is, so the caller sees the validator's failure
                // message.
                var validationResult = ValidateOrderShipmentForPackageShipping(orderShipment);
                if (!validationResult.Succeeded)
                {
                    return validationResult;
                }

                // orderShipment is non-null from here on, because validation failed any null
                // shipment.
                OrderShipmentFileRequestJson json = new OrderShipmentFileRequestJson()
                {
                    OrderShipmentJson = mapper.Map<OrderShipmentJson>(orderShipment),
                    OrderShipmentPackagesJson = mapper.Map<List<OrderShipmentPackageJson>>(orderShipment.FkOrderShipmentPackages)
                };

                // Stamps every package entry with the parent order's IntegrationType and
                // AccountName. If FkOrder is not loaded, they become null and an empty string.
                json.OrderShipmentPackagesJson.ForEach(osp =>
                {
                    osp.IntegrationType = orderShipment.FkOrder?.IntegrationType ?? null;
                    osp.AccountName = orderShipment.FkOrder?.AccountName ?? String.Empty;
                });

                // Writes the ship date from the mapped JSON back onto the entity as ShipDateUtc
                // before the file is uploaded.
                await SetShipDate(orderShipmentId, json.OrderShipmentJson.ShipDate);
                var jsonContent = System.Text.Json.JsonSerializer.Serialize(json);
                var orderShipmentStorageBlobProcessing = configuration.GetSection("OrderShipmentProcessing").Value;
                // The blob is named ordershipment-{id}.json, for example ordershipment-42.json,
                // and holds the whole JSON document as its only string. It goes into the container
                // named by the "OrderShipmentProcessing" setting.
                await fileHelper.UploadListOfStringsToBlobAsync(new List<string> { jsonContent }, orderShipmentStorageBlobProcessing, $"ordershipment-{orderShipmentId}.json");
                // The status changes only after the upload succeeds, so a failed upload leaves the
                // shipment in its previous state.
                await SetOrderShipmentStatus(orderShipmentId, "PROCESSING");
                return await Task.FromResult(Result<bool>.Success(true));
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"{nameof(ShipOrderShipment)} failed: Message: {ex.Message} | Inner Exception: {ex.InnerException}");
                return await Task.FromResult(Result<bool>.Fail($"Failed to ship packages"));
            }
        }

        /// <summary>
        /// Reloads the record by id and saves the new ShipDateUtc. If no record matches,
        /// dereferencing the null FirstOrDefault throws, and ShipOrderShipment's catch turns that
        /// into a failure.
        /// </summary>
        private async Task SetShipDate(int orderShipmentId, DateTime shipDate)
        {
            var orderShipment = (await orderShipmentRepository.QueryAsync(os => os.Id == orderShipmentId)).FirstOrDefault();
            orderShipment.ShipDateUtc = shipDate;
            await orderShipmentRepository.UpdateAsync(orderShipment);
        }

        /// <summary>
        /// Applies three gates in order. First, the shipment exists and has at least one package.
        /// Second, its status is "IMPORTED", "CREATED" or "EXCEPTION"; "PROCESSING", for example,
        /// fails with "Shipment is already completed or in process". Third, the mapped view model
        /// passes its data annotation checks.
        /// </summary>
        private IResult<bool> ValidateOrderShipmentForPackageShipping(OrderShipment? orderShipment)
        {
            if (orderShipment == null || 
                orderShipment.FkOrderShipmentPackages == null ||
                !orderShipment.FkOrderShipmentPackages.Any())
            {
                return Result<bool>.Fail($"No packages found to ship");
            }

            if (orderShipment.OrderShipmentStatus != "IMPORTED" &&
                orderShipment.OrderShipmentStatus != "CREATED" &&
                orderShipment.OrderShipmentStatus != "EXCEPTION")
            {
                return Result<bool>.Fail($"Shipment is already completed or in process");
            }

            var orderShipmentVM = mapper.Map<OrderShipmentVM>(orderShipment);
            ICollection<ValidationResult> validationResults = new List<ValidationResult>();
            // Passing true validates all properties, not only [Required] ones.
            var isValid = Validator.TryValidateObject(orderShipmentVM, new ValidationContext(orderShipmentVM), validationResults, true);
            if (!isValid)
            {
                // The comma-joined annotation errors go only to the log. The caller receives the
                // generic "Failed to ship packages" message.
                string? validationErrors = string.Join(",", validationResults.Select(vr => vr.ErrorMessage));
                logger.LogError("Validation errors occured on order shipment when attempting to ship packages: " + validationErrors);
                return Result<bool>.Fail($"Failed to ship packages");
            }
            return Result<bool>.Success(true);
        }

        /// <summary>
        /// Accepts exactly two combinations. The first is ServiceLevel set with neither Carrier nor
        /// ServiceType. The second is Carrier and ServiceType both set with no ServiceLevel. All
        /// three set returns false, and so does Carrier alone.
        /// </summary>
        private bool ServiceLevelOrCarrierServiceTypeProperlySet(OrderShipment? shipment)
        {
            var serviceLevelHasValue = StringUtility.HasValue(shipment.ServiceLevel);
            var carrierHasValue = StringUtility.HasValue(shipment.Carrier);
            var serviceTypeHasValue = StringUtility.HasValue(shipment.ServiceType);
            if (serviceLevelHasValue &&
                !carrierHasValue &&
                !serviceTypeHasValue)
            {
                return true;
            }
            else if (!serviceLevelHasValue &&
                carrierHasValue &&
                serviceTypeHasValue)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Downloads the blob named outputFileName from the container named by
        /// "OrderShipmentLabelStorageBlob". On any failure it logs the container name and returns
        /// null instead of throwing, so callers must handle a null array.
        /// </summary>
        public async Task<byte[]> GetOrderShipmentLabelsAsync(string outputFileName)
        {
            var orderShipmentLabelStorageBlob = configuration.GetSection("OrderShipmentLabelStorageBlob").Value ?? string.Empty;
            try
            {
                return await fileHelper.DownloadBlobAsByteArrayAsync(orderShipmentLabelStorageBlob, outputFileName);
            } 
            catch (Exception ex) 
            {
                logger.LogError("GetOrderShipmentLabelsAsync: Container (" + orderShipmentLabelStorageBlob + ")" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Loads the shipment, sets the new status and saves it, then asks the order status
        /// processor to re-evaluate the parent order. The method returns true when the repository
        /// update returns an entity. Exceptions are logged and turned into false. The callers in
        /// this class await it without reading the result, so a failed status write does not stop
        /// them.
        /// </summary>
        private async Task<bool> SetOrderShipmentStatus(int orderShipmentId, string orderShipmentStatus)
        {
            try
            {
                var orderShipment =  await orderShipmentRepository.QueryFirstOrDefaultAsync(os => os.Id == orderShipmentId);
                var orderId = orderShipment?.OrderId ?? 0;
                orderShipment.OrderShipmentStatus = orderShipmentStatus;
                // Returning to "CREATED" or "IMPORTED" clears OutputFileName, so the shipment no
                // longer points at an earlier output file.
                if (orderShipmentStatus == "CREATED" || orderShipmentStatus == "IMPORTED")
                {
                    orderShipment.OutputFileName = string.Empty;
                }
                var result = await orderShipmentRepository.UpdateAsync(orderShipment);

                // Runs only after the shipment update has been saved, using the OrderId read
                // before the change.
                await orderStatusProcessor.EvaluateAndSetOrderStatus(orderId);
                return result != null;
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"{nameof(SetOrderShipmentStatus)} failed: Message: {ex.Message} | Inner Exception: {ex.InnerException}");
                return false;
            }
        }

        /// <summary>
        /// Recomputes the shipment's total weight from its packages, skipping any package with a
        /// "DELETED" event. For example, packages of 10, 6 and 4 ounces, where the 4-ounce one has
        /// a "DELETED" event, give 16. Errors, including a missing shipment, are only logged.
        /// </summary>
        public async Task UpdateOrderShipmentWeight(int orderShipmentId)
        {
            try
            {                
                // The projection loads only weight and event statuses. FirstOrDefault takes the
                // package sequence of the single shipment matching the id, or null if none
                // matches.
                var packageResults = (await orderShipmentRepository.QueryAsync(os => os.Id == orderShipmentId,
                                                          os => os.FkOrderShipmentPackages.Select(osp => new Package
                                                          {
                                                              WeightInOunces = osp.WeightInOunces,
                                                              FkPackageEvents = osp.FkPackageEvents.Select(pe => new PackageEvent 
                                                              {
                                                                  Status = pe.Status
                                                              }).ToList()
                                                          })
                                                          .Where(osp => !osp.FkPackageEvents.Any(pe => pe.Status == "DELETED")))).FirstOrDefault();

                // A null package sequence sums to 0.
                var weightInOunces = packageResults?.Sum(p => p.WeightInOunces) ?? 0;

                var orderShipment = await orderShipmentRepository.QueryFirstOrDefaultAsync(os => os.Id == orderShipmentId);
                orderShipment.WeightInOunces = weightInOunces;
                await orderShipmentRepository.UpdateAsync(orderShipment);
            
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"{nameof(UpdateOrderShipmentWeight)} failed: Message: {ex.Message} | Inner Exception: {ex.InnerException}");
            }
        }

        /// <summary>
        /// Recomputes the shipment cost as the sum of package costs plus every extra service code
        /// fee on those packages. Packages with a "DELETED" event are skipped. For example,
        /// packages costing 5.00 and 3.50, where the first has fees of 1.00 and 0.25, give 9.75.
        /// </summary>
        public async Task UpdateOrderShipmentCosts(int orderShipmentId)
        {
            try
            {
                var packageResults = (await orderShipmentRepository.QueryAsync(os => os.Id == orderShipmentId,
                                                          os => os.FkOrderShipmentPackages.Select(osp => new Package
                                                          {
                                                              Cost = osp.Cost,
                                                              FkExtraServiceCodes = osp.FkExtraServiceCodes.ToList(),
                                                              FkPackageEvents = osp.FkPackageEvents.Select(pe => new PackageEvent
                                                              {
                                                                  Status = pe.Status
                                                              }).ToList()
                                                          })
                                                          .Where(osp => !osp.FkPackageEvents.Any(pe => pe.Status == "DELETED")))).FirstOrDefault();

                var cost = packageResults?.Sum(p => p.Cost) ?? 0;
                var extraFees = packageResults?.Sum(p => p.FkExtraServiceCodes.Sum(esc => esc.Fee)) ?? 0;
                
                var orderShipment = await orderShipmentRepository.QueryFirstOrDefaultAsync(os => os.Id == orderShipmentId);
                orderShipment.Cost = cost + extraFees;
                await orderShipmentRepository.UpdateAsync(orderShipment);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"{nameof(UpdateOrderShipmentCosts)} failed: Message: {ex.Message} | Inner Exception: {ex.InnerException}");
            }
        }
        /// <summary>
        /// Looks up a shipment by request.Id without checking that it exists. A missing id still
        /// returns Success, with whatever the mapper yields for a null source. IsSuccessful is
        /// never set here.
        /// </summary>
        public async Task<IResult<OrderShipmentResponse>> GetById(OrderShipmentRequest request)
        {
            try
            {
                var orderShipment = await orderShipmentRepository.QueryFirstOrDefaultAsync(os => os.Id == request.Id); 
                OrderShipmentVM orderShipmentVM = mapper.Map<OrderShipmentVM>(orderShipment);
                return Result<OrderShipmentResponse>.Success(
                    new OrderShipmentResponse() 
                    {
                        OrderShipment = orderShipmentVM,
                    }
                );
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"{nameof(GetById)} failed: Message: {ex.Message} | Inner Exception: {ex.InnerException}");
                return Result<OrderShipmentResponse>.Fail($"Failed to retrieve order shipment");
            }
        }

        /// <summary>
        /// Re-derives the shipment status after a package is deleted, using only the packages that
        /// have no "DELETED" event. This method has no try/catch, so a missing shipment or a
        /// repository error propagates to the caller.
        /// </summary>
        public async Task ModifyOrderShipmentStatusAfterPackageDelete(int orderShipmentId)
        {
            var orderShipment = await orderShipmentRepository.QueryFirstOrDefaultAsync(os => os.Id == orderShipmentId);
            var orderId = orderShipment?.OrderId ?? 0;

            var orderShipmentPackages = (await orderShipmentRepository.QueryAsync(os => os.Id == orderShipmentId,
                                                                                      os => os.FkOrderShipmentPackages.Select(osp => new Package
                                                                                      {
                                                                                          TrackingNumber = osp.TrackingNumber,
                                                                                          ErrorLabelMessage = osp.ErrorLabelMessage,
                                                                                          FkPackageEvents = osp.FkPackageEvents.Select(pe => new PackageEvent
                                                                                          {
                                                                                              Status = pe.Status
                                                                                          }).ToList()
                                                                                      })
                                                                                      .Where(osp => !osp.FkPackageEvents.Any(pe => pe.Status == "DELETED")))).FirstOrDefault();
            
            //If no remaining package has a tracking number, go back to "IMPORTED" for integration records, otherwise to "CREATED"
            if (orderShipmentPackages.Count() == 0 || 
                !orderShipmentPackages.Any(osp => osp.TrackingNumber.HasValue()))
            {    
                // A positive IntegrationRecordId selects "IMPORTED"; any other value selects
                // "CREATED".
                var importStatus = orderShipment.IntegrationRecordId > 0 ? "IMPORTED" : "CREATED";
                await SetOrderShipmentStatus(orderShipmentId, importStatus);
                return;
            }
            
            // Any remaining package with a label error marks the shipment "EXCEPTION". The check
            // below still runs afterwards.
            if (orderShipmentPackages.Any(osp => osp.ErrorLabelMessage.HasValue()))
            {    
                await SetOrderShipmentStatus(orderShipmentId, "EXCEPTION");
            } 
            
            // When every remaining package has a tracking number, the status becomes "PROCESSED",
            // even if the line above just set "EXCEPTION". For example, three tracked packages
            // where one carries an error message end as "PROCESSED". If only two of three are
            // tracked and none has an error, the status is left unchanged.
            if (!orderShipmentPackages.Any(osp => osp.TrackingNumber.HasNoValue()))
            {
                await SetOrderShipmentStatus(orderShipmentId, "PROCESSED");
                // Here the status is saved before the label message is queued, the reverse of the
                // order used in ShipOrderShipment.
                await queueHelper.AddQueueMessage(configuration.GetSection("OrderShipmentLabelsQueue").Value, orderShipmentId.ToString());
            }
        }
    }
}

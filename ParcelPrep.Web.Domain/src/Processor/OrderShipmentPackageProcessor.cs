/*
 * Manages the packages of one order shipment in the web layer: it creates, updates, soft-deletes
 * and lists them. Each change is followed by recomputing totals on the parent shipment and its
 * order. Writes go through the package repository, and create and delete also record a package
 * event. The delete event carries the status "DELETED", which the listing query filters on, so a
 * package's deletion is marked by that event rather than by removing its row here. Every public
 * method catches exceptions, logs them and returns a failed result instead of throwing.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models.OrderShipmentPackages;
using ParcelPrep.Web.Shared.Models;
using DaldeZoCore.Common.Models;
using DaldeZoCore.ParcelPrepExtensions.Utilities;

namespace ParcelPrep.Web.Domain.Processor
{
    /// <summary>
    /// Implements IOrderShipmentPackageProcessor. Other processors do the weight, cost, status and
    /// package-deletion work, and repositories do the reads and writes.
    /// </summary>
    public class OrderShipmentPackageProcessor : IOrderShipmentPackageProcessor
    {
        /// <summary>
        /// The dependencies are injected once and never reassigned, so the processor holds no state
        /// of its own between calls.
        /// </summary>
        private readonly ILogger<OrderShipmentPackageProcessor> logger;
        private readonly IMapper mapper;
        private readonly IOrderProcessor orderProcessor;
        private readonly IOrderShipmentProcessor orderShipmentProcessor;
        private readonly IOrderShipmentRepository orderShipmentRepository;
        private readonly IPackageEventRepository packageEventRepository;
        private readonly IPackageProcessor packageProcessor;
        private readonly IPackageRepository packageRepository;
        private readonly ISubClientRepository subClientRepository;

        public OrderShipmentPackageProcessor(
            ILogger<OrderShipmentPackageProcessor> logger,
            IMapper mapper,
            IOrderProcessor orderProcessor,
            IOrderShipmentProcessor orderShipmentProcessor,
            IOrderShipmentRepository orderShipmentRepository,
            IPackageEventRepository packageEventRepository,
            IPackageRepository packageRepository,
            IPackageProcessor packageProcessor,
            ISubClientRepository subClientRepository
        )
        {
            this.logger = logger;
            this.mapper = mapper;
            this.orderProcessor = orderProcessor;
            this.orderShipmentProcessor = orderShipmentProcessor;
            this.orderShipmentRepository = orderShipmentRepository;
            this.packageEventRepository = packageEventRepository;
            this.packageProcessor = packageProcessor;
            this.packageRepository = packageRepository;
            this.subClientRepository = subClientRepository;
        }

        public async Task<IResult<int>> CreateOrderShipmentPackage(OrderShipmentPackageVM package)
        {
            try
            {
                // If any First class labels on the shipment then do not allow an additional package to be created on the same shipment
                var labels = await orderShipmentRepository.GetPackageLabelsByOrderShipmentIdFirstClass(
                    package.OrderShipmentId
                );
                // Once the repository returns any labels for this shipment, only a package whose
                // ServiceType is exactly "FIRST_CLASS" passes this check. On a shipment with no
                // such labels, any service type is accepted.
                if (labels.Any() && package.ServiceType != "FIRST_CLASS")
                {
                    return Result<int>.Fail("Please create a new shipment for any first class packages");
                }

                var packageData = mapper.Map<Package>(package);

                // A returned Id of 0 is taken to mean the insert produced no row, and the request
                // fails before any totals or events are touched.
                var insertedPackage = await packageRepository.InsertAsync(packageData);

                if (insertedPackage.Id == 0)
                {
                    return Result<int>.Fail("Could not create the requested package");
                }

                // Recomputes weight only; create does not call UpdateOrderAndShipmentCost. If this
                // call throws, the catch below reports failure even though the package row has
                // already been inserted.
                await UpdateOrderAndShipmentWeight(insertedPackage.FkOrderShipmentId.GetValueOrDefault());

                // Errors in the event insert are logged inside the helper and not passed back, so
                // the method still returns the new Id.
                await InsertOrderShipmentPackageCreateEvent(insertedPackage);

                return Result<int>.Success(insertedPackage.Id);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"CreateOrderShipmentPackage failed: {ex.Message}");
                return Result<int>.Fail("Could not create the requested package");
            }
        }

        public async Task<IResult<bool>> UpdateOrderShipmentPackage(OrderShipmentPackageVM package)
        {
            try
            {
                var packageData = mapper.Map<Package>(package);

                // Only the UseUspsRestApi flag is projected from the sub-client whose Name equals
                // the package's SubClientName.
                var restApiFlags = await subClientRepository.QueryAsync(
                    x => x.Name == package.SubClientName,
                    x => new { x.UseUspsRestApi }
                );
                // If no sub-client has that name, FirstOrDefault yields null and the dereference
                // throws. The catch then turns that into the generic failure result.
                if (restApiFlags.FirstOrDefault()!.UseUspsRestApi)
                {
                    // Update categories based on package container type and carrier
                    packageData.ProcessingCategory = (
                        ProcessingCategoryUtility.GetProcessingCategoryForRest(
                            package.PackageContainerType,
                            package.Carrier
                        ).ToString()
                    );
                }
                else
                {
                    // Sub-clients not on the REST API keep the mapped ProcessingCategory and are
                    // flagged for manifesting instead.
                    packageData.ManifestPackage = true;
                }

                var updatedPackage = await packageRepository.UpdateAsync(packageData);

                // Weight is refreshed before cost, and both use the shipment id of the row
                // returned by UpdateAsync. A missing id becomes 0.
                await UpdateOrderAndShipmentWeight(updatedPackage.FkOrderShipmentId.GetValueOrDefault());

                await UpdateOrderAndShipmentCost(updatedPackage.FkOrderShipmentId.GetValueOrDefault());

                return Result<bool>.Success();
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"UpdateOrderShipmentPackage failed: {ex.Message}");
                return Result<bool>.Fail("UpdateOrderShipmentPackage failed");
            }
        }

        public async Task<IResult<bool>> DeleteOrderShipmentPackage(OrderShipmentPackageVM package)
        {
            try
            {
                // Reads the parent shipment's status through the package's navigation property.
                // This status is captured before anything is deleted and is reused for the status
                // decision after deletion.
                var packageShipmentStatus = await packageRepository.QueryAsync(
                    p => p.Id == package.OrderShipmentPackageId,
                    p => p.FkOrderShipment.OrderShipmentStatus
                );
                var orderShipmentStatus = packageShipmentStatus.FirstOrDefault();

                // Deletion is refused while the shipment is in the "PROCESSING" state; other
                // statuses, including null when no row matches, continue.
                if (orderShipmentStatus == "PROCESSING")
                {
                    return Result<bool>.Fail("Cannot delete package. Shipment is processing.");
                }

                var currentPackage = await packageRepository.QueryFirstOrDefaultAsync(osp =>
                    osp.Id == package.OrderShipmentPackageId
                );
                // If no package matches, currentPackage is null and this line throws into the
                // catch. A package without a shipment link gives 0 and is rejected just below.
                var orderShipmentId = currentPackage!.FkOrderShipmentId.GetValueOrDefault();

                if (orderShipmentId == 0)
                {
                    return Result<bool>.Fail("Cannot delete package. An order shipment is not associated to the package.");
                }

                // The sub-client name is sent as ClientConsolidationFacility, and both the local
                // Id and the PackageIdCosmos value identify the package to the package processor.
                var deleteRequest = new DeletePackageRequest
                {
                    ClientConsolidationFacility = package.SubClientName,
                    Id = package.OrderShipmentPackageId,
                    PackageId = package.PackageIdCosmos,
                    TrackingNumber = package.TrackingNumber,
                };
                var deletePackageResposne = await packageProcessor.DeletePackage(deleteRequest);

                // The delete event, total updates and status change run only when the package
                // processor reports success; otherwise the generic failure is returned and nothing
                // local changes.
                if (deletePackageResposne.Succeeded)
                {
                    // Writing this event is what makes GetOrderShipmentPackages stop returning the
                    // package. If the write fails, the method returns before totals are
                    // recomputed.
                    var result = await InsertOrderShipmentPackageDeleteEvent(currentPackage!.Id);

                    if (!result)
                    {
                        return Result<bool>.Fail("Cannot delete package.");
                    }

                    await UpdateOrderAndShipmentWeight(orderShipmentId);
                    await UpdateOrderAndShipmentCost(orderShipmentId);

                    // Uses the status read before deletion. Only shipments that were already
                    // "EXCEPTION" or "COMPLETED" have their status recalculated now that one
                    // package is gone.
                    if (
                        orderShipmentStatus == "EXCEPTION"
                        || orderShipmentStatus == "COMPLETED"
                    )
                    {
                        await orderShipmentProcessor.ModifyOrderShipmentStatusAfterPackageDelete(orderShipmentId);
                    }

                    return result == true ? Result<bool>.Success() : Result<bool>.Fail("Failed to delete package");
                }

                return Result<bool>.Fail("Failed to delete package");
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"DeleteOrderShipmentPackage failed: {ex.Message}");
                return Result<bool>.Fail("DeleteOrderShipmentPackage failed");
            }
        }

        public async Task<IResult<IEnumerable<OrderShipmentPackageVM>>> GetOrderShipmentPackages(int orderShipmentId)
        {
            try
            {
                // Excludes packages having any event with Status "DELETED". The projection loads
                // only the listed columns, and the nested order carries just IntegrationType and
                // AccountName, so other order fields arrive at their defaults for the mapper.
                var packages = await packageRepository.QueryAsync<Package>(
                    p =>
                        p.FkOrderShipmentId == orderShipmentId
                        && !p.FkPackageEvents.Any(pe => pe.Status == "DELETED"),
                    p => new Package
                    {
                        Id = p.Id,
                        FkOrderShipmentId = p.FkOrderShipmentId,
                        ClientName = p.ClientName,
                        SiteName = p.SiteName,
                        SubClientName = p.SubClientName,
                        FromName = p.FromName,
                        FromFirm = p.FromFirm,
                        FromAddressLine1 = p.FromAddressLine1,
                        FromAddressLine2 = p.FromAddressLine2,
                        FromCity = p.FromCity,
                        FromState = p.FromState,
                        FromZip5 = p.FromZip5,
                        FromZip4 = p.FromZip4,
                        FromPhone = p.FromPhone,
                        ToName = p.ToName,
                        ToFirm = p.ToFirm,
                        ToAddressLine1 = p.ToAddressLine1,
                        ToAddressLine2 = p.ToAddressLine2,
                        ToCity = p.ToCity,
                        ToState = p.ToState,
                        ToZip5 = p.ToZip5,
                        ToZip4 = p.ToZip4,
                        ToPhone = p.ToPhone,
                        IsOrmd = p.IsOrmd,
                        ToIsResidential = p.ToIsResidential,
                        WeightInOunces = p.WeightInOunces,
                        Carrier = p.Carrier,
                        ServiceType = p.ServiceType,
                        PackageContainerType = p.PackageContainerType,
                        ProcessingCategory = p.ProcessingCategory,
                        Length = p.Length,
                        Width = p.Width,
                        Height = p.Height,
                        CustomerReferenceNumber = p.CustomerReferenceNumber,
                        CustomerReferenceNumber2 = p.CustomerReferenceNumber2,
                        SignatureRequired = p.SignatureRequired,
                        TrackingNumber = p.TrackingNumber,
                        Cost = p.Cost,
                        Zpl = p.Zpl,
                        Base64Label = p.Base64Label,
                        OutputLabelType = p.OutputLabelType,
                        ErrorLabelMessage = p.ErrorLabelMessage,
                        FkExtraServiceCodes = p.FkExtraServiceCodes,
                        PackageIdCosmos = p.PackageIdCosmos,
                        FkOrderShipment = new OrderShipment
                        {
                            FkOrder = new Order
                            {
                                IntegrationType = p.FkOrderShipment.FkOrder.IntegrationType,
                                AccountName = p.FkOrderShipment.FkOrder.AccountName,
                            },
                        },
                        FkPackageEvents = p.FkPackageEvents,
                    }
                );

                // A shipment with no remaining packages yields a successful empty list, not a
                // failure.
                return Result<List<OrderShipmentPackageVM>>.Success(
                    mapper.Map<List<OrderShipmentPackageVM>>(packages)
                );
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"GetOrderShipmentPackages failed: {ex.Message}");
                return Result<IEnumerable<OrderShipmentPackageVM>>.Fail("Failed to retrieve order shipment packages");
            }
        }

        /// <summary>
        /// Records a CREATED event with source "WEB" for a newly inserted package. Failures are
        /// only logged, so a package can exist without this event.
        /// </summary>
        private async Task InsertOrderShipmentPackageCreateEvent(Package package)
        {
            try
            {
                var pacakgeEvent = new PackageEvent
                {
                    FkPackageId = package.Id,
                    Type = "ORDER_SHIPMENT_PACKAGE_CREATED",
                    Status = "CREATED",
                    Source = "WEB",
                    Description = "Created by WEB request",
                };
                await packageEventRepository.InsertAsync(pacakgeEvent);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"InsertOrderShipmentPackageCreateEvent failed: {ex.Message}");
            }
        }

        /// <summary>
        /// Records the event whose "DELETED" status hides the package from the listing. It returns
        /// false instead of throwing, so DeleteOrderShipmentPackage can stop before recomputing
        /// totals.
        /// </summary>
        private async Task<bool> InsertOrderShipmentPackageDeleteEvent(int orderShipmentPackageId)
        {
            try
            {
                var pacakgeEvent = new PackageEvent
                {
                    FkPackageId = orderShipmentPackageId,
                    Type = "DELETE_REQUESTED",
                    Status = "DELETED",
                    Source = "WEB",
                    Description = "Deleted by WEB request",
                };
                await packageEventRepository.InsertAsync(pacakgeEvent);
                return true;
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"InsertOrderShipmentPackageDeleteEvent failed: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Looks up the shipment's OrderId, then recomputes the order's weight before the
        /// shipment's. An unknown shipment or a null OrderId makes GetValueOrDefault pass 0 to
        /// UpdateOrderWeight. There is no try/catch here, so exceptions surface in the calling
        /// method's catch.
        /// </summary>
        private async Task UpdateOrderAndShipmentWeight(int orderShipmentId)
        {
            var orderWithWeight = await orderShipmentRepository.QueryAsync(
                os => os.Id == orderShipmentId,
                os => os.OrderId
            );
            var updatedOrderId = orderWithWeight.FirstOrDefault();
            await orderProcessor.UpdateOrderWeight(updatedOrderId.GetValueOrDefault());
            await orderShipmentProcessor.UpdateOrderShipmentWeight(orderShipmentId);
        }

        /// <summary>
        /// Same lookup as the weight helper, but it refreshes costs, again order first and then
        /// shipment. It is called only after update and delete, each time after the weight refresh.
        /// </summary>
        private async Task UpdateOrderAndShipmentCost(int orderShipmentId)
        {
            var orderWithCost = await orderShipmentRepository.QueryAsync(
                os => os.Id == orderShipmentId,
                os => os.OrderId
            );
            var updatedOrderId = orderWithCost.FirstOrDefault();
            await orderProcessor.UpdateOrderCosts(updatedOrderId.GetValueOrDefault());
            await orderShipmentProcessor.UpdateOrderShipmentCosts(orderShipmentId);
        }
    }
}

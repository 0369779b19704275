/*
 * Coordinates order persistence for a subclient. Most public methods resolve a subclient id by
 * name, read or write orders through the order repository, and map between view models and stored
 * entities with AutoMapper. Each public method returning a result catches exceptions, logs them
 * and returns a failed result instead of throwing. The bulk update path locks each incoming
 * record, skips records already owned by another subclient that shares the same billing
 * integration, then either updates an existing order and its shipments or creates a new order with
 * its shipments. Ship, delete, and the weight and cost recalculations rely on shipment and package
 * statuses read back from the repository.
 */
using System.Collections.Concurrent;
using System.Linq.Expressions;
using AutoMapper;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models.OrderIntegrations;
using ParcelPrep.Web.Domain.Models.OrderShipments;
using ParcelPrep.Web.Domain.Models.Orders;
using DaldeZoCore.AzureExtensions.Interfaces;
using DaldeZoCore.Common.Models;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

namespace ParcelPrep.Web.Domain.Processor;

/// <summary>
/// Callers check the returned result rather than catching exceptions. UpdateOrderWeight and
/// UpdateOrderCosts return nothing and only log failures, so a failed recalculation is invisible to
/// the caller.
/// </summary>
public class OrderProcessor : IOrderProcessor
{
    private readonly IConfiguration configuration;
    private readonly IDistributedLockManager lockManager;
    private readonly IFileHelper fileHelper;
    private readonly ILogger<OrderProcessor> logger;
    private readonly IMapper mapper;
    private readonly IMisIntegrationAssociationProcessor misIntegrationAssociationProcessor;
    private readonly IOrderRepository orderRepository;
    private readonly IOrderShipmentProcessor orderShipmentProcessor;
    private readonly IOrderShipmentRepository orderShipmentRepository;
    private readonly ISubClientProcessor subClientProcessor;
    /// <summary>
    /// Set to true at the start of each UpdateAsync call, including calls that arrive through
    /// ImportUpdateAsync.
    /// </summary>
    private bool loadingForm;

    public OrderProcessor(IConfiguration configuration, IDistributedLockManager lockManager, IFileHelper fileHelper,
        ILogger<OrderProcessor> logger, IMapper mapper, IMisIntegrationAssociationProcessor misIntegrationAssociationProcessor, IOrderRepository orderRepository, IOrderShipmentProcessor orderShipmentProcessor,
        IOrderShipmentRepository orderShipmentRepository, ISubClientProcessor subClientProcessor)
    {
        this.configuration = configuration;
        this.lockManager = lockManager;
        this.fileHelper = fileHelper;
        this.logger = logger;
        this.mapper = mapper;
        this.misIntegrationAssociationProcessor = misIntegrationAssociationProcessor;
        this.orderRepository = orderRepository;
        this.orderShipmentProcessor = orderShipmentProcessor;
        this.orderShipmentRepository = orderShipmentRepository;
        this.subClientProcessor = subClientProcessor;
    }

    /// <summary>
    /// Maps the incoming order view model to an entity and inserts it as a new row. Unlike
    /// CreateAsync, it resolves no subclient and sets no subclient id itself.
    /// </summary>
    public async Task<IResult<OrderResponse>> CopyAsync(OrderRequest request)
    {
        var response = new OrderResponse();

        try
        {
            var mapOrder = mapper.Map<Order>(request.Order);
                    
            var order = await orderRepository.CreateOrderAsync(mapOrder);
            
            // A null result or an id of 0 leaves IsSuccessful false, while the returned result
            // still counts as a success.
            response.IsSuccessful = order is { Id: > 0 };
            
            return Result<OrderResponse>.Success(response);
        }
        catch (Exception e)
        {
            logger.LogError(e.Message);
            return Result<OrderResponse>.Fail(e.Message);
        }
    }

    /// <summary>
    /// Resolves the subclient by name before any mapping or insert. A failed lookup is treated as
    /// id 0 and ends the call with a failure.
    /// </summary>
    public async Task<IResult<OrderResponse>> CreateAsync(OrderRequest request)
    {
        var response = new OrderResponse();

        try
        {
            var subclientResult = await subClientProcessor.GetSubClientIdFromName(request.SubClientName);
            var subClientId = subclientResult.Succeeded ? subclientResult.Data : 0;
            if (subClientId == 0)
            {
                return Result<OrderResponse>.Fail($"Could not retrieve information for subclient {request.SubClientName}");
            }

            var mapOrder = mapper.Map<Order>(request.Order);
            
            // Replaces whatever subclient id the mapper produced, so the new order always belongs
            // to the resolved subclient.
            mapOrder.FkSubClientId = subClientId;
            var order = await orderRepository.CreateOrderAsync(mapOrder);
            
            response.IsSuccessful = order is { Id: > 0 };
            
            return Result<OrderResponse>.Success(response);
        }
        catch (Exception e)
        {
            logger.LogError(e.Message);
            return Result<OrderResponse>.Fail(e.Message);
        }
    }

    /// <summary>
    /// Looks up an order by the request id. The found order is mapped, but only the success flag is
    /// set on the response; no order data is returned.
    /// </summary>
    public async Task<IResult<OrderResponse>> ReadAsync(OrderRequest request)
    {
        var response = new OrderResponse();

        try
        {
            var order = await orderRepository.QueryFirstOrDefaultAsync(o => o.Id == request.Id);

            if (order != null)
            {
                var mergeOrder = mapper.Map<Order>(order);

                response.IsSuccessful = mergeOrder is { Id: > 0 };
                    
                return Result<OrderResponse>.Success(response);
            }

            // A missing order gives a failed result and a warning, not an exception.
            var message = $"Order id {request.Id} is invalid";
            logger.LogWarning(message);
                
            return Result<OrderResponse>.Fail(message);
        }
        catch (Exception e)
        {
            logger.LogError(e.Message);
            return Result<OrderResponse>.Fail(e.Message);
        }
    }

    /// <summary>
    /// Runs in one of two modes. When request.Orders has items, it performs the bulk upsert for the
    /// subclient's shared billing integration. Otherwise it updates the single request.Order, and
    /// only if a row with that id already exists.
    /// </summary>
    public async Task<IResult<OrderResponse>> UpdateAsync(OrderRequest request)
    {
        loadingForm = true;
        var response = new OrderResponse();

        try
        {
            // A null or empty Orders list falls through to the single-order path further down.
            if (request.Orders != null && request.Orders.Any())
            {
                ConcurrentBag<OrderVM> concurrentOrderBag = new();
                var updatedCount = 0;
                var createdCount = 0;

                var subclientResult = await subClientProcessor.GetSubClientIdFromName(request.SubClientName);
                var subClientId = subclientResult.Succeeded ? subclientResult.Data : 0;
                if (subClientId == 0)
                {
                    return Result<OrderResponse>.Fail($"Could not retrieve information for subclient {request.SubClientName}");
                }

                // Fetches the subclient's own association and the list of associations that share
                // the same integration. A failed lookup yields id 0 and an empty API user name, or
                // an empty shared list.
                var assocResult = await misIntegrationAssociationProcessor.GetMisIntegrationAssociationForSubClient(request.SubClientName, IntegrationType.SharedPsvBilling);
                var misIntegrationAssociationId = assocResult.Succeeded ? assocResult.Data.MisIntegrationAssociationId : 0;
                var apiUserName = assocResult.Succeeded ? assocResult.Data.ApiUserName : string.Empty;
                var sharedMappingsResult = await misIntegrationAssociationProcessor.GetSharedMisIntegrationAssociationsForSubClient(request.SubClientName, IntegrationType.SharedPsvBilling);
                var misSharedIntegrationAssociations = sharedMappingsResult.Succeeded ? sharedMappingsResult.Data : new List<MisIntegrationAssociationVM>();
                
                // This check runs only after both lookups. A failed shared-list lookup on its own
                // does not stop the run; it just means no invoice can be found as owned by another
                // subclient.
                if (misIntegrationAssociationId == 0)
                {
                    return Result<OrderResponse>.Fail($"Could not retrieve information for mis integration association for subclient {request.SubClientName}");
                }
                
                // Processes up to 20 incoming orders at once. Many tasks write results and
                // counters, hence the concurrent bag and the Interlocked increments. The order of
                // the bag need not match the request order.
                await Parallel.ForEachAsync(request.Orders, new ParallelOptions { MaxDegreeOfParallelism = 20 },
                    async (incomingOrder, ct) =>
                    {
                        // The key combines the API user name with the integration record id. Two
                        // requests touching the same invoice under the same API user therefore run
                        // the check-then-write below one at a time. The lock is released when this
                        // iteration's using scope ends.
                        var redLockKey = $":SharedPsv:{apiUserName}:{incomingOrder.IntegrationRecordId}";
                        using var sharedPsv = await lockManager.CreateLockAsync(redLockKey);

                        // Matches stored orders on either the incoming id or the integration
                        // record id. A new incoming order without a stored id can still be matched
                        // by integration record, which is needed to detect ownership by another
                        // subclient.
                        var orders = await orderRepository.QueryAsync(x => x.Id == incomingOrder.Id || x.IntegrationRecordId == incomingOrder.IntegrationRecordId);
                        
                        // Determine if the incoming invoice exists in the PSV database and is assigned to a subclient other than the one who triggered this request.
                        var (invoiceExistsOnSharedPsv, subClientName) = InvoiceExistsOnSharedPsv(misIntegrationAssociationId, orders, misSharedIntegrationAssociations);
                        // An invoice owned by another subclient is only logged and skipped. It is
                        // not counted and does not make the request fail.
                        if (invoiceExistsOnSharedPsv)
                        {
                            var assignedMessage = $"Cannot assign invoice {incomingOrder.IntegrationRecordId} to subclient {request.SubClientName}. " +
                                          $"Invoice {incomingOrder.IntegrationRecordId} has already been assigned to subclient {subClientName}.";
                            
                            logger.LogInformation(assignedMessage);
                        }
                        else
                        {
                            // The update branch is chosen only when a stored order has the same
                            // id. A match on integration record alone, not owned by another shared
                            // association, falls through to the create branch.
                            if (orders.FirstOrDefault(x => x.Id == incomingOrder.Id) != null)
                            {
                                // This path does not set the subclient or association ids, so it
                                // saves whatever the mapped incoming order carries.
                                var mappedOrder = mapper.Map<Order>(incomingOrder);
                                var orderResult = await orderRepository.UpdateAsync(mappedOrder);
                                var mergeOrder = mapper.Map<OrderVM>(orderResult);
                                // Each shipment goes through UpdateShipmentAsync, which returns
                                // null for an unknown shipment id or a thrown error. Those
                                // shipments are skipped here rather than inserted.
                                foreach (var shipment in incomingOrder.OrderShipments)
                                {
                                    var shipmentResponse = await UpdateShipmentAsync(new OrderShipmentRequest()
                                    {
                                        Id = shipment.Id, OrderShipment = shipment
                                    });
                                    
                                    if (shipmentResponse != null)
                                    {
                                        mergeOrder.OrderShipments.Add(mapper.Map<OrderShipmentVM>(shipmentResponse));                                        
                                    }
                                }

                                concurrentOrderBag.Add(mapper.Map<OrderVM>(orderResult));
                                // Several iterations can increment the same captured local at
                                // once; Interlocked keeps counts from being lost, as a plain
                                // increment could.
                                Interlocked.Increment(ref updatedCount);
                            }   
                            else
                            {
                                var mappedOrder = mapper.Map<Order>(incomingOrder);
                                // New orders are stamped with the resolved subclient and the
                                // subclient's own association. InvoiceExistsOnSharedPsv later uses
                                // these to attribute the invoice to this subclient.
                                mappedOrder.FkSubClientId = subClientId;
                                mappedOrder.FkMisIntegrationAssociationId = misIntegrationAssociationId;
                                var orderResult = await orderRepository.CreateOrderAsync(mappedOrder);
                                var mergeOrder = mapper.Map<OrderVM>(orderResult);
                                foreach (var shipment in incomingOrder.OrderShipments)
                                {
                                    var mapOrderShipment = mapper.Map<OrderShipment>(shipment);
                                    // Each shipment is linked to the id assigned by the insert, so
                                    // the order must be created before its shipments.
                                    mapOrderShipment.OrderId = orderResult.Id;
                                    var shipmentResult = await orderShipmentRepository.InsertAsync(mapOrderShipment);
                                    
                                    mergeOrder.OrderShipments.Add(mapper.Map<OrderShipmentVM>(shipmentResult));
                                }

                                concurrentOrderBag.Add(mapper.Map<OrderVM>(orderResult));
                                Interlocked.Increment(ref createdCount);
                            }
                        }
                    });

                // For example, three incoming orders where one exists, one is new and one belongs
                // to another subclient give Updated 1, Created 1, and two entries in Orders.
                response.Orders = concurrentOrderBag.ToList();
                // Order is an arbitrary entry from the bag, or an empty view model when nothing
                // was written.
                response.Order = response.Orders.FirstOrDefault() ?? new OrderVM();
                response.Created = createdCount;
                response.Updated = updatedCount;
                // IsSuccessful is true even when every incoming record was skipped.
                response.IsSuccessful = true;
                    
                return Result<OrderResponse>.Success(response);
            }
            
            // Single-order path. If request.Order is null, dereferencing it throws, and the catch
            // turns that into a failed result.
            var order = await orderRepository.QueryFirstOrDefaultAsync(x => x.Id == request.Order.Id);

            if (order != null)
            {
                var mapOrder = mapper.Map<Order>(request.Order);
                var updatedOrder = await orderRepository.UpdateAsync(mapOrder);

                response.IsSuccessful = updatedOrder is { Id: > 0 };
                    
                return Result<OrderResponse>.Success(response);
            }

            var message = $"Order id {request?.Order?.Id} is invalid";
            logger.LogError(message);
                
            return Result<OrderResponse>.Fail(message);
        }
        catch (Exception e)
        {
            logger.LogError(e.Message);
            return Result<OrderResponse>.Fail(e.Message);
        }
    }

    /// <summary>
    /// Converts an import request into an OrderRequest and runs the same UpdateAsync logic. A null
    /// Orders list throws from this loop, and this method does not catch it.
    /// </summary>
    public async Task<IResult<OrderResponse>> ImportUpdateAsync(ImportOrderRequest request)
    {
        var updateRequest = new OrderRequest()
        {
            Id = request.Id,
            ClientName = request.ClientName,
            SiteName = request.SiteName,
            SubClientName = request.SubClientName,
            Order = mapper.Map<OrderVM>(request.Order),
            Orders = new List<OrderVM>()
        };

        foreach (var order in request.Orders)
        {
            var mapOrder = mapper.Map<OrderVM>(order);
            // Shipments are mapped separately and assigned after the order mapping. This replaces
            // whatever shipment list the order mapping produced.
            mapOrder.OrderShipments = mapper.Map<List<OrderShipmentVM>>(order.OrderShipments);

            updateRequest.Orders.Add(mapOrder);
        }
        
        return await UpdateAsync(updateRequest);
    }

    /// <summary>
    /// Performs a soft delete: the status is set to DELETED and the row is saved. Queries must
    /// filter on that status, as GetAllBySubClientNameAsync does.
    /// </summary>
    public async Task<IResult<OrderResponse>> DeleteAsync(OrderRequest request)
    {
        var response = new OrderResponse();

        try
        {
            // Formats the nullable id as text and parses it back. A null id becomes an empty
            // string, which fails to parse and leads to the invalid-id failure below.
            if (int.TryParse($"{request?.Id}", out var orderId))
            {
                var order = await orderRepository.QueryFirstOrDefaultAsync(x => x.Id == orderId);

                // This runs even when the order is missing. The null check on the order, not this
                // flag, then sends a missing order to the invalid-id failure.
                var canDelete = await CanDelete(orderId);
                if (order != null && canDelete)
                {
                    order.OrderStatus = "DELETED";
                    var deletedOrder = await orderRepository.UpdateAsync(order);
                
                    response.IsSuccessful = deletedOrder is { Id: > 0 };
                    
                    return Result<OrderResponse>.Success(response);
                }

                
                if (order != null && !canDelete)
                {
                    return Result<OrderResponse>.Fail($"Cannot delete order.");
                }

                var message = $"Order id {request.Id} is invalid";
                logger.LogWarning(message);
                
                return Result<OrderResponse>.Fail(message);
            }
            
            var message2 = $"Order id {request.Id} is invalid";
            logger.LogWarning(message2);
                
            return Result<OrderResponse>.Fail(message2);
        }
        catch (Exception e)
        {
            logger.LogError(e.Message);
            return Result<OrderResponse>.Fail(e.Message);
        }
    }

    /// <summary>
    /// Lists the subclient's non-deleted orders created within the inclusive StartDate to EndDate
    /// range. It then fills CanShip and CanDelete for each order with two more queries per order,
    /// run one after another.
    /// </summary>
    public async Task<IResult<OrderResponse>> GetAllBySubClientNameAsync(OrderRequest request)
    {
        var response = new OrderResponse();

        try
        { 
            var subclientResult = await subClientProcessor.GetSubClientIdFromName(request.SubClientName);
            var subClientId = subclientResult.Succeeded ? subclientResult.Data : 0;
            if (subClientId == 0)
            {
                return Result<OrderResponse>.Fail("Failed to retrieve subclient");
            }
            
            var orders = await orderRepository.QueryAsync(
                x => x.FkSubClientId == subClientId 
                                         && x.OrderStatus != "DELETED" 
                                         && x.CreateDateUtc >= request.StartDate 
                                         && x.CreateDateUtc <= request.EndDate
                );
                                             
            response.Orders = mapper.Map<List<OrderVM>>(orders);
            
            foreach (var o in response.Orders)
            {
                o.CanShip = await CanShip(o.Id);
                o.CanDelete = await CanDelete(o.Id);
            }
            response.Order = response.Orders.FirstOrDefault() ?? new OrderVM();
            // IsSuccessful is false when no orders fall in the range, even though the returned
            // result still succeeds.
            response.IsSuccessful = response?.Order?.Id > 0 && response.Order.Id > 0;
            
            return Result<OrderResponse>.Success(response);
        }
        catch (Exception e)
        {
            response.IsSuccessful = false;
            response.Message = e.Message;
            logger.LogError(response.Message);
            
            return Result<OrderResponse>.Fail(response.Message);
        }
    }
    
    /// <summary>
    /// Reads the order's shipment ids in one projected query and hands each to the shipment
    /// processor. The response only says that processing has started. A missing request id becomes
    /// 0. When no order matches, ToList on the null projection throws, and the catch returns the
    /// generic failure.
    /// </summary>
    public async Task<IResult<OrderResponse>> Ship(OrderRequest request)
    {
        
        try
        {
            var orderId = request.Id.GetValueOrDefault();
            var shipmentIds = (await orderRepository.QueryAsync<IEnumerable<int>>(x => x.Id == orderId, 
                    p =>
                        p.FkOrderShipments.Select(s => s.Id)))
                .FirstOrDefault().ToList();

            foreach (var shipmentId in shipmentIds)
            {
               // Shipments are handed off one at a time. A failure on one ends the loop, and
               // earlier shipments stay handed off.
               await orderShipmentProcessor.ShipOrderShipment(shipmentId);
            }

            return Result<OrderResponse>.Success(new OrderResponse()
            {
                IsSuccessful = true,
                Message = "Processing Shipments"
            });
        }
        catch (Exception e)
        {
            logger.LogError(e,$"{nameof(Ship)} failed: Message: {e.Message} | Inner Exception: {e.InnerException}");

            return Result<OrderResponse>.Fail("Shipment Processing Failed");
        }
    }

    /// <summary>
    /// Recomputes the order's total weight from its shipment packages and saves it, skipping any
    /// package that has a DELETED event. For example, packages of 10, 6 and 4 ounces, where the
    /// 4-ounce one has a DELETED event, give 16.
    /// </summary>
    public async Task UpdateOrderWeight(int orderId)
    {
        try
        {
            // Only the weight and event statuses are projected into new Package objects, which is
            // all the sum and the DELETED filter need.
            var packages = (await orderRepository.QueryAsync(o => o.Id == orderId,
                    o => o.FkOrderShipments.SelectMany( os => os.FkOrderShipmentPackages.Select(osp =>
                        new Package {
                            WeightInOunces = osp.WeightInOunces, 
                            FkPackageEvents = osp.FkPackageEvents.Select(pe => new PackageEvent { Status = pe.Status}).ToList()})
                        .Where(osp => !osp.FkPackageEvents.Any(pe => pe.Status == "DELETED")))))
                .FirstOrDefault();

            // When no order matches, packages is null and the weight falls back to 0. The lookup
            // below then returns null, and setting the weight throws into the catch.
            var weightInOunces =
                packages?.Sum((p) =>
                {
                    return p.WeightInOunces;
                }) ?? 0;

            var order = await orderRepository.QueryFirstOrDefaultAsync(o => o.Id == orderId);
            order.WeightInOunces = weightInOunces;
            
            await orderRepository.UpdateAsync(order);
        }
        catch (Exception e)
        {
            logger.LogError(e,$"{nameof(UpdateOrderWeight)} failed: Message: {e.Message} | Inner Exception: {e.InnerException}");
        }
    }

    /// <summary>
    /// Sets the order cost to the package costs plus the fees of every extra service code on those
    /// packages, skipping packages with a DELETED event. For example, package costs of 5.00 and
    /// 3.50 with a single 1.25 fee give 9.75.
    /// </summary>
    public async Task UpdateOrderCosts(int orderId)
    {
        try
        {
            var packages = (await orderRepository.QueryAsync(o => o.Id == orderId,
                    o => o.FkOrderShipments.SelectMany( os => os.FkOrderShipmentPackages.Select(osp =>
                        new Package {
                            Cost = osp.Cost,
                            FkExtraServiceCodes = osp.FkExtraServiceCodes.ToList(),
                            FkPackageEvents = osp.FkPackageEvents.Select(pe => new PackageEvent { Status = pe.Status}).ToList()})
                        .Where(osp => !osp.FkPackageEvents.Any(pe => pe.Status == "DELETED")))))
                .FirstOrDefault();

            var cost =
                packages?.Sum((p) =>
                {
                    return p.Cost;
                }) ?? 0;

            var extraFees =
                packages?.Sum((p) =>
                {
                    // A package with no extra service codes adds 0 in fees.
                    return p.FkExtraServiceCodes.Sum((esc) =>
                    {
                        return esc.Fee;
                    });
                }) ?? 0;
            
            var order = await orderRepository.QueryFirstOrDefaultAsync(o => o.Id == orderId);
            // Cost and fees are summed separately over the same filtered packages, then added, so
            // the stored cost already includes the fees.
            order.Cost = cost + extraFees;
            
            await orderRepository.UpdateAsync(order);
        }
        catch (Exception e)
        {
            logger.LogError(e,$"{nameof(UpdateOrderCosts)} failed: Message: {e.Message} | Inner Exception: {e.InnerException}");
        }
    }

    /// <summary>
    /// Returns the mapped order with CanShip and CanDelete filled from its shipment statuses. A
    /// missing order makes order.Id throw, which comes back as the generic failure.
    /// </summary>
    public async Task<IResult<OrderResponse>> GetByIdAsync(OrderRequest request)
    {
        try
        {
            var order = await orderRepository.QueryFirstOrDefaultAsync(o => o.Id == request.Id);
            var orderVM = mapper.Map<OrderVM>(order);
            
            orderVM.CanShip = await CanShip(order.Id);
            orderVM.CanDelete = await CanDelete(order.Id);
            
            return Result<OrderResponse>.Success(new OrderResponse()
            {
                IsSuccessful = true,
                Order = orderVM
            });
        }
        catch (Exception e)
        {
            logger.LogError(e,$"{nameof(GetByIdAsync)} failed: Message: {e.Message} | Inner Exception: {e.InnerException}");
            return Result<OrderResponse>.Fail("Failed to retrieve order");
        }
    }

    /// <summary>
    /// A failed subclient lookup is passed on as id 0 instead of ending the call; the repository's
    /// lookup with id 0 decides the outcome.
    /// </summary>
    public async Task<IResult<OrderVM>> GetOrderByIntegrationRecord(string subClientName, int integrationRecordId, IntegrationType integrationType)
    {
        try
        {
            var subClientIdResult = await subClientProcessor.GetSubClientIdFromName(subClientName);
            var subClientId = subClientIdResult.Succeeded ? subClientIdResult.Data : 0;
            
            var order = await orderRepository.GetOrderByIntegrationRecord(subClientId, integrationRecordId, integrationType);
            return Result<OrderVM>.Success(mapper.Map<OrderVM>(order));
        }
        catch (Exception e)
        {
            logger.LogError(e,$"{nameof(GetOrderByIntegrationRecord)} failed: Message: {e.Message} | Inner Exception: {e.InnerException}");
            return Result<OrderVM>.Fail($"Failed to retrieve order by {integrationType.ToString()} integration record id {integrationRecordId}.");
        }
    }

    /// <summary>
    /// Maps each order, then maps each shipment in its FkOrderShipments collection one by one and
    /// appends it to the view model's shipment list.
    /// </summary>
    public async Task<IResult<List<OrderVM>>> GetOrdersByIntegrationRecords(List<int> integrationRecordIds, string subClientName, IntegrationType integrationType)
    {
        try
        {
            var subClientIdResult = await subClientProcessor.GetSubClientIdFromName(subClientName);
            var subClientId = subClientIdResult.Succeeded ? subClientIdResult.Data : 0;

            var orders = await orderRepository.GetOrdersByIntegrationRecords(subClientId, integrationRecordIds, integrationType);
            var orderList = new List<OrderVM>();
            
            // The same subclient-id fallback applies: a failed lookup is queried as id 0 rather
            // than reported.
            foreach (var o in orders) 
            { 
                var orderVM = mapper.Map<OrderVM>(o);
                var orderShipmentList = new List<OrderShipmentVM>();
                
                foreach (var s in o.FkOrderShipments) 
                {
                    var orderShipmentVM = mapper.Map<OrderShipmentVM>(s);
                    
                    orderVM.OrderShipments.Add(orderShipmentVM);
                }
                
                orderList.Add(orderVM);
            }

            return Result<List<OrderVM>>.Success(orderList);
        }
        catch (Exception e)
        {
            logger.LogError(e,$"{nameof(GetOrdersByIntegrationRecords)} failed: Message: {e.Message} | Inner Exception: {e.InnerException}");
            return Result<List<OrderVM>>.Fail($"Failed to retrieve {integrationType.ToString()} orders by integration record ids {string.Join<int>(",", integrationRecordIds.ToArray())}.");
        }
    }

    public async Task<IResult<bool>> SetSyncBackErrorOccurred(int orderId, bool syncBackErrorOccurred)
    {
        try
        {
            var updateSuccessful = await orderRepository.SetSyncBackErrorOccurred(orderId, syncBackErrorOccurred);
            // A false from the repository gives the same failure message as an exception.
            return updateSuccessful ? Result<bool>.Success(updateSuccessful) : Result<bool>.Fail($"Failed to set sync back error occurred to {syncBackErrorOccurred} on order id ({orderId}).");
        }
        catch (Exception e)
        {
            logger.LogError(e,$"{nameof(SetSyncBackErrorOccurred)} failed: Message: {e.Message} | Inner Exception: {e.InnerException}");
            return Result<bool>.Fail($"Failed to set sync back error occurred to {syncBackErrorOccurred} on order id ({orderId}).");
        }
    }

    /// <summary>
    /// Finds the order for the invoice through the subclient and integration record, then maps that
    /// order's package charges. A null mapping result becomes an empty list.
    /// </summary>
    public async Task<IResult<List<DaldeZoCore.Integrations.Models.PrintSmithVision.InvoiceCharge>>> GetPackageChargesForInvoice(GetPackageChargesForOrderRequest request)
    {
        try
        {
            var subClientIdResult = await subClientProcessor.GetSubClientIdFromName(request.SubClientName);
            var subClientId = subClientIdResult.Succeeded ? subClientIdResult.Data : 0;
            
            var orderId = await orderRepository.GetOrderIdByIntegrationRecord(subClientId, request.InvoiceId, request.IntegrationType);
            var packages = await orderRepository.GetPackageChargesForOrder(orderId);
            
            return Result<List<DaldeZoCore.Integrations.Models.PrintSmithVision.InvoiceCharge>>.Success((mapper.Map<List<DaldeZoCore.Integrations.Models.PrintSmithVision.InvoiceCharge>>(packages)) ?? new List<DaldeZoCore.Integrations.Models.PrintSmithVision.InvoiceCharge>());
        }
        catch (Exception e)
        {
            logger.LogError(e,$"{nameof(GetPackageChargesForInvoice)} failed: Message: {e.Message} | Inner Exception: {e.InnerException}");
            return Result<List<DaldeZoCore.Integrations.Models.PrintSmithVision.InvoiceCharge>>.Fail($"Failed to retrieve package charges for invoice id {request.InvoiceId}.");
        }
    }

    /// <summary>
    /// Projects only AccountName into new Order objects. It then returns the distinct names in
    /// default ascending string order. A null repository result gives an empty list.
    /// </summary>
    public async Task<IResult<List<string>>> GetAccountNamesOnOrdersByIntegrationType(string subClientName, IntegrationType integrationType)
    {
        try
        {
            var orders = await orderRepository.QueryAsync<Order>(
                o => o.IntegrationType == integrationType && o.SubClientName == subClientName,
                o => new Order
                {
                    AccountName = o.AccountName
                }
            );

            orders ??= new List<Order>();

            return Result<List<string>>.Success(orders
                .Select(o => o.AccountName)
                .Distinct()
                .OrderBy(x => x)
                .ToList());
        }
        catch (Exception e)
        {
            logger.LogError(e,$"{nameof(GetAccountNamesOnOrdersByIntegrationType)} failed: Message: {e.Message} | Inner Exception: {e.InnerException}");
            return Result<List<string>>.Fail($"Failed to retrieve account names");
        }
    }

    /// <summary>
    /// Passes the subclient ids and integration type straight to the repository and maps the
    /// grouped records it returns.
    /// </summary>
    public async Task<IResult<List<SubClientIntegrationRecords>>> GetIntegrationRecordsForSubClients(List<int> subClientIds, IntegrationType integrationType)
    {
        try
        {
            var orderList = await orderRepository.GetIntegrationRecordsForSubClients(subClientIds, integrationType);
            return Result<List<SubClientIntegrationRecords>>.Success(mapper.Map<List<SubClientIntegrationRecords>>(orderList));
        }
        catch (Exception e)
        {
            logger.LogError(e,$"{nameof(GetIntegrationRecordsForSubClients)} failed: Message: {e.Message} | Inner Exception: {e.InnerException}");
            return Result<List<SubClientIntegrationRecords>>.Fail("Failed to retrieve subclient integration records");
        }
    }

    /// <summary>
    /// Shipping is allowed when at least one shipment is IMPORTED, CREATED or EXCEPTION. Unlike
    /// CanDelete, there is no null check, so a null status list throws from Contains. Both callers
    /// only pass ids of orders they have already found.
    /// </summary>
    private async Task<bool> CanShip(int orderId)
    {
        var shipmentStatuses = (await orderRepository.QueryAsync(o => o.Id == orderId,
                o => o.FkOrderShipments.Select(os => os.OrderShipmentStatus)))
            .FirstOrDefault();

        return shipmentStatuses.Contains("IMPORTED") || shipmentStatuses.Contains("CREATED") || shipmentStatuses.Contains("EXCEPTION");
    }

    /// <summary>
    /// An order with no shipments, or with a null status list, can be deleted. Otherwise any
    /// shipment that is PROCESSING, PROCESSED, COMPLETED or EXCEPTION blocks deletion. For example,
    /// statuses CREATED and EXCEPTION give CanShip true but CanDelete false.
    /// </summary>
    private async Task<bool> CanDelete(int orderId)
    {
        var shipmentStatuses = (await orderRepository.QueryAsync(o => o.Id == orderId,
                o => o.FkOrderShipments.Select(os => os.OrderShipmentStatus)))
            .FirstOrDefault();

        if (shipmentStatuses == null || !shipmentStatuses.Any())
        {
            return true;
        }
        
        return !shipmentStatuses.Contains("PROCESSING") && !shipmentStatuses.Contains("PROCESSED") &&
               !shipmentStatuses.Contains("COMPLETED") && !shipmentStatuses.Contains("EXCEPTION");
    }
    
    /// <summary>
    /// Saves the mapped incoming shipment only if a row with request.Id exists. It returns null for
    /// an unknown id or any exception, so the bulk loop can skip that shipment instead of failing
    /// the order.
    /// </summary>
    private async Task<OrderShipment> UpdateShipmentAsync(OrderShipmentRequest request)
    {
        var response = new OrderShipmentVM();
        
        try
        {
            var ship = await orderShipmentRepository.QueryFirstOrDefaultAsync(x => x.Id == request.Id);
         
            if (ship != null)
            {
                var mapShipment = mapper.Map<OrderShipment>(request.OrderShipment);
                return await orderShipmentRepository.UpdateAsync(mapShipment);
            }

            var err = $"OrderShipment id {request?.OrderShipment?.Id} is invalid";
            logger.LogError(err);
            return null;
        }
        catch (Exception e)
        {
            logger.LogError(e.Message);
            return null;
        }
    }

    /// <summary>
    /// Reports whether any candidate order belongs to a different association that appears in the
    /// shared list, and names the owning subclient. For example, with own association 7 and shared
    /// list [7, 9], a stored order on association 9 gives true. An order on association 7, on no
    /// association, or on association 12 gives false.
    /// </summary>
    private (bool invoiceExistsOnSharedPsv, string subClientName) InvoiceExistsOnSharedPsv(int misIntegrationAssociationId, 
                                                                    List<Order> orders, List<MisIntegrationAssociationVM> associations)
    {
        bool invoiceExistsOnSharedPsv = false;
        string subClientName = String.Empty;
        
        // Gets only the mis integration association id's of subclients mapped to this workstation.
        var sharedMisIntegrationAssociationIdList = associations.Select(x => x.MisIntegrationAssociationId).ToList();

        // Gets the incoming invoice from the database if it exists, in order to determine if it's already been assigned to a subclient.
        var invoice = orders.Where(o => o.FkMisIntegrationAssociationId != misIntegrationAssociationId
                                        && o.FkMisIntegrationAssociationId.HasValue
                                        && sharedMisIntegrationAssociationIdList.Contains(o.FkMisIntegrationAssociationId.Value)).FirstOrDefault();

        // The invoice has already been assigned to another subclient. 
        if (invoice != null)
        {
            invoiceExistsOnSharedPsv = true;
            // The owner's name is found by matching the order's subclient id in the shared list.
            // With no match it is an empty string, while the flag stays true.
            subClientName = associations.Where(x => x.SubClientId == invoice.FkSubClientId).Select(x => x.SubClientName).FirstOrDefault() ?? string.Empty;
        }

        return (invoiceExistsOnSharedPsv, subClientName);
    }
}

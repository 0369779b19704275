/*
 * Serves a subclient's integration work against an external invoice API reached through
 * printSmithVisionApiClient. It fetches tokens and production locations, builds import candidates
 * from synced invoices, pushes and reconciles package charges, and reads or triggers invoice sync
 * status. Import runs GetImportOrdersAsync → GetAllIntegrationOrdersAsync: it checks the MIS
 * association, loads filters, narrows the incomplete synced invoices, drops invoices already
 * claimed by sharing subclients, then merges each invoice into an existing or new OrderVM with
 * shipments. Charge calls read the PopulateShippingCostWithPostage setting each time. Public
 * methods turn failures into failed results rather than throwing.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models.IntegrationConfiguration;
using ParcelPrep.Web.Domain.Models.OrderIntegrations;
using ParcelPrep.Web.Domain.Models.Orders;
using ParcelPrep.Web.Domain.Models.OrderShipments;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Common.Utilities;
using DaldeZoCore.Integrations.Interfaces;
using DaldeZoCore.Integrations.Models.PrintSmithVision;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;
using AutoMapper;
using DaldeZoCore.Integrations.Models.PrintSmithVision.Request;

namespace ParcelPrep.Web.Domain.Processor
{
    /// <summary>
    /// Holds no per-call state: every field is an injected dependency assigned once in the
    /// constructor, so methods do not depend on being called in any particular order.
    /// </summary>
    public class OrderIntegrationsProcessor : IOrderIntegrationsProcessor
    {
        /// <summary>
        /// Read only for the default look-back period, under the key
        /// PrintSmithVisionApis:DefaultInvoiceLookBack.
        /// </summary>
        private readonly IConfiguration configuration;
        private readonly IIntegrationFilterProcessor integrationFilterProcessor;
        private readonly IIntegrationSettingProcessor integrationSettingProcessor;
        private readonly IOrderProcessor orderProcessor;
        private readonly IOrderShipmentRepository orderShipmentRepository;
        private readonly ILogger<OrderIntegrationsProcessor> logger;
        private readonly IMapper mapper;
        private readonly IMisIntegrationAssociationProcessor misIntegrationAssociationProcessor;
        private readonly IPackageRepository packageRepository;
        private readonly IPrintSmithVisionApiClient printSmithVisionApiClient;
        private readonly IPsvAccountSyncProcessor psvAccountSyncProcessor;
        private readonly IPsvSyncStatusProcessor psvSyncStatusProcessor;
        private readonly IPsvInvoiceSyncProcessor psvInvoiceSyncProcessor;
        private readonly ISubClientProcessor subClientProcessor;

        /// <summary>
        /// Only stores the injected dependencies; no lookups or API calls happen until a method
        /// runs.
        /// </summary>
        public OrderIntegrationsProcessor(IConfiguration configuration,
            IIntegrationFilterProcessor integrationFilterProcessor, 
            IIntegrationSettingProcessor integrationSettingProcessor, 
            IOrderProcessor orderProcessor, 
            IOrderShipmentRepository orderShipmentRepository, 
            ILogger<OrderIntegrationsProcessor> logger, 
            IMapper mapper, 
            IMisIntegrationAssociationProcessor misIntegrationAssociationProcessor,
            IPackageRepository packageRepository, 
            IPrintSmithVisionApiClient printSmithVisionApiClient, 
            IPsvAccountSyncProcessor psvAccountSyncProcessor, 
            IPsvSyncStatusProcessor psvSyncStatusProcessor, 
            IPsvInvoiceSyncProcessor psvInvoiceSyncProcessor, 
            ISubClientProcessor subClientProcessor)
        {
            this.configuration = configuration;
            this.integrationFilterProcessor = integrationFilterProcessor;
            this.integrationSettingProcessor = integrationSettingProcessor;
            this.orderProcessor = orderProcessor;
            this.orderShipmentRepository = orderShipmentRepository;
            this.logger = logger;
            this.mapper = mapper;
            this.misIntegrationAssociationProcessor = misIntegrationAssociationProcessor;
            this.packageRepository = packageRepository;
            this.printSmithVisionApiClient = printSmithVisionApiClient;
            this.psvAccountSyncProcessor = psvAccountSyncProcessor;
            this.psvSyncStatusProcessor = psvSyncStatusProcessor;
            this.psvInvoiceSyncProcessor = psvInvoiceSyncProcessor;
            this.subClientProcessor = subClientProcessor;
        }

        /// <summary>
        /// Forwards the caller's base URL and credentials to the API client and returns only the
        /// token. An unsuccessful response and a thrown exception both give Fail with the same
        /// fixed text, so a caller cannot tell them apart, and the client's own message is not
        /// passed on.
        /// </summary>
        public async Task<IResult<PrintSmithApiResponse>> GetTokenAsync(IntegrationTokenRequest request)
        {
            try
            {
                var response = await printSmithVisionApiClient.GetToken(new PsvRequest
                {
                    BaseUrl = request.BaseUrl,
                    ApiUserName = request.ApiUserName,
                    ApiUserPassword = request.ApiUserPassword
                });

                if (!response.IsSuccessful)
                {
                    string warningMessage = "Get token failed";
                    logger.LogWarning(warningMessage);

                    return Result<PrintSmithApiResponse>.Fail(warningMessage);
                }

                return Result<PrintSmithApiResponse>.Success(new PrintSmithApiResponse
                {
                    Token = response.Token
                });
            }
            catch (Exception ex)
            {
                // Same text as the unsuccessful-response branch; only that fixed text is logged,
                // at warning level, not the exception object.
                string errorMessage = "Get token failed";
                logger.LogWarning(errorMessage);

                return Result<PrintSmithApiResponse>.Fail(errorMessage);
            }
        }

        /// <summary>
        /// Turns the helper's IsSuccessful flag into an IResult. Success carries the whole
        /// response, including Orders. Fail carries only Message, which is empty when the subclient
        /// has no usable MIS association and holds the exception text when the helper caught one.
        /// </summary>
        public async Task<IResult<IntegrationOrdersResponse>> GetImportOrdersAsync(IntegrationOrdersRequest request)
        {
            var response = await GetAllIntegrationOrdersAsync(request);

            if (response.IsSuccessful)
            {
                return Result<IntegrationOrdersResponse>.Success(response);
            }

            return Result<IntegrationOrdersResponse>.Fail(response.Message);
        }

        /// <summary>
        /// Only IntegrationType.PrintSmith looks anything up; any other type returns Success with
        /// an empty list, not a failure. Names come from psvAccountSyncProcessor, not from the API
        /// client.
        /// </summary>
        public async Task<IResult<List<PsvAccountSyncVM>>> GetAccountNames(IntegrationType type, string subClientName)
        {
            try
            {
                List<PsvAccountSyncVM> accountNames = new();

                switch (type)
                {
                    case IntegrationType.PrintSmith:
                        accountNames = await psvAccountSyncProcessor.GetAccountsForSubClient(subClientName);
                        break;
                }

                return Result<List<PsvAccountSyncVM>>.Success(accountNames);
            }
            catch (Exception ex)
            {
                // The integration label in the log line is empty for any type other than
                // PrintSmith.
                string warningMessage = $"Error retrieving account names for subclient {subClientName} for integration {(type == IntegrationType.PrintSmith ? "PrintSmith Vision" : string.Empty)}";
                logger.LogError(warningMessage);

                return Result<List<PsvAccountSyncVM>>.Fail("Could not retrieve account names");
            }
        }

        /// <summary>
        /// Unlike GetAccountNames, this calls the API directly, sending clientId and clientSecret
        /// as the API user name and password. A non-PrintSmith type returns Success with an empty
        /// list. An unsuccessful API response returns Fail with the API's own message, while an
        /// exception returns a fixed message.
        /// </summary>
        public async Task<IResult<List<string>>> GetProductionLocations(IntegrationType type, string baseUrl, string clientId, string clientSecret)
        {
            try
            {
                List<string> productionLocations = new();

                switch (type)
                {
                    case IntegrationType.PrintSmith:
                        var productionLocationsResponse = await printSmithVisionApiClient.GetProductionLocations(new PsvRequest
                        {
                            BaseUrl = baseUrl,
                            ApiUserName = clientId,
                            ApiUserPassword = clientSecret
                        });

                        if (productionLocationsResponse.IsSuccessful)
                        {
                            productionLocations = productionLocationsResponse.ProductionLocations;
                        }
                        else
                        {
                            return Result<List<string>>.Fail(productionLocationsResponse.Message);
                        }

                        break;
                }

                return Result<List<string>>.Success(productionLocations);
            }
            catch (Exception ex)
            {
                string warningMessage = $"Error retrieving production locations for client id {clientId} for integration {(type == IntegrationType.PrintSmith ? "PrintSmith Vision" : string.Empty)}";
                logger.LogError(warningMessage);

                return Result<List<string>>.Fail("Could not retrieve production locations");
            }
        }

        /// <summary>
        /// Builds the import list from invoices that psvInvoiceSyncProcessor already holds, not
        /// from a live API call. Each filter step only narrows psvInvoices. An empty value list
        /// skips that step entirely, so with no filters every incomplete invoice in the look-back
        /// window is returned.
        /// </summary>
        private async Task<IntegrationOrdersResponse> GetAllIntegrationOrdersAsync(IntegrationOrdersRequest request)
        {
            try
            {
                var misIntegrationAssociationResult = await misIntegrationAssociationProcessor.GetMisIntegrationAssociationForSubClient(request.SubClientName, request.IntegrationType);
                // A failed association lookup is treated the same as no association.
                var misIntegrationAssociation = misIntegrationAssociationResult.Succeeded ? misIntegrationAssociationResult.Data : null;

                // An association without an ApiUserName counts as missing. This returns
                // IsSuccessful false with an empty Message, so GetImportOrdersAsync reports Fail
                // with no text, unlike the exception path.
                if (misIntegrationAssociation == null || misIntegrationAssociation.ApiUserName.HasNoValue())
                {
                    logger.LogWarning($"No mis integration association record found for subclient {request.SubClientName}");
                    return new IntegrationOrdersResponse
                    {
                        IsSuccessful = false,
                        Message = string.Empty,
                        Orders = new List<OrderVM>()
                    };
                }

                var filters = await GetFilters(request.SubClientName, request.IntegrationType);
                var lookBackDays = GetLookBackDaysFilterValue(filters);
                var baseFilterDate = DateTime.UtcNow;
                // Example: with no LookBackDays filter and no configuration entry, lookBackDays is
                // 30, so lookBackDate is 30 days before the current UTC time.
                var lookBackDate = baseFilterDate.AddDays(lookBackDays * -1);
                var allPsvInvoices = await psvInvoiceSyncProcessor.GetInvoicesForSubClientByFilterDate(request.SubClientName, lookBackDate);
                // Completed invoices are dropped before any filter runs, so a finished invoice
                // never comes back for import even inside the window.
                var psvInvoices = allPsvInvoices.Where(x => x.Completed == false).ToList();
                var customers = GetCustomerFilterValues(filters);

                if (customers.Any())
                {
                   // Customer matching compares AccountName exactly through the list's Contains,
                   // so case and spacing must agree with the filter value.
                   psvInvoices = psvInvoices.Where(x => customers.Contains(x.AccountName)).ToList();
                }

                var jobMethods = GetJobMethodFilterValues(filters);

                if (jobMethods.Any())
                {
                    // Enumerates the original list while removing from a copy, because removing
                    // from the list being enumerated would throw. An invoice stays when at least
                    // one of its jobs has a listed JobType: filter [Ship] keeps jobs [Pickup,
                    // Ship] and drops [Pickup]. An invoice with no jobs is dropped.
                    var keptInvoices = psvInvoices.ToList();

                    foreach (var psvInvoice in psvInvoices)
                    {
                        if (!psvInvoice.PsvJobSyncs.Select(j => j.JobType).ToList().Exists(jt => jobMethods.Contains(jt)))
                        {
                            keptInvoices.Remove(psvInvoice);
                        }
                    }

                    psvInvoices = keptInvoices;
                }

                var productionLocations = GetProductionLocationFilterValues(filters);

                if (productionLocations.Any())
                {
                    // Same keep-if-any-job-matches rule as the job-method step, applied to
                    // ProductionLocationName. With both filters set, each must be met, possibly by
                    // different jobs of the same invoice.
                    var keptInvoices = psvInvoices.ToList();

                    foreach (var psvInvoice in psvInvoices)
                    {
                        if (!psvInvoice.PsvJobSyncs.Select(j => j.ProductionLocationName).ToList().Exists(jt => productionLocations.Contains(jt)))
                        {
                            keptInvoices.Remove(psvInvoice);
                        }
                    }

                    psvInvoices = keptInvoices;
                }

                var psvInvoiceIds = psvInvoices.Select(x => x.InvoiceId).ToList();
                // Removes ids already tied to orders of other subclients that share this
                // subclient's MIS association.
                var filteredInvoiceIdsResult = await FilterInvoicesOnSharedMisIntegrationAssociations(psvInvoiceIds, request.SubClientName, request.IntegrationType);

                // If that filtering fails, the unfiltered ids are kept and the import goes on.
                psvInvoiceIds = filteredInvoiceIdsResult.Succeeded ? filteredInvoiceIdsResult.Data : psvInvoiceIds;

                // Brings psvInvoices back in line with the surviving ids, so the loop below works
                // on the same set used to look up existing orders.
                psvInvoices = psvInvoices.Where(x => psvInvoiceIds.Contains(x.InvoiceId)).ToList();

                var ordersByIntegrationRecordsResult = await orderProcessor.GetOrdersByIntegrationRecords(psvInvoiceIds, request.SubClientName, request.IntegrationType);
                // A failed lookup is treated as no existing orders, so every invoice is then built
                // as a new order.
                var ordersByIntegrationRecords = ordersByIntegrationRecordsResult.Succeeded ? ordersByIntegrationRecordsResult.Data : new List<OrderVM>();
                var orders = new List<OrderVM>();

                foreach (var psvInvoiceSyncVM in psvInvoices)
                {
                    // An existing order matches when its IntegrationRecordId equals the InvoiceId;
                    // if several match, the first wins. Otherwise a fresh OrderVM keeps a default
                    // Id, which is what makes IsExistingOrder false.
                    var order = ordersByIntegrationRecords.Where(o => o.IntegrationRecordId == psvInvoiceSyncVM.InvoiceId).FirstOrDefault() ?? new OrderVM();
                    order.IsExistingOrder = order.Id != default;
                    // Saved before mapping because mapper.Map writes invoice data over the order;
                    // for existing orders it is written back afterwards, so the stored status
                    // survives the re-map.
                    var currentOrderStatus = order.OrderStatus;
                    mapper.Map(psvInvoiceSyncVM, order);
                    // The firm name stands in when the mapped FromName is empty.
                    order.FromName = order.FromName.HasNoValue() ? order.FromFirm : order.FromName;

                    if (order.IsExistingOrder)
                    {
                        order.OrderStatus = currentOrderStatus;
                    }

                    // Each job becomes one shipment, matched by IntegrationRecordId equal to
                    // JobId. Invoice fields are mapped first and job fields second, so job values
                    // win wherever both map the same member.
                    foreach (var psvJobSyncVM in psvInvoiceSyncVM.PsvJobSyncs)
                    {
                        var orderShipment = order.OrderShipments.Where(os => os.IntegrationRecordId == psvJobSyncVM.JobId).FirstOrDefault();
                        var orderShipmentExists = orderShipment != null;
                        // Saved before mapping and restored below, as is done for the order
                        // status; new shipments keep whatever status the mapping gives them.
                        var currentOrderShipmentStatus = orderShipment?.OrderShipmentStatus ?? string.Empty;

                        if (orderShipmentExists)
                        {
                            mapper.Map(psvInvoiceSyncVM, orderShipment);
                            mapper.Map(psvJobSyncVM, orderShipment);
                            orderShipment.FromName = orderShipment.FromName.HasNoValue() ? orderShipment.FromFirm : orderShipment.FromName;
                            orderShipment.ToName = orderShipment.ToName.HasNoValue() ? orderShipment.ToFirm : orderShipment.ToName;
                            orderShipment.OrderShipmentStatus = currentOrderShipmentStatus;
                        }
                        else
                        {
                            // New shipments are appended to order.OrderShipments, so a JobId
                            // repeated within one invoice finds the shipment just added on its
                            // next pass and updates it instead of adding another.
                            orderShipment = mapper.Map<OrderShipmentVM>(psvInvoiceSyncVM);
                            mapper.Map(psvJobSyncVM, orderShipment);
                            orderShipment.FromName = orderShipment.FromName.HasNoValue() ? orderShipment.FromFirm : orderShipment.FromName;
                            orderShipment.ToName = orderShipment.ToName.HasNoValue() ? orderShipment.ToFirm : orderShipment.ToName;

                            order.OrderShipments.Add(orderShipment);
                        }
                    }

                    // Existing and new orders go back together, told apart by IsExistingOrder;
                    // nothing in this method writes them to storage.
                    orders.Add(order);
                }

                return new IntegrationOrdersResponse
                {
                    IsSuccessful = true,
                    Message = string.Empty,
                    Orders = orders
                };
            }
            catch(Exception ex)
            {
                logger.LogError(ex, $"{nameof(GetAllIntegrationOrdersAsync)} failed: Message: {ex.Message} | Inner Exception: {ex.InnerException}");
                // This path reports IsSuccessful = false when an exception is caught, with an
                // empty order list and the exception text in Message. GetImportOrdersAsync
                // therefore returns Fail here, carrying that Message.
                return new IntegrationOrdersResponse
                {
                    IsSuccessful = false,
                    Message = ex.Message,
                    Orders = new List<OrderVM>()
                };
            }
        }

        /// <summary>
        /// For PrintSmith, sends one charge line to the invoice: carrier as ShipVia, tracking
        /// number in Notes, charge as Price. When the API rejects it, the order built from that
        /// invoice is flagged through SetSyncBackErrorOccurred. Failures of that lookup or flagging
        /// are only logged, and the API's message is still returned as Fail. Other integration
        /// types return Success without contacting anything.
        /// </summary>
        public async Task<IResult<BaseResponse>> AddPackageCharge(AddPackageChargeRequest request)
        {
            try
            {
                if (request.IntegrationType == IntegrationType.PrintSmith)
                {
                    // Read on every call, so a changed setting applies to the next charge; a
                    // missing or unreadable value counts as false.
                    bool populateShippingCostWithPostage = await GetPopulateShippingCostWithPostageSetting(request.SubClientName, request.IntegrationType);

                    var addChargesRequest = new PsvAddChargesRequest
                    {
                        BaseUrl = request.BaseUrl,
                        ApiUserName = request.ClientId,
                        ApiUserPassword = request.ClientSecret,
                        InvoiceId = request.InvoiceId,
                        PopulateShippingCostWithPostage = populateShippingCostWithPostage
                    };

                    addChargesRequest.InvoiceCharges.Add(new InvoiceCharge
                    {
                        ShipVia = request.Carrier,
                        Notes = request.TrackingNumber,
                        Price = request.Charge
                    });

                    var result = await printSmithVisionApiClient.AddCharge(addChargesRequest);

                    if (!result.IsSuccessful)
                    {
                        // Looks up the order created from this invoice so its sync-back error flag
                        // can be raised.
                        var orderResult = await orderProcessor.GetOrderByIntegrationRecord(request.SubClientName, request.InvoiceId, request.IntegrationType);

                        if (orderResult.Succeeded)
                        {
                            var orderUpdateResult = await orderProcessor.SetSyncBackErrorOccurred(orderResult.Data.Id, true);

                            if (!orderUpdateResult.Succeeded)
                            {
                                logger.LogError(orderUpdateResult.Messages.FirstOrDefault());
                            }
                        }
                        else
                        {
                            logger.LogError(orderResult.Messages.FirstOrDefault());
                        }
                    }

                    // On success the API response object itself is wrapped, so its IsSuccessful
                    // and Message reach the caller.
                    return result.IsSuccessful ? Result<BaseResponse>.Success(result) : Result<BaseResponse>.Fail(result.Message);
                }

                return Result<BaseResponse>.Success(new BaseResponse { IsSuccessful = true });
            }
            catch (Exception ex)
            {
                logger.LogError($"Unable to add charge to PrintSmith Vision invoice {request.InvoiceId} for client {request.ClientId}");
                return Result<BaseResponse>.Fail("Failed to add package charge");
            }
        }

        /// <summary>
        /// Fetches the package charges recorded for the invoice through GetInvoiceCharges and asks
        /// the API to reconcile the invoice against them. A charge lookup failure, an unsupported
        /// type and any API answer all come back as Success with IsSuccessful giving the real
        /// outcome; only an exception gives Fail.
        /// </summary>
        public async Task<IResult<BaseResponse>> ReconcileOrderSyncBack(ReconcileOrderSyncBackRequest request)
        {
            try
            {
                if (request.IntegrationType == IntegrationType.PrintSmith)
                {
                    var invoiceChargesResult = await GetInvoiceCharges(new GetPackageChargesForOrderRequest
                    {
                        SubClientName = request.SubClientName,
                        InvoiceId = request.InvoiceId,
                        IntegrationType = request.IntegrationType
                    });

                    // A charge lookup failure stops before the API call, yet it is still wrapped
                    // in Success; only IsSuccessful false and Message show the problem.
                    if (!invoiceChargesResult.Succeeded)
                    {
                        return Result<BaseResponse>.Success(new BaseResponse
                        {
                            IsSuccessful = false,
                            Message = invoiceChargesResult.Messages.FirstOrDefault(),
                        });
                    }

                    bool populateShippingCostWithPostage = await GetPopulateShippingCostWithPostageSetting(request.SubClientName, request.IntegrationType);

                    var psvReconcileRequest = new PsvReconcileInvoiceChargesRequest
                    {
                        BaseUrl = request.BaseUrl,
                        ApiUserName = request.ClientId,
                        ApiUserPassword = request.ClientSecret,
                        InvoiceId = request.InvoiceId,
                        ReconciliatoryCharges = invoiceChargesResult.Data,
                        PopulateShippingCostWithPostage = populateShippingCostWithPostage
                    };

                    // Wrapped in Success whatever the API reports, so callers must check the
                    // response's IsSuccessful.
                    var response = await printSmithVisionApiClient.ReconcileInvoiceCharges(psvReconcileRequest);

                    return Result<BaseResponse>.Success(response);
                }

                // Non-PrintSmith types come back with IsSuccessful false here, whereas
                // AddPackageCharge reports them as successful.
                return Result<BaseResponse>.Success(new BaseResponse
                {
                    IsSuccessful = false,
                    Message = "Unsupported Integration Type: " + request.IntegrationType.ToString()
                });
            }
            catch (Exception ex)
            {
                logger.LogError($"Unable to add charge to PrintSmith Vision invoice {request.InvoiceId} for client {request.ClientId}");
                return Result<BaseResponse>.Fail("Failed to reconcile order sync back charges");
            }
        }

        /// <summary>
        /// Thin wrapper over orderProcessor.GetPackageChargesForInvoice. A failure passes on the
        /// first message, or an empty string when the list is null or empty.
        /// </summary>
        public async Task<IResult<List<InvoiceCharge>>> GetInvoiceCharges(GetPackageChargesForOrderRequest request)
        {
            try
            {
                var packageChargesResult = await orderProcessor.GetPackageChargesForInvoice(request);

                return packageChargesResult.Succeeded ? Result<List<InvoiceCharge>>.Success(packageChargesResult.Data) : Result<List<InvoiceCharge>>.Fail(packageChargesResult.Messages?.FirstOrDefault() ?? string.Empty);
            }
            catch (Exception ex)
            {
                logger.LogError($"Failed to retrieve order sync back invoice charges for invoice id {request.InvoiceId}");
                return Result<List<InvoiceCharge>>.Fail($"Failed to retrieve order sync back invoice charges for invoice id {request.InvoiceId}");
            }
        }

        /// <summary>
        /// Three outcomes: Succeeded with Data true gives Success; Succeeded with Data false gives
        /// Fail with the processor's first message or empty text; not Succeeded gives Fail with a
        /// message naming the order id and the requested flag.
        /// </summary>
        public async Task<IResult<BaseResponse>> SetSyncBackErrorOccurred(SetSyncBackErrorOccurredRequest request)
        {
            try
            {
                var setSyncBackErrorOccurredResult = await orderProcessor.SetSyncBackErrorOccurred(request.OrderId, request.SyncBackErrorOccurred);

                if (setSyncBackErrorOccurredResult.Succeeded && setSyncBackErrorOccurredResult.Data)
                {
                    return Result<BaseResponse>.Success(new BaseResponse
                    {
                        IsSuccessful =true,
                        Message = string.Empty
                    });
                }
                else if(setSyncBackErrorOccurredResult.Succeeded && !setSyncBackErrorOccurredResult.Data)
                {
                    return Result<BaseResponse>.Fail(setSyncBackErrorOccurredResult.Messages.FirstOrDefault() ?? string.Empty);
                }

                return Result<BaseResponse>.Fail($"Failed to set sync back error occurred to {request.SyncBackErrorOccurred} for order id {request.OrderId}");
            }
            catch (Exception ex)
            {
                logger.LogError($"Failed to update sync back error occurred to {request.SyncBackErrorOccurred} for order id {request.OrderId}.");
                return Result<BaseResponse>.Fail($"Failed to update sync back error occurred to {request.SyncBackErrorOccurred} for order id {request.OrderId}.");
            }
        }

        public async Task<IResult<PsvSyncStatusResponse>> GetPsvSyncStatus (PsvSyncStatusRequest request)
        {
            try
            {
                var subClientIdResult = await subClientProcessor.GetSubClientIdFromName(request.SubClientName);
                // A name that fails to resolve becomes id 0 and is still queried, so an unknown
                // subclient gets whatever psvSyncStatusProcessor returns for 0 rather than a
                // failure.
                var subClientId = subClientIdResult.Succeeded ? subClientIdResult.Data : 0;
                var psvSyncStatusVM = await psvSyncStatusProcessor.GetPsvSyncStatus(subClientId, request.SyncType);

                return await Task.FromResult(Result<PsvSyncStatusResponse>.Success(new PsvSyncStatusResponse()
                {
                    IsSuccessful = true,
                    PsvSyncStatusVM = psvSyncStatusVM
                }));
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"{nameof(GetPsvSyncStatus)} failed: Message: {ex.Message} | Inner Exception: {ex.InnerException}");
                return Result<PsvSyncStatusResponse>.Fail("Failed to retrieve sync status");
            }
        }

        /// <summary>
        /// Resolves the id the same way as GetPsvSyncStatus, with 0 for an unresolved name, then
        /// starts a sync through psvSyncStatusProcessor with both id and name and returns the
        /// status it reports. Its failure text is the same as the status read's.
        /// </summary>
        public async Task<IResult<PsvSyncStatusResponse>> SyncPsvInvoices(string subClientName)
        {
            try
            {
                var subClientIdResult = await subClientProcessor.GetSubClientIdFromName(subClientName);
                var subClientId = subClientIdResult.Succeeded ? subClientIdResult.Data : 0;
                var psvSyncStatusVM = await psvSyncStatusProcessor.SyncPsvInvoices(subClientId, subClientName);

                return await Task.FromResult(Result<PsvSyncStatusResponse>.Success(new PsvSyncStatusResponse()
                {
                    IsSuccessful = true,
                    PsvSyncStatusVM = psvSyncStatusVM
                }));
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"{nameof(SyncPsvInvoices)} failed: Message: {ex.Message} | Inner Exception: {ex.InnerException}");
                return Result<PsvSyncStatusResponse>.Fail("Failed to retrieve sync status");
            }
        }

        /// <summary>
        /// Drops invoice ids already recorded as integration records by other subclients sharing
        /// this subclient's MIS association. Example: ids [5, 6, 7], where a sharing subclient
        /// already has an order for 6, give [5, 7]. Except also removes duplicate ids from the
        /// input.
        /// </summary>
        public async Task<IResult<List<int>>> FilterInvoicesOnSharedMisIntegrationAssociations(List<int> invoiceIds, string subClientName, IntegrationType integrationType)
        {
            try
            {
                var misIntegrationAssociationsResult = await misIntegrationAssociationProcessor.GetSharedMisIntegrationAssociationsForSubClient(subClientName, integrationType);
                var misIntegrationAssociations = misIntegrationAssociationsResult.Succeeded ? misIntegrationAssociationsResult.Data : new List<MisIntegrationAssociationVM>();
                var subClientIds = misIntegrationAssociations.Select(x => x.SubClientId).ToList();
                var subClientIntegrationRecordsResult = await orderProcessor.GetIntegrationRecordsForSubClients(subClientIds, integrationType);
                // A failed record lookup counts as no records, leaving the ids unchanged apart
                // from de-duplication.
                var subClientIntegrationRecords = subClientIntegrationRecordsResult.Succeeded ? subClientIntegrationRecordsResult.Data : new List<SubClientIntegrationRecords>();
                // Records of the requesting subclient are excluded by name, so its own existing
                // orders still come through for re-import.
                var subClientIntegrationRecordIds = subClientIntegrationRecords.Where(x => x.SubClientName != subClientName).Select(x => x.IntegrationRecordId).ToList();

                invoiceIds = invoiceIds.Except(subClientIntegrationRecordIds).ToList();

                return Result<List<int>>.Success(invoiceIds); 
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"{nameof(FilterInvoicesOnSharedMisIntegrationAssociations)} failed: Message: {ex.Message} | Inner Exception: {ex.InnerException}");
                return Result<List<int>>.Fail("Failed to filter invoice ids");
            }
        }

        /// <summary>
        /// Any failure, whether in the result or in the inner response, becomes an empty list,
        /// which every filter reader below treats as no filter.
        /// </summary>
        private async Task<List<IntegrationFilterVM>> GetFilters(string subClientName, IntegrationType integrationType)
        {
            var getSubClientFiltersResult = await integrationFilterProcessor.GetIntegrationFilters(new GetIntegrationFiltersRequest { SubClientName = subClientName, IntegrationType = integrationType });
            
            return getSubClientFiltersResult.Succeeded && getSubClientFiltersResult.Data.IsSuccessful ? getSubClientFiltersResult.Data.Filters : new List<IntegrationFilterVM>();
        }

        /// <summary>
        /// Uses the first value of the first LookBackDays filter. A missing, non-numeric or zero
        /// value leaves 0 after TryParse, which selects the configured default (30 when the key is
        /// absent). Example: "7" gives 7; "abc" or "0" gives the default.
        /// </summary>
        private int GetLookBackDaysFilterValue(List<IntegrationFilterVM> filters)
        {
            var defaultLookBackDays = configuration.GetValue<int>("PrintSmithVisionApis:DefaultInvoiceLookBack", 30);
            int.TryParse(filters?.Where(f => f.Filter == "LookBackDays")?.FirstOrDefault()?.IntegrationFilterValues?.FirstOrDefault()?.Value, out int lookBackDaysFilterValue);

            return lookBackDaysFilterValue == default ? defaultLookBackDays : lookBackDaysFilterValue;
        }

        private List<string> GetCustomerFilterValues(List<IntegrationFilterVM> filters)
        {
            // Takes every value of the first Customer filter only; later filters with the same
            // name are ignored. Null filters or no match give an empty list, which turns customer
            // filtering off.
            return filters?.Where(f => f.Filter == "Customer")?.FirstOrDefault()?.IntegrationFilterValues?.Select(ifv => ifv.Value)?.ToList() ?? new List<string>();
        }

        /// <summary>
        /// Same shape as the customer reader, for JobMethod values that are compared with each
        /// job's JobType.
        /// </summary>
        private List<string> GetJobMethodFilterValues(List<IntegrationFilterVM> filters)
        {
            return filters?.Where(f => f.Filter == "JobMethod")?.FirstOrDefault()?.IntegrationFilterValues?.Select(ifv => ifv.Value)?.ToList() ?? new List<string>();
        }

        /// <summary>
        /// Reads the first value of the PopulateShippingCostWithPostage setting. bool.TryParse
        /// ignores case and surrounding spaces, so "True" gives true. Anything it rejects, such as
        /// the empty string left by a failed lookup or a value like "yes", gives false.
        /// </summary>
        private async Task<bool> GetPopulateShippingCostWithPostageSetting(string subClientName, IntegrationType integrationType)
        {
            var populateShippingCostWithPostageResult = await integrationSettingProcessor.GetIntegrationSetting(new GetIntegrationSettingRequest
            {
                SubClientName = subClientName,
                IntegrationType = integrationType,
                Setting = "PopulateShippingCostWithPostage"
            });

            var populateShippingCostWithPostageStr = populateShippingCostWithPostageResult.Succeeded && populateShippingCostWithPostageResult.Data.IsSuccessful
                ? populateShippingCostWithPostageResult?.Data?.IntegrationSetting?.IntegrationSettingValues?.FirstOrDefault()?.Value ?? string.Empty
                : string.Empty;

            bool.TryParse(populateShippingCostWithPostageStr, out bool populateShippingCostWithPostage);

            return populateShippingCostWithPostage;
        }

        /// <summary>
        /// Same shape as the other readers, for ProductionLocation values that are compared with
        /// each job's ProductionLocationName.
        /// </summary>
        private List<string> GetProductionLocationFilterValues(List<IntegrationFilterVM> filters)
        {
            return filters?.Where(f => f.Filter == "ProductionLocation")?.FirstOrDefault()?.IntegrationFilterValues?.Select(ifv => ifv.Value)?.ToList() ?? new List<string>();
        }
    }
}

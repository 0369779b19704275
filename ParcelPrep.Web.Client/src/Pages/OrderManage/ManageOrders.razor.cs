/*
 * Runs an order-management page. The user picks a site, a sub-client and a date range, and the
 * component loads that sub-client's orders for the range into a grid, which can be narrowed to one
 * searched order. Refresh is the central path. It looks up the sub-client's integration
 * connections to get the OAuth credentials of a "Psv" connection, which enable importing and are
 * later sent with sync-back reconciliation. It then reloads the orders and recomputes GridData.
 * Create, import, edit, shipment and delete actions set Order and the address state, point PopUp
 * at the matching popup and show it. Ship and reconcile call the services and patch the affected
 * OrderVM in place.
 */
using AutoMapper;
using DaldeZoCore.Common.Models;
using DaldeZoCore.ParcelPrepExtensions;
using ParcelPrep.Web.Client.Extensions;
using ParcelPrep.Web.Client.Internal;
using ParcelPrep.Web.Domain.Models.OrderIntegrations;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.Orders;
using ParcelPrep.Web.Domain.Models.OrderShipments;
using ParcelPrep.Web.Shared;
using DevExpress.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Authorization;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Shared.Models;
using System.Security.Claims;

namespace ParcelPrep.Web.Client.Pages.OrderManage
{

    [Authorize(Roles = "System Administrator,Financial User,Regular")]
    public partial class ManageOrdersComponent : ComponentBase, IDisposable
    {
        [Inject] private SessionStorageAccessor _sessionStorageAccessor { get; set; }
        [Inject] private IAuthorizationService? _authorizationService { get; set; }
        [Inject] private IAuthenticationManager _authenticationManager { get; set; }
        [Inject] private ToastService toastService { get; set; }
        [Inject] private IntegrationConfigurationClient integrationConfigurationClient { get; set; }
        [Inject] private IntegrationManager integrationManager { get; set; }
        [Inject] private OrdersClient<OrderRequest, OrderResponse> ordersClient { get; set; }
        [Inject] private OrderIntegrationsClient orderIntegrationsClient { get; set; }
        [Parameter] public string? ClientName { get; set; }
        [Parameter] public string? SiteName { get; set; }
        [Parameter] public string? SubClientName { get; set; }
        [Parameter] public DxPopup? PopUp { get; set; }
        [Parameter] public OrderVM? Order { get; set; }
        [Parameter] public IEnumerable<OrderVM>? Data { get; set; }
        [Parameter] public OrderShipmentVM? OrderShipment { get; set; }
        [Parameter] public FromShippingAddress? FromShippingAddress { get; set; }
        [Parameter] public ToShippingAddress? ToShippingAddress { get; set; }
        /// <summary>
        /// Rows the grid shows: either the whole Data set or a one-item list holding the searched
        /// order.
        /// </summary>
        private IEnumerable<OrderVM>? GridData { get; set; }
        /// <summary>
        /// Starts as a fresh DxGrid, so ClearSearchOrder and OrderSearchValueCleared never call
        /// into a null grid.
        /// </summary>
        private IGrid Grid { get; set; } = new DxGrid();
        private FromShippingAddress? orderFromShippingAddress { get; set; }
        /// <summary>
        /// One popup per dialog. PopUp refers to whichever one was opened last, and
        /// ConfirmDeleteOrderAsync closes the dialog through PopUp.
        /// </summary>
        private DxPopup orderDxPopup = new();
        private DxPopup importDxPopup = new();
        private DxPopup orderShipmentDxPopup = new();
        private DxPopup confirmDxPopup = new();
        private bool refreshingData { get; set; } = false;
        bool isImportOrderDisabled { get; set; } = true;
        bool isCreateOrderDisabled { get; set; } = true;
        private EditContext? limitedDateRangeEditContext { get; set; }
        private LimitedDateRange? limitedDateRange { get; set; }
        private Timer? timer { get; set; }
        /// <summary>
        /// Captured by DeleteOrderAsync when the confirmation dialog opens. ConfirmDeleteOrderAsync
        /// later reads deleteOrderId to build the delete request.
        /// </summary>
        private int deleteOrderId;
        private string orderNumber = null!;
        private ClaimsPrincipal user = new();
        private OrderVM? SearchOrder { get; set; }
        bool isPsvSyncInvoicesDisabled { get; set; }
        private string syncStatusDisplay { get; set; } = "Initiate";
        /// <summary>
        /// Filled by Refresh from the sub-client's "Psv" connection and reset to empty on each
        /// refresh. ReconcileOrderSyncBackAsync sends whatever values the last refresh left here.
        /// </summary>
        private string clientId = string.Empty;
        private string clientSecret = string.Empty;
        bool isExistingShipment = false;
        private string ErrorMessage { get; set; } = string.Empty;
        /// <summary>
        /// Set to true by the shipment callback and set back to false when the order or shipment
        /// popups are opened.
        /// </summary>
        bool refreshExpandedNode = false;
        IMapper mapper;

        public ManageOrdersComponent()
        {
            var config = new MapperConfiguration(mapperConfig =>
            {
                // Shipments built from an order start with Cost and WeightInOunces forced to zero
                // instead of taking the order's values.
                mapperConfig.CreateMap<OrderVM, OrderShipmentVM>()
                    .ForMember(os => os.Cost, opt => opt.MapFrom(o => 0m))
                    .ForMember(os => os.WeightInOunces, opt => opt.MapFrom(o => 0m));

                // ReverseMap lets the same configuration map an order from an address and an
                // address from an order.
                mapperConfig.CreateMap<OrderVM, FromShippingAddress>().ReverseMap();
                mapperConfig.CreateMap<OrderShipmentVM, ToShippingAddress>().ReverseMap();
                mapperConfig.CreateMap<OrderShipmentVM, FromShippingAddress>().ReverseMap();
                // A same-type map, so UpdateOrderAsync edits a separate OrderVM instance rather
                // than the row object held in Data.
                mapperConfig.CreateMap<OrderVM, OrderVM>();

            });
            mapper = config.CreateMapper();
        }

        protected override async Task OnInitializedAsync()
        {
            // Default window is 30 days ending now in UTC. If EndDate falls on day N, StartDate is
            // day N minus 30, at the same time of day.
            limitedDateRange = new LimitedDateRange() { DaysRange = 30 };
            limitedDateRangeEditContext = new EditContext(limitedDateRange);
            limitedDateRange.EndDate = DateTime.UtcNow;
            limitedDateRange.StartDate = limitedDateRange.EndDate.AddDays(-limitedDateRange.DaysRange);
            user = await _authenticationManager.CurrentUser();
            // The client name comes from the signed-in user's claims and is then sent with every
            // order request.
            ClientName = user?.Claims.GetCurrentUserClientName();
        }

        /// <summary>
        /// Runs after every render. While a search is active, GridData holds only the searched
        /// order, so detail row 0 is that order.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (SearchOrder is not null)
            {
                ExpandFirstDetailRow();
            }
        }

        protected async Task OnOrderRequestCallback()
        {
            await Refresh();
        }

        protected async Task OnOrderShipmentRequestCallback()
        {
            // Only raises the flag; unlike the other callbacks, it does not reload orders.
            refreshExpandedNode = true;
        }

        protected async Task OnImportOrdersRequestCallback()
        {
            await Refresh();
        }

        private async void OnSiteChanged(string siteName)
        {
            SiteName = siteName;
        }

        private async void OnSubClientChanged(string subClientName)
        {
            SubClientName = subClientName;
            isCreateOrderDisabled = string.IsNullOrEmpty(SiteName) || string.IsNullOrEmpty(subClientName);
            // Drops the previous sub-client's orders from Data; GridData is left as it was until
            // the next refresh.
            Data = new List<OrderVM>().AsEnumerable();
            StateHasChanged();
        }

        /// <summary>
        /// If the date range fails validation, nothing is loaded, but the page still re-renders so
        /// ErrorMessage can show. Orders reload only when both the site and the sub-client are
        /// non-empty.
        /// </summary>
        private async void SubClientPostSubmit(ActiveGroupSearch search)
        {
            bool isValid = await ValidateLimitedDateRange();
            if (isValid)
            {
                ClearSearchOrder();
                isCreateOrderDisabled = string.IsNullOrEmpty(search.SiteName) || string.IsNullOrEmpty(search.SubclientName);
                if (!isCreateOrderDisabled)
                {
                    SiteName = search.SiteName;
                    SubClientName = search.SubclientName;
                    await Refresh();
                }
            }
            StateHasChanged();
        }

        private async Task Refresh()
        {
            // Does nothing at all while no sub-client is selected.
            if(!string.IsNullOrEmpty(SubClientName))
            {
                // Importing is disabled and the credentials are cleared before the lookup. A
                // failed lookup or a missing "Psv" connection therefore leaves importing off and
                // no stale credentials.
                isImportOrderDisabled = true;
                clientId = string.Empty;
                clientSecret = string.Empty;
                var results = await integrationManager.GetConnections(SubClientName);
                if (results.Succeeded)
                {
                    // Takes the first connection whose Type is exactly "Psv"; any other
                    // connections are ignored.
                    var result = results.Data.Where(x => x.Type == "Psv").FirstOrDefault();
                    if (result is not null)
                    {
                        clientId = result.OAuthClientId;
                        clientSecret = result.OAuthSecret;
                        isImportOrderDisabled = false;
                    }
                }
                Data = await GetAllOrdersAsync();
                if (SearchOrder is not null)
                {
                    // Swaps the searched order for its reloaded instance from Data. If the order
                    // is no longer in the result, the earlier SearchOrder object is kept and still
                    // shown alone.
                    var order = Data?.Where(x => x.Id == SearchOrder.Id).FirstOrDefault();
                    if (order is not null)
                    {
                        SearchOrder = order;
                    }
                    if (SearchOrder is not null)
                    {
                        GridData = new List<OrderVM>() { SearchOrder };
                    }
                    else
                    {
                        GridData = Data;
                    }
                }
                else
                {
                    GridData = Data;
                }
                StateHasChanged();
            }
        }

        private async Task RefreshGrid()
        {
            // Empties Data and sets refreshingData, then renders before the reload so the grid
            // shows its refreshing state.
            Data = new List<OrderVM>().AsEnumerable();
            refreshingData = true;
            StateHasChanged();
            await Refresh();
            refreshingData = false;
        }

        public async Task CreateOrderAsync()
        {
            ClearSearchOrder();
            // A new order is prefilled with the current client, site and sub-client and given an
            // empty sender address.
            Order = new OrderVM { ClientName = ClientName, SiteName = SiteName, SubClientName = SubClientName };
            FromShippingAddress = new FromShippingAddress();

            PopUp = orderDxPopup;
            await PopUp.ShowAsync();
        }

        public async Task ImportOrdersAsync()
        {
            ClearSearchOrder();
            Order = new OrderVM { ClientName = ClientName, SiteName = SiteName, SubClientName = SubClientName };
            FromShippingAddress = new FromShippingAddress();
            PopUp = importDxPopup;
            await PopUp.ShowAsync();
        }

        public async Task ConfirmDeleteOrderAsync()
        {
            // Deletes the order chosen in DeleteOrderAsync. On success it refreshes the grid; the
            // dialog is closed whatever the outcome.
            OrderRequest request = new OrderRequest { Id = deleteOrderId, ClientName = ClientName, SiteName = SiteName, SubClientName = SubClientName };
            var response = await ordersClient.DeleteAsync(request);
            if (response.Succeeded)
            {
                toastService!.ShowSuccess("Order deleted.");
                await Refresh();
            }
            else if (!response.Succeeded)
            {
                toastService!.ShowError("Delete order failed.");
            }
            else
            {
                toastService!.ShowError(response?.Messages?.FirstOrDefault());
            }
            await PopUp.CloseAsync();
        }

        private async Task<IEnumerable<OrderVM>?> GetAllOrdersAsync ()
        {
            // StartDate is cut to midnight, and EndDate is pushed to the last tick of its day. For
            // example, an EndDate of 14:30 becomes the next midnight minus one tick,
            // 23:59:59.9999999 on the same day, so the whole end day is included.
            var request = new OrderRequest
            {
                ClientName = ClientName,
                SiteName = SiteName,
                SubClientName = SubClientName,
                StartDate = limitedDateRange.StartDate.Date,
                EndDate = limitedDateRange.EndDate.Date.AddDays(1).Date.AddTicks(-1)
            };

            var response = await ordersClient.GetAllBySubClientNameAsync(request);
            // Yields null when the response or its data is missing.
            return response?.Data?.Orders;
        }

        public async Task UpdateOrderAsync(OrderVM orderVM)
        {
            // Edits a mapped copy of the row, and builds the sender address from that copy through
            // the reverse address map.
            var order = mapper.Map<OrderVM>(orderVM);
            if (order is not null)
            {
                Order = order;
                FromShippingAddress = mapper.Map<FromShippingAddress>(order);
                PopUp = orderDxPopup;
                await PopUp.ShowAsync();
                refreshExpandedNode = false;
            }
        }

        /// <summary>
        /// Unlike UpdateOrderAsync, Order here is the grid's own object. OrderShipment is prefilled
        /// from it with zero cost and weight, and the two sender-address fields receive separately
        /// mapped instances.
        /// </summary>
        public async Task CreateOrderShipmentAsync(OrderVM order)
        {
            if (order is not null)
            {
                isExistingShipment = false;
                Order = order;
                PopUp = orderShipmentDxPopup;
                OrderShipment = mapper.Map<OrderShipmentVM>(Order);
                orderFromShippingAddress = mapper.Map<FromShippingAddress>(Order);
                FromShippingAddress = mapper.Map<FromShippingAddress>(Order);
                await PopUp.ShowAsync();
                refreshExpandedNode = false;
            }
        }

        /// <summary>
        /// Only records which order to delete and opens the confirmation dialog; the delete request
        /// is sent by ConfirmDeleteOrderAsync.
        /// </summary>
        public async Task DeleteOrderAsync(OrderVM orderVM)
        {
            var orderToDelete = orderVM;
            if (orderToDelete is not null)
            {
                deleteOrderId = orderToDelete.Id;
                orderNumber = orderToDelete.OrderNumber;
                PopUp = confirmDxPopup;
                await confirmDxPopup.ShowAsync();
            }
        }

        public async Task ReconcileOrderSyncBackAsync(OrderVM orderVM)
        {
            // validations
            if (!orderVM.IntegrationType.HasValue || !orderVM.IntegrationRecordId.HasValue)
            {
                return;
            }

            // The base URL is looked up for the order's own sub-client and integration type.
            var integrationBaseUrl = await integrationConfigurationClient.GetIntegrationBaseUrlForSubClient(orderVM.SubClientName, orderVM.IntegrationType.Value);

            var response = await orderIntegrationsClient.ReconcileOrderSyncBack(new ReconcileOrderSyncBackRequest
            {
                BaseUrl = integrationBaseUrl,
                SubClientName = orderVM.SubClientName,
                ClientId = clientId,
                ClientSecret = clientSecret,
                IntegrationType = orderVM.IntegrationType.Value,
                InvoiceId = orderVM.IntegrationRecordId.Value
            });

            // Treated as a failure when either the call failed or the service reported the
            // reconcile as unsuccessful.
            if (!response.Succeeded || (response.Succeeded && !response.Data.IsSuccessful))
            {
                toastService!.ShowError($"Unable to Reconcile Order Sync for Order Number {orderVM.OrderNumber}.");
                return;
            }
            else if (response.Succeeded && response.Data.IsSuccessful)
            {
                toastService!.ShowSuccess($"Reconcile Order Sync to Order Number {orderVM.OrderNumber} Successful.");

                // After a successful reconcile, the order's sync-back error flag is cleared on the
                // server. Only when that also succeeds is the local flag cleared, which turns the
                // reconcile action off through CanReconcileOrderSyncBackDisabled.
                var setSyncBackErrorOccurred = await orderIntegrationsClient.SetSyncBackErrorOccurred(new SetSyncBackErrorOccurredRequest
                {
                    OrderId = orderVM.Id,
                    SyncBackErrorOccurred = false
                });

                if (!setSyncBackErrorOccurred.Succeeded || !setSyncBackErrorOccurred.Data.IsSuccessful)
                {
                    toastService!.ShowError($"Unable to clear sync error flag on order {orderVM.OrderNumber}.");
                }
                else
                {
                    orderVM.SyncBackErrorOccurred = false;
                }
            }
        }

        public async Task ShipOrderAsync(OrderVM orderVM)
        {
            var order = orderVM;
            if (order is not null)
            {
                Order = order;
            }
            // Ships by id only. On success the order is fetched again and just its status is
            // copied onto the row object. If that fetch fails, the status stays stale but the
            // success toast is still shown.
            OrderRequest request = new OrderRequest { Id = Order.Id };
            var response = await ordersClient.ShipAsync(request);
            var data = response.Data;
            if (response.Succeeded && data.IsSuccessful)
            {
                var orderResponse = await ordersClient.GetByIdAsync(new OrderRequest { Id = Order.Id });
                if (orderResponse.Succeeded)
                {
                    orderVM.OrderStatus = orderResponse.Data.Order.OrderStatus;
                }
                toastService!.ShowSuccess($"Processing packages for order {order.OrderNumber}");
            }
            else
            {
                toastService!.ShowError($"Could not process order: {response?.Messages?.FirstOrDefault()}");
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive; any other value, including null, falls to
        /// "badge-light". For example, "SHIPPED" yields "badge rounded-pill bg-success".
        /// </summary>
        string SetStatusCss(string status)
        {
            string statusCss = string.Empty;
            switch (status)
            {
                case "CREATED":
                case "IMPORTED":
                    statusCss = "bg-secondary";
                    break;
                case "INPROGRESS":
                    statusCss = "bg-info";
                    break;
                case "SHIPPED":
                    statusCss = "bg-success";
                    break;
                case "COMPLETED":
                    statusCss = "bg-primary";
                    break;
                case "EXCEPTION":
                    statusCss = "bg-danger";
                    break;
                case "DELETED":
                    statusCss = "bg-warning";
                    break;
                default: statusCss = "badge-light";
                    break;
            }
            return $"badge rounded-pill {statusCss}";
        }

        /// <summary>
        /// Reloads one order by id and copies only Cost and WeightInOunces onto the matching entry
        /// in Data. Nothing changes if the fetch fails.
        /// </summary>
        private async Task RefreshOrder(OrderVM orderVM)
        {
            var WebOrderResponse = await ordersClient.GetByIdAsync(new OrderRequest { Id = orderVM.Id });
            if (!WebOrderResponse.Succeeded)
            {
                return;
            }
            var order = Data.FirstOrDefault(o => o.Id.Equals(orderVM.Id));
            order.Cost = WebOrderResponse.Data.Order.Cost;
            order.WeightInOunces = WebOrderResponse.Data.Order.WeightInOunces;
        }

        /// <summary>
        /// These return the negation of the order's flags, so true means the action is unavailable
        /// for that row.
        /// </summary>
        private bool CanShipDisabled(OrderVM orderVM)
        {
            return !orderVM.CanShip;
        }
        private bool CanDeleteDisabled(OrderVM orderVM)
        {
            return !orderVM.CanDelete;
        }
        private bool CanReconcileOrderSyncBackDisabled(OrderVM orderVM)
        {
            return !orderVM.SyncBackErrorOccurred;
        }

        private async Task<bool> ValidateLimitedDateRange()
        {
            bool isValid = true;

            ErrorMessage = string.Empty;
            (bool isValid, string errorMessage) result = limitedDateRange.ValidateDaysRange();
            isValid = result.isValid;
            ErrorMessage = result.errorMessage;
            if (isValid && ErrorMessage == string.Empty)
            {
                limitedDateRangeEditContext.Validate();
            }

            return isValid;
        }

        private async Task TriggerPsvSyncInvoices()
        {
            var response = await orderIntegrationsClient.SyncPsvInvoices(SubClientName);
            // Only a succeeded call with a successful payload is used. The button is then disabled
            // while a manual sync is reported as requested; otherwise the state is left unchanged.
            var responseData = response.Succeeded && response.Data.IsSuccessful ? response.Data.PsvSyncStatusVM : null;
            if (responseData is not null)
            {
                isPsvSyncInvoicesDisabled = responseData.ManualSyncRequested;
            }
        }    

        async Task OrderSearchValueChanged(OrderVM orderVM)
        {
            // A null selection is ignored; otherwise the grid narrows to the chosen order and the
            // next render expands its detail row.
            if (orderVM is not null)
            {
                SearchOrder = orderVM;
                GridData = new List<OrderVM>() { orderVM };
            }
        }

        async Task OrderSearchValueCleared()
        {
            // Collapses the detail rows before leaving search mode, then shows every loaded order
            // again.
            Grid.CollapseAllDetailRows();
            SearchOrder = null;
            GridData = Data;
        }

        /// <summary>
        /// Called before create, import and search submit so those actions always start from the
        /// unfiltered grid.
        /// </summary>
        void ClearSearchOrder()
        {
            SearchOrder = null;
            GridData = Data;
            Grid.CollapseAllDetailRows();
        }

        void ExpandFirstDetailRow()
        {
            Grid.ExpandDetailRow(0);
        }

        public void Dispose()
        {
            // Releases the timer if one was assigned.
            timer?.Dispose();
        }
    }
}

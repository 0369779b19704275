/*
 * Code-behind for a Blazor component that lists one order's shipments in a grid and runs per-row
 * actions: edit in a popup, delete after confirmation, ship, add a package, download labels and
 * print. Refresh reloads Data from the server and works out the From and To addresses through an
 * AutoMapper configuration built in the constructor. It runs on every parameter pass unless
 * skipRefresh is raised. After a package is saved or created, RefreshOrderShipment patches that
 * row's status, cost and weight in Data, then calls the parent's RefreshOrder callback with
 * skipRefresh held true. Status strings decide which row actions are disabled and which badge CSS
 * each row gets.
 */
using AutoMapper;
using DevExpress.Blazor;
using Microsoft.AspNetCore.Components;
using ParcelPrep.Web.Client.Internal;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Pages.Common;
using ParcelPrep.Web.Client.Pages.OrderShipmentPackage;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.OrderShipmentPackages;
using ParcelPrep.Web.Domain.Models.OrderShipments;
using ParcelPrep.Web.Domain.Models.Orders;
using ParcelPrep.Web.Shared;
using ParcelPrep.Web.Shared.Models;
using DaldeZoCore.Common.Utilities;

namespace ParcelPrep.Web.Client.Pages.OrderManage
{
    public partial class OrderShipmentDetails : ComponentBase
    {
        [Inject] private ParcelPrep.Web.Shared.ToastService toastService { get; set; } = null!;
        [Inject] private OrderShipmentClient orderShipmentClient { get; set; } = null!;
        [Inject] private OrderIntegrationsClient orderIntegrationsClient { get; set; } = null!;
        [Inject] private OrdersClient<OrderRequest, OrderResponse> ordersClient { get; set; } = null!;
        [Inject] private OrdersClient<OrderShipmentRequest, OrderShipmentResponse> orderShipmentsClient { get; set; } = null!;
        [Inject] private OrderShipmentPackageClient orderShipmentPackageClient { get; set; } = null!;
        /// <summary>
        /// Points at whichever popup is currently active: the confirm popup after
        /// DeleteOrderShipmentAsync, or the shipment popup after UpdateOrderShipmentAsync.
        /// ConfirmDeleteOrderShipmentAsync closes whatever this holds.
        /// </summary>
        [Parameter] public DxPopup? PopUp { get; set; }
        [Parameter] public OrderVM? Order { get; set; }
        [Parameter] public OrderShipmentVM? OrderShipment { get; set; }
        /// <summary>
        /// Set to true by UpdateOrderShipmentAsync before the shipment popup opens.
        /// </summary>
        [Parameter] public bool IsExistingShipment { get; set; }
        [Parameter] public bool RefreshExpandedNode { get; set; }
        /// <summary>
        /// Grid rows. Refresh replaces the whole list, while ShipOrderShipmentAsync and
        /// RefreshOrderShipment change fields on a row already in it.
        /// </summary>
        [Parameter] public IEnumerable<OrderShipmentVM>? Data { get; set; }
        [Parameter] public ToShippingAddress? ToShippingAddress { get; set; }
        [Parameter] public FromShippingAddress? FromShippingAddress { get; set; }
        /// <summary>
        /// Built from the chosen shipment in AddOrderShipmentPackageAsync and then copied onto
        /// ShipmentPackage.
        /// </summary>
        private FromShippingAddress? currentFromShippingAddress { get; set; }
        /// <summary>
        /// Assigned only when Refresh takes the From address from the Order because the shipment
        /// has no FromName.
        /// </summary>
        private FromShippingAddress? orderFromShippingAddress { get; set; } 
        private ToShippingAddress? currentToShippingAddress { get; set; }
        [Parameter] public EventCallback<OrderVM?> RefreshOrder { get; set; }
        private string? orderShipmentNumber { get; set; }
        /// <summary>
        /// Raised only while RefreshOrderShipment awaits the parent's RefreshOrder callback, so
        /// OnParametersSetAsync skips Refresh during that call.
        /// </summary>
        private bool skipRefresh { get; set; }
        /// <summary>
        /// Stored by DeleteOrderShipmentAsync and read after the user confirms. It is 0 when the
        /// shipment has no Id.
        /// </summary>
        private int deleteOrderShipmentId { get; set; }
        private IGrid? Grid { get; set; } = new DxGrid();
        private DxPopup confirmDxPopup { get; set; }
        private DxPopup orderShipmentDxPopup { get; set; }
        private DxPopup createShipmentPackageDxPopup { get; set; }
        /// <summary>
        /// Replaced with a new instance every time AddOrderShipmentPackageAsync opens the package
        /// popup.
        /// </summary>
        private OrderShipmentPackageVM ShipmentPackage { get; set; } = new OrderShipmentPackageVM();
        // The shipment the Shipment popup edits. The popup's form stays rendered while hidden and
        // writes into the shipment it is given, so it gets only the one picked for Update Shipment.
        private OrderShipmentVM? editOrderShipment { get; set; }
        // The shipment a package is added to. Kept apart from the OrderShipment parameter, which
        // the parent sets again whenever it renders while the package popup is open.
        private OrderShipmentVM? packageOrderShipment { get; set; }
        /// <summary>
        /// Its RefreshGrid is awaited before the package popup closes, in both the save path and
        /// the full-create path.
        /// </summary>
        private OrderShipmentPackageDetails orderShipmentPackageDetails { get; set; } = new OrderShipmentPackageDetails();
        private IMapper mapper;
        private PrintLabel printLabel { get; set; } = new PrintLabel();

        [Inject]
        private SessionStorageAccessor _sessionStorageAccessor { get; set; }
        [Inject]
        private Microsoft.AspNetCore.Authorization.IAuthorizationService _authorizationService { get; set; }
        [Inject]
        private IAuthenticationManager _authenticationManager { get; set; }
        public OrderShipmentDetails()
        {
            Grid = new DxGrid();
            confirmDxPopup = new DxPopup();
            orderShipmentDxPopup = new DxPopup();
            createShipmentPackageDxPopup = new DxPopup();
            // The maps from the address types to OrderShipmentPackageVM are used with Map(source,
            // destination), which copies onto an existing package and does not create a new one.
            mapper = new MapperConfiguration(mapperConfig =>
            {
                mapperConfig.CreateMap<OrderVM, FromShippingAddress>();
                mapperConfig.CreateMap<OrderShipmentVM, FromShippingAddress>();
                mapperConfig.CreateMap<OrderShipmentVM, ToShippingAddress>();
                mapperConfig.CreateMap<FromShippingAddress, OrderShipmentPackageVM>();
                mapperConfig.CreateMap<ToShippingAddress, OrderShipmentPackageVM>();
                mapperConfig.CreateMap<OrderShipmentVM, OrderShipmentVM>();
            }).CreateMapper();
        }
        
        
        /// <summary>
        /// Picks the From address in this order: the shipment if its FromName is non-empty,
        /// otherwise the Order if its FromName is non-empty, otherwise the current value stays. The
        /// To address changes only when the shipment has a ToName.
        /// </summary>
        private async Task Refresh()
        {
            if (Order is not null)
            {
                Data = await GetAllOrderShipmentsByOrderIdAsync(Order);  

                if (!string.IsNullOrEmpty(OrderShipment?.FromName))
                {
                    FromShippingAddress = mapper.Map<FromShippingAddress>(OrderShipment);
                }
                else if (!string.IsNullOrEmpty(Order?.FromName))
                {
                    FromShippingAddress = mapper.Map<FromShippingAddress>(Order);
                    orderFromShippingAddress = mapper.Map<FromShippingAddress>(Order);
                }
                
                if (!string.IsNullOrEmpty(OrderShipment?.ToName))
                {
                    ToShippingAddress = mapper.Map<ToShippingAddress>(OrderShipment);
                }
                
            }
            
            // Called even when Order is null, because this also runs from callbacks and after a
            // delete, outside the normal render cycle.
            StateHasChanged();
        }
        
        private async Task ShipmentPackageEditSaved()
        {
            await orderShipmentPackageDetails.RefreshGrid();
            await createShipmentPackageDxPopup.CloseAsync();
            // Uses packageOrderShipment because the OrderShipment parameter may have been reset by
            // the parent while the popup was open.
            await RefreshOrderShipment(packageOrderShipment!);
        }
        
        private async Task ShipmentPackageEditCanceled()
        {
            await createShipmentPackageDxPopup.CloseAsync();
        }
        
        /// <summary>
        /// Reloads on every parameter pass that has an Order, except while RefreshOrderShipment is
        /// calling back into the parent.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            if (this.Order is not null && !skipRefresh)
            {
                await Refresh();
            }
        }

        protected async Task OnOrderShipmentRequestCallback()
        {
            await Refresh();
        }
        
        public async Task ConfirmDeleteOrderShipmentAsync()
        {
            // The same Id and the Order's client, site and sub-client names go both on the request
            // and on the nested shipment.
            var response = await orderShipmentsClient.DeleteAsync(new OrderShipmentRequest()
            {
                Id = deleteOrderShipmentId, 
                ClientName = Order.ClientName,
                SiteName = Order.SiteName,
                SubClientName = Order.SubClientName,
                OrderShipment = new OrderShipmentVM()
                {
                    Id = deleteOrderShipmentId, 
                    ClientName = Order.ClientName,
                    SiteName = Order.SiteName,
                    SubClientName = Order.SubClientName
                }
            });

            // On success the grid reloads completely. On failure only the first server message is
            // shown. In both cases the active popup closes afterwards.
            if (response.Succeeded)
            {
                toastService.ShowSuccess($"Shipment {orderShipmentNumber} deleted.");
                await this.Refresh();
            }
            else
            {
                toastService.ShowError($"Could not process order: {response?.Messages?.FirstOrDefault()}");
            }
            await this.PopUp.CloseAsync();
        }

        public async Task ShipOrderShipmentAsync(OrderShipmentVM orderShipmentVM)
        {
            // A null shipment or a missing Id gives 0, which skips the server call and shows the
            // failure toast.
            int orderShipmentId = orderShipmentVM == null ? 0 : orderShipmentVM.Id ?? 0;
            string orderShipmentNumber = orderShipmentVM != null ? orderShipmentVM.OrderShipmentNumber ?? string.Empty : string.Empty;

            if (orderShipmentId != 0)
            {
                var success = await orderShipmentClient.ShipOrderShipment(orderShipmentId);
                if (success.Succeeded)
                {
                    // After shipping, the shipment is fetched again and only its status is copied
                    // into the matching Data row. If that fetch fails, the method returns without
                    // a toast or a grid reload.
                    var orderShipmentResponse = await orderShipmentsClient.GetByIdAsync(new OrderShipmentRequest(){ Id = orderShipmentVM.Id});
                    if (!orderShipmentResponse.Succeeded)
                    {
                        return;
                    }
    
                    Data.FirstOrDefault(os => os.Id == orderShipmentVM.Id)
                        .OrderShipmentStatus = orderShipmentResponse.Data.OrderShipment.OrderShipmentStatus;
                    
                    this.toastService.ShowSuccess($"Processing packages for shipment {orderShipmentNumber}");
                }
                else
                {
                    this.toastService.ShowError(success.Messages.First() ?? "");
                }
            }
            else
            {
                this.toastService.ShowError($"Failed to process packages for shipment {orderShipmentNumber}");
            }
        }
        
        
        public async Task UpdateOrderShipmentAsync(OrderShipmentVM orderShipment)
        {
            // Sets both OrderShipment and editOrderShipment. The popup form writes into
            // editOrderShipment, while Refresh reads addresses from OrderShipment.
            IsExistingShipment = true;
            this.OrderShipment = orderShipment;
            this.editOrderShipment = orderShipment;
            this.PopUp = orderShipmentDxPopup;
            // The From address is always overwritten from the shipment. The To address is
            // overwritten only when ToName is non-null, so an empty ToName still maps here, unlike
            // Refresh, which requires a non-empty one.
            FromShippingAddress = mapper.Map<FromShippingAddress>(orderShipment);
            if (orderShipment?.ToName is not null){
                ToShippingAddress = mapper.Map<ToShippingAddress>(orderShipment);
            }
            await this.orderShipmentDxPopup.ShowAsync();
        }
        
        public async Task DeleteOrderShipmentAsync(OrderShipmentVM orderShipment)
        {
            // A null shipment is ignored. The id and number are kept so the confirm step can send
            // the id and name the shipment in its toast.
            if (orderShipment is not null)
            {
                this.deleteOrderShipmentId = orderShipment.Id ?? 0;
                this.orderShipmentNumber = orderShipment.OrderShipmentNumber;
                this.PopUp = this.confirmDxPopup;
                await this.PopUp.ShowAsync();
            }
        }
        
        public async Task AddOrderShipmentPackageAsync(OrderShipmentVM orderShipment)
        {
            OrderShipment = orderShipment;
            packageOrderShipment = orderShipment;
            // The new package takes its shipment id (0 if missing) and the client, site,
            // sub-client, integration and account values from the shipment. The addresses are
            // copied onto it below.
            ShipmentPackage = new OrderShipmentPackageVM()
            {
                OrderShipmentPackageId = 0,
                OrderShipmentId = orderShipment.Id ?? 0,
                ClientName = orderShipment.ClientName,
                SiteName = orderShipment.SiteName,
                SubClientName = orderShipment.SubClientName,
                IntegrationType = orderShipment.IntegrationType,
                AccountName = orderShipment.AccountName,
            };

            currentFromShippingAddress = mapper.Map<FromShippingAddress>(orderShipment);
            mapper.Map(currentFromShippingAddress, ShipmentPackage);
            
            currentToShippingAddress = mapper.Map<ToShippingAddress>(orderShipment);
            mapper.Map(currentToShippingAddress, ShipmentPackage);
            // Set after the address overlay, so it overrides any value the overlay copied.
            ShipmentPackage.ToIsResidential = true;
            
            await this.createShipmentPackageDxPopup.ShowAsync();
        }

        public int GetOrderShipmentIdFromContext(GridColumnCellDisplayTemplateContext context)
        {
            // Assumes the grid row is an OrderShipmentVM. A row without an Id yields 0.
            return (context.DataItem as OrderShipmentVM)!.Id ?? 0;
        }

        private async Task<IEnumerable<OrderShipmentVM>> GetAllOrderShipmentsByOrderIdAsync(OrderVM order)
        {
            var orderShipmentsResponse = await orderShipmentClient.GetAllByOrderIdAsync(order.Id);
            
            // A failed call gives an empty list rather than null, so the grid shows no rows.
            return orderShipmentsResponse.Succeeded ? orderShipmentsResponse.Data : new List<OrderShipmentVM>();
        }
        
        private async Task DownloadOrderShipmentLabels(OrderShipmentVM orderShipment)
        {
            string? filename = orderShipment.OutputFileName;
            if (StringUtility.HasNoValue(filename))
            {
                toastService.ShowToast($"Package processing has not completed");
            }

            var downloadResults = await orderShipmentClient.DownloadOrderShipmentLabelsZip(filename);
            if(!downloadResults.Succeeded){
                // Only the download result is checked here. The file name comes from the
                // shipment's OutputFileName.
                toastService.ShowError($"Failed to download package labels");
            }
        }

        private string SetStatusCss(string status)
        {
            var badgeCssClass = string.Empty;

            // Matching is exact and case-sensitive. For example, "PROCESSED" gives "badge
            // rounded-pill bg-info", while "processed", null or an unknown status falls to
            // "badge-light".
            badgeCssClass = status switch
            {
                "CREATED" or "IMPORTED" => "bg-secondary",
                "INPROGRESS" or "PROCESSING" or "PROCESSED" => "bg-info",
                "SHIPPED" => "bg-success",
                "COMPLETED" => "bg-primary",
                "EXCEPTION" => "bg-danger",
                "DELETED" => "bg-warning",
                _ => "badge-light"
            };
            
            return "badge rounded-pill " + badgeCssClass;
        }
        
        private async Task RefreshOrderShipment(OrderShipmentVM orderShipmentVM)
        {
            var orderShipmentResponse = await orderShipmentsClient.GetByIdAsync(new OrderShipmentRequest(){ Id = orderShipmentVM.Id});
            if (!orderShipmentResponse.Succeeded)
            {
                return;
            }
            
            // Only status, cost and weight are copied into the row. The row object stays the same
            // one the grid holds.
            var orderShipmentToRefresh = Data.FirstOrDefault(os => os.Id == orderShipmentVM.Id);
            orderShipmentToRefresh.OrderShipmentStatus = orderShipmentResponse.Data.OrderShipment.OrderShipmentStatus;
            orderShipmentToRefresh.Cost = orderShipmentResponse.Data.OrderShipment.Cost;
            orderShipmentToRefresh.WeightInOunces = orderShipmentResponse.Data.OrderShipment.WeightInOunces;

            //avoid recursion
            skipRefresh = true; 
            
            // The parent may re-render and pass parameters again during this await. skipRefresh
            // stops that pass from reloading Data in the middle of this update.
            await RefreshOrder.InvokeAsync(Order);
            
            skipRefresh = false;
        }
        
        
        /// <summary>
        /// Adding a package is blocked once a shipment is processing, processed or completed.
        /// </summary>
        private bool AddOrderShipmentPackageDisabled(OrderShipmentVM orderShipmentVM) =>
            orderShipmentVM.OrderShipmentStatus == "COMPLETED"
            || orderShipmentVM.OrderShipmentStatus == "PROCESSING"
            || orderShipmentVM.OrderShipmentStatus == "PROCESSED";
        
        
        /// <summary>
        /// Editing is blocked only while the shipment is processing.
        /// </summary>
        private bool UpdateOrderShipmentDisabled(OrderShipmentVM orderShipmentVM) =>
            orderShipmentVM.OrderShipmentStatus == "PROCESSING";

        
        /// <summary>
        /// Uses the same statuses as the add-package check.
        /// </summary>
        private bool ShipPackagesDisabled(OrderShipmentVM orderShipmentVM) =>
            orderShipmentVM.OrderShipmentStatus == "COMPLETED"
            || orderShipmentVM.OrderShipmentStatus == "PROCESSING"
            || orderShipmentVM.OrderShipmentStatus == "PROCESSED";

        /// <summary>
        /// Adds EXCEPTION to the statuses that block adding a package, so a failed shipment cannot
        /// be deleted from here.
        /// </summary>
        private bool DeleteOrderShipmentDisabled(OrderShipmentVM orderShipmentVM) =>
            orderShipmentVM.OrderShipmentStatus == "COMPLETED"
            || orderShipmentVM.OrderShipmentStatus == "PROCESSING"
            || orderShipmentVM.OrderShipmentStatus == "PROCESSED"
            || orderShipmentVM.OrderShipmentStatus == "EXCEPTION";
        
              
        /// <summary>
        /// Enabled only for a COMPLETED shipment with an output file whose ShipDateUtc is missing
        /// or at most 3 days old. For example, 3.0 days is still enabled, but 3.2 days is over 3
        /// and disabled. Any other status is disabled.
        /// </summary>
        private bool DownloadOrderShipmentLabelsDisabled(OrderShipmentVM orderShipmentVM) =>
            orderShipmentVM.OrderShipmentStatus == "COMPLETED" &&
            StringUtility.HasValue(orderShipmentVM.OutputFileName)
                ? orderShipmentVM.ShipDateUtc.HasValue &&
                  (System.DateTime.UtcNow - orderShipmentVM.ShipDateUtc.Value).TotalDays > 3
                : true;
        
        
        /// <summary>
        /// Follows the same close-and-refresh steps as ShipmentPackageEditSaved, then prints the
        /// label returned in the create response.
        /// </summary>
        private async Task PrintLabelOnFullPackageCreated(CreatePackageResponse response)
        {
            await orderShipmentPackageDetails.RefreshGrid();
            await createShipmentPackageDxPopup.CloseAsync();
            await RefreshOrderShipment(packageOrderShipment!);

            // FIRST_CLASS labels go to PrintPdf64 together with the tracking number and package
            // id. Every other service type goes to Print with an empty second argument.
            if (response.ServiceType == "FIRST_CLASS")
            {
                await printLabel.PrintPdf64(response.Base64, response.TrackingNumber, response.PackageId);
            }
            else
            {
                await printLabel.Print(response.Base64, string.Empty);
            }
        }
        
    }
}

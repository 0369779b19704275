/*
 * Runs a popup form that creates or updates an order from two sections: the order itself and its
 * sender address. Each section has an active flag and a nullable valid flag. Incoming parameters
 * seed an OrderRequest through an AutoMapper mapper built once in the constructor. On submit, both
 * child sections are validated, the request is rebuilt from Order and FromShippingAddress and
 * validated again, and then it goes to the update or create endpoint depending on its Id. Success
 * resets the form, closes the popup and shows a toast.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using ParcelPrep.Web.Client.Extensions;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Pages.Common;
using ParcelPrep.Web.Domain.Models.Orders;
using ParcelPrep.Web.Shared;
using ParcelPrep.Web.Shared.Models;
using System.Security.Claims;
using DaldeZoCore.Common.Models;
using Blazored.Typeahead;
using DevExpress.Blazor;

namespace ParcelPrep.Web.Client.Pages.OrderManage
{
    [Authorize(Roles = "System Administrator,Financial User,Regular")]
    public partial class AddUpdateOrderComponent
    {
        private IMapper mapper;
        private ClaimsPrincipal user;
        private OrderRequest orderRequest;
        private OrderComponent orderComponent;
        private FromAddressComponent fromShippingAddressComponent;
        private string orderFormId;
        private bool orderActive;
        /// <summary>
        /// A null value means the section has not been validated yet, and the edit methods keep it
        /// null instead of turning it true.
        /// </summary>
        private bool? orderValid;
        private bool loadingForm;
        private bool fromShippingAddressActive;
        private bool? fromShippingAddressValid;
        private string fromShippingAddressFormId;

        [Parameter]
        public DxPopup PopUp { get; set; }
        [Parameter]
        public OrderVM Order { get; set; }
        [Parameter]
        public FromShippingAddress FromShippingAddress { get; set; }
        [Parameter]
        public EventCallback<OrderResponse> OrderRequestCallback { get; set; }
        [Inject]
        private OrdersClient<OrderRequest, OrderResponse> ordersClient { get; set; } = null!;
        [Inject]
        private ToastService toastService { get; set; } = null!;
        [Inject]
        private SessionStorageAccessor _sessionStorageAccessor { get; set; } = null!;
        [Inject]
        private IAuthorizationService _authorizationService { get; set; } = null!;
        [Inject]
        private IAuthenticationManager _authenticationManager { get; set; } = null!;

        public AddUpdateOrderComponent()
        {
            orderActive = true;
            orderValid = null;
            fromShippingAddressActive = true;
            fromShippingAddressValid = null;
            orderFormId = Guid.NewGuid().ToString();
            orderRequest = new OrderRequest();
            Order = new OrderVM();
            FromShippingAddress = new FromShippingAddress();
            orderComponent = new OrderComponent();
            fromShippingAddressComponent = new FromAddressComponent();
            fromShippingAddressFormId = Guid.NewGuid().ToString();
            // Both maps target OrderVM, so an address can be copied onto an existing OrderVM in
            // place, and ReverseMap also allows mapping OrderVM back to either type.
            mapper = new MapperConfiguration(mapperConfig =>
            {
                mapperConfig.CreateMap<OrderRequest, OrderVM>().ReverseMap();
                mapperConfig.CreateMap<FromShippingAddress, OrderVM>().ReverseMap();
            }).CreateMapper();
            loadingForm = false;
        }
        protected override async Task OnInitializedAsync()
        {
            user = await _authenticationManager.CurrentUser();
            // Blazor awaits this before OnParametersSet, so a new order starts with the signed-in
            // user's client name, and OnParametersSet may then replace orderRequest entirely.
            orderRequest.ClientName = user.Claims.GetCurrentUserClientName();
        }
        protected override void OnParametersSet()
        {
            // A ClientName on the incoming Order marks it as existing data to edit; otherwise
            // orderRequest stays as built so far.
            if (Order?.ClientName != null)
            {
                orderRequest = mapper.Map<OrderRequest>(Order);
                if (FromShippingAddress?.FromName != null)
                {
                    fromShippingAddressValid = true;
                    // Mapping into Order writes the address fields onto the parameter's own
                    // OrderVM and returns it, so Order and orderRequest.Order become the same
                    // object.
                    orderRequest.Order = mapper.Map<FromShippingAddress, OrderVM>(FromShippingAddress, Order);
                }
            }
            StateHasChanged();
        }
        private async Task CreateOrUpdateOrderAsync()
        {
            loadingForm = true;
            if (SyncCreateOrderRequestSucceeded())
            {
                StateHasChanged();
                var createOrderResponse = new Result<OrderResponse> { Succeeded = false };
                // A null, zero or negative Id means create; for example, Id 42 goes to
                // UpdateAsync.
                var isUpdate = orderRequest.Id.HasValue && orderRequest.Id > 0;
                if (isUpdate)
                {
                    createOrderResponse = await ordersClient.UpdateAsync(orderRequest);
                    Order = createOrderResponse.Data?.Order ?? Order;
                    // The callback gets Data whether or not the call succeeded.
                    await OrderRequestCallback.InvokeAsync(createOrderResponse.Data);
                }
                else
                {
                    createOrderResponse = await ordersClient.CreateAsync(orderRequest);
                    await OrderRequestCallback.InvokeAsync(createOrderResponse.Data);
                }
                if (createOrderResponse.Succeeded)
                {
                    // ResetOrder reads Order, so after an update it carries over the client, site
                    // and subclient of the returned order.
                    ResetOrder();
                    await PopUp.CloseAsync();
                    if (isUpdate) toastService.ShowSuccess("Order updated.");
                    else toastService.ShowSuccess("Order created.");
                }
                else { toastService.ShowError($"Could not process order: {createOrderResponse?.Messages?.FirstOrDefault()}"); }
            }
            // This is also reached when validation fails, which clears the loading state without
            // sending any request.
            loadingForm = false;
        }
        private async Task FromShippingAddressChanged(FromShippingAddress fromShippingAddress)
        {
            FromShippingAddress = fromShippingAddress;
            fromShippingAddressValid = true;
            fromShippingAddressActive = false;
        }
        private async Task OrderInvalidated()
        {
            orderValid = false;
            orderActive = false;

            fromShippingAddressValid = false;
            fromShippingAddressActive = false;
        }
        private void EditFromShippingAddress()
        {
            ValidateActiveSection();
            fromShippingAddressActive = true;
            // Reopening marks a section that was already validated as valid and leaves a
            // never-validated one at null.
            fromShippingAddressValid = fromShippingAddressValid.HasValue ? true : null;
        }
        private void EditOrder()
        {
            ValidateActiveSection();
            orderActive = true;
            orderValid = orderValid.HasValue ? true : null;
            EditFromShippingAddress();
        }
        private void ResetOrder()
        {
            orderActive = true;
            orderValid = null;
            fromShippingAddressActive = true;
            fromShippingAddressValid = null;
            // Client, site and subclient are carried over so the next order starts under the same
            // client, and every other field is cleared.
            orderRequest = new OrderRequest() 
            { 
                ClientName = Order.ClientName,
                SiteName = Order.SiteName,
                SubClientName = Order.SubClientName,
                Order = new OrderVM()
                {
                    ClientName = Order.ClientName,
                    SiteName = Order.SiteName,
                    SubClientName = Order.SubClientName,
                }
            };
        }
        private bool ValidateOrder()
        {
            orderValid = orderComponent.ValidateOrder();
            fromShippingAddressValid = fromShippingAddressComponent.ValidateFromShippingAddress();
            // Both children are queried on every call, and the result is true only when each
            // returns true.
            return orderValid.Equals(true) && fromShippingAddressValid.Equals(true);
        }
        private void InvalidateOrder()
        {
            orderValid = false;
            fromShippingAddressValid = false;
        }
        private bool SyncCreateOrderRequestSucceeded()        
        {
            orderValid = ValidateOrder();
            if (orderValid.Equals(true))
            {
                // The request is rebuilt from the current parameters, and then the address is
                // copied onto Order itself, which is the same instance as orderRequest.Order.
                orderRequest = mapper.Map<OrderRequest>(Order);
                orderRequest.Order = Order;
                orderRequest.Order = mapper.Map<FromShippingAddress, OrderVM>(FromShippingAddress, orderRequest.Order);
                // The second validation sees the merged data and sets both flags to the combined
                // result.
                orderValid = fromShippingAddressValid = ValidateOrder();                
            }
            // ValidateOrder returns a plain bool, so Value is never read from null here.
            return orderValid.Value;
        }

        private void ValidateActiveSection()
        {   
            // Validation only runs while the order section is open, so a collapsed order section
            // keeps its last flag.
            if (orderActive) { orderValid = ValidateOrder(); }
        }
    }
}

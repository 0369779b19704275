/*
 * Shows a popup form that creates or updates one shipment for an order, split into three sections:
 * shipment details, the sender address and the recipient address. Each section is a child
 * component with its own form id, an Active flag that opens or closes it and a nullable Valid
 * flag. Parameters from the parent seed the view models, and AutoMapper maps built in the
 * constructor copy fields between the request, the shipment view model and the two address types.
 * Child callbacks flip the section flags, so confirming the From address opens the To section.
 * Saving revalidates all three sections through captured component references, builds an
 * OrderShipmentRequest, calls the client's update or create method and, on success, notifies the
 * parent, resets the form and closes the popup.
 */
using AutoMapper;
using DevExpress.Blazor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using ParcelPrep.Web.Client.Extensions;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Pages.Common;
using ParcelPrep.Web.Domain.Models.OrderShipments;
using ParcelPrep.Web.Domain.Models.Orders;
using ParcelPrep.Web.Shared;
using System.Security.Claims;
using ParcelPrep.Web.Shared.Models;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Client.Pages.OrderManage
{
    /// <summary>
    /// The attribute names the three roles allowed to use this component.
    /// </summary>
    [Authorize(Roles = "System Administrator,Financial User,Regular")]
    public class AddUpdateOrderShipmentComponent : ComponentBase
    {
        // Injectables
        [Inject] private ToastService toastService { get; set; }
        /// <summary>
        /// Client typed with the shipment request and response pair; only CreateAsync and
        /// UpdateAsync are called, both from AddOrUpdateOrderShipmentAsync.
        /// </summary>
        [Inject] private OrdersClient<OrderShipmentRequest, OrderShipmentResponse> ordersClient { get; set; }
        [Inject] private SessionStorageAccessor _sessionStorageAccessor { get; set; }
        [Inject] private IAuthorizationService _authorizationService { get; set; }
        [Inject] private IAuthenticationManager _authenticationManager { get; set; }
        /// <summary>
        /// Not injected: built in the constructor from a local configuration that covers only the
        /// request, view model and address types.
        /// </summary>
        private IMapper mapper { get; set; }

        // Components
        private OrderShipmentComponent orderShipmentComponent;
        /// <summary>
        /// These start as plain instances made in the constructor and are replaced by the rendered
        /// children through reference capture in BuildRenderTree; validation and ClearEditContext
        /// go through these fields.
        /// </summary>
        private FromAddressComponent fromShippingAddressComponent;
        private ToAddressComponent toShippingAddressComponent;

        //Parameters
        [Parameter] public DxPopup PopUp { get; set; } // Reference to the popup
        /// <summary>
        /// A non-null ClientName on Order gates the prefill in OnParametersSet, and its Id becomes
        /// the OrderId of the request and of its nested shipment.
        /// </summary>
        [Parameter] public OrderVM Order { get; set; } // From params of dialog
        [Parameter] public OrderShipmentVM OrderShipment { get; set; }
        /// <summary>
        /// True keeps the shipment's Id and saves through UpdateAsync; false forces the ids to 0
        /// and saves through CreateAsync.
        /// </summary>
        [Parameter] public bool IsExistingShipment { get; set; }
        [Parameter] public ToShippingAddress ToShippingAddress { get; set; }
        [Parameter] public FromShippingAddress FromShippingAddress { get; set; }
        [Parameter] public EventCallback OnOrderShipmentRequestCallback { get; set; }
        /// <summary>
        /// Handed to the From section as ParentFromShippingAddress, offered there under the label
        /// "Use Order From Address".
        /// </summary>
        [Parameter] public FromShippingAddress OrderFromShippingAddress { get; set; }

        // Order Shipment
        private OrderShipmentRequest orderShipmentRequest;
        /// <summary>
        /// Each instance gets fresh Guids, so the three section forms never share an id.
        /// </summary>
        private string orderShipmentFormId;
        private bool orderShipmentActive = true;
        /// <summary>
        /// Three states: null means never validated, true or false is the last result; the Edit
        /// methods keep null as null.
        /// </summary>
        private bool? orderShipmentValid = null;

        // From Address
        private bool fromShippingAddressActive = true;
        private bool? fromShippingAddressValid = null;
        private string fromShippingAddressFormId;

        // To Address
        private bool toShippingAddressActive = false;
        private bool? toShippingAddressValid = null;
        private string toShippingAddressFormId;

        // Miscellaneous
        private bool loadingForm = false;
        private ClaimsPrincipal user;

        public AddUpdateOrderShipmentComponent()
        {
            orderShipmentFormId = Guid.NewGuid().ToString();
            OrderShipment = new OrderShipmentVM();

            FromShippingAddress = new FromShippingAddress();
            ToShippingAddress = new ToShippingAddress();
            orderShipmentRequest = new OrderShipmentRequest();
            orderShipmentComponent = new OrderShipmentComponent();
            fromShippingAddressComponent = new FromAddressComponent();
            toShippingAddressComponent = new ToAddressComponent();
            fromShippingAddressFormId = Guid.NewGuid().ToString();
            toShippingAddressFormId = Guid.NewGuid().ToString();

            // AutoMapper configuration
            var config = new MapperConfiguration(mapperConfig =>
            {
                // ReverseMap makes each pair map both ways, so address fields move into and out of
                // OrderShipmentVM by matching member names.
                mapperConfig.CreateMap<OrderShipmentRequest, OrderShipmentVM>()
                    .ReverseMap();
                mapperConfig.CreateMap<FromShippingAddress, OrderShipmentVM>()
                    .ReverseMap();
                mapperConfig.CreateMap<ToShippingAddress, OrderShipmentVM>()
                    .ReverseMap();
            });

            mapper = config.CreateMapper();
        }
        
        protected override async Task OnInitializedAsync()
        {
            // The current user's client name is copied onto the request object that exists at this
            // point.
            user = await _authenticationManager.CurrentUser();
            orderShipmentRequest.ClientName = user.Claims.GetCurrentUserClientName();

        }

        /// <summary>
        /// Prefill runs only when both Order and OrderShipment carry a ClientName; otherwise the
        /// defaults from the constructor stay in place.
        /// </summary>
        protected override void OnParametersSet()
        {
            // If the order has been given override the request with values available. 
            if (Order?.ClientName != null)
            {
                // If the order shipment exists override the from and to shipping addresses
                if (OrderShipment?.ClientName != null)
                {
                    // Update fields for from shipping address
                    FromShippingAddress = mapper.Map<FromShippingAddress>(OrderShipment);
                    // Update fields for ToShippingAddress
                    ToShippingAddress = mapper.Map<ToShippingAddress>(OrderShipment);

                    // Map OrderShipmentVM to OrderShipmentRequest
                    orderShipmentRequest.OrderId = Order.Id;
                    // Replaces the request with a new object mapped from the shipment view model.
                    orderShipmentRequest = mapper.Map<OrderShipmentRequest>(OrderShipment);

                    // The nested shipment is the same object as the OrderShipment parameter, so
                    // the address maps below write into that object.
                    orderShipmentRequest.OrderShipment = OrderShipment;

                    // Check for FromShippingAddress is the primary address and map to OrderShipmentRequest
                    if (FromShippingAddress?.FromName != null)
                    {
                        // Mapping onto an existing destination overwrites its matching members and
                        // returns the same instance; the FromName check keeps an address without a
                        // name from being copied.
                        orderShipmentRequest.OrderShipment = mapper.Map(FromShippingAddress, orderShipmentRequest.OrderShipment);
                    }

                    // Check for ToShippingAddress is the secondary address
                    if (ToShippingAddress?.ToName != null)
                    {
                        orderShipmentRequest.OrderShipment = mapper.Map(ToShippingAddress, orderShipmentRequest.OrderShipment);
                    }
                    
                    // An existing shipment keeps its own Id on both the request and the nested
                    // shipment and both point at the current order.
                    if (IsExistingShipment)
                    {
                        orderShipmentRequest.Id = OrderShipment.Id;
                        orderShipmentRequest.OrderId = Order.Id;
                        orderShipmentRequest.OrderShipment.Id = OrderShipment.Id;
                        orderShipmentRequest.OrderShipment.OrderId = Order.Id;
                    }
                    else
                    {
                        // Zero ids mark the shipment as new, matching the CreateAsync path taken
                        // on save.
                        orderShipmentRequest.Id = 0;
                        orderShipmentRequest.OrderShipment.Id = 0;
                    }
                }
            }
            // Requests a render so the sections pick up the mapped addresses.
            StateHasChanged();
        }

        /// <summary>
        /// Opens the From section and closes To; a Valid of true or false becomes true, while null
        /// stays null so an unchecked section is not shown as valid.
        /// </summary>
        private void EditFromShippingAddress()
        {
            toShippingAddressActive = false;
            fromShippingAddressActive = true;

            fromShippingAddressValid = fromShippingAddressValid == null ? null : true;
        }

        private void EditToShippingAddress()
        {
            fromShippingAddressActive = false;
            toShippingAddressActive = true;

            toShippingAddressValid = toShippingAddressValid == null ? null : true;
        }

        /// <summary>
        /// If the shipment section is open, all sections are validated before it is reopened; a
        /// known result is then shown as true.
        /// </summary>
        private void EditOrderShipment()
        {
            ValidateActiveSection();
            orderShipmentActive = true;

            orderShipmentValid = orderShipmentValid == null ? null : true;
        }

        /// <summary>
        /// Clears the shipment and From section state and replaces the request; the To section's
        /// flags are not touched.
        /// </summary>
        private void ResetOrderShipment()
        {
            orderShipmentActive = true;
            orderShipmentValid = null;

            fromShippingAddressActive = true;
            fromShippingAddressValid = null;

            // Delete state
            orderShipmentRequest = new OrderShipmentRequest();
            // Goes through the captured From component, so it clears the rendered form's edit
            // context.
            fromShippingAddressComponent.ClearEditContext();
        }

        /// <summary>
        /// Asks each child to validate, stores each result in its Valid flag and returns true only
        /// when all three are true; a null flag compares unequal to true, so it counts as failed.
        /// </summary>
        private bool ValidateOrderShipment()
        {
            orderShipmentValid = orderShipmentComponent.ValidateOrderShipment();
            fromShippingAddressValid = fromShippingAddressComponent.ValidateFromShippingAddress();
            toShippingAddressValid = toShippingAddressComponent.ValidateToShippingAddress();

            return orderShipmentValid.Equals(true) && fromShippingAddressValid.Equals(true) && toShippingAddressValid.Equals(true);
        }

        /// <summary>
        /// Passed to each child as its "Invalidate" callback; each marks only its own section
        /// invalid.
        /// </summary>
        private void InvalidateOrderShipment() => orderShipmentValid = false;
        private void InvalidateFromAddress() => fromShippingAddressValid = false;
        private void InvalidateToAddress() => toShippingAddressValid = false;

        /// <summary>
        /// Validates all sections, builds the request from the current view model and addresses,
        /// then validates again and returns the combined result.
        /// </summary>
        private bool SyncCreateOrderShipmentRequestSucceeded()
        {
            // Overwrites the shipment flag with the combined result, so it shows false when any
            // section fails, e.g. shipment true, From true, To false gives false.
            orderShipmentValid = ValidateOrderShipment();
            if (orderShipmentValid.Equals(true))
            {
                orderShipmentRequest = mapper.Map<OrderShipmentRequest>(OrderShipment);

                orderShipmentRequest.OrderShipment = OrderShipment;

                // Uses the addresses last stored by the Changed callbacks, To after From, so on
                // shared member names the To values win.
                orderShipmentRequest.OrderShipment = mapper.Map(FromShippingAddress, orderShipmentRequest.OrderShipment);
                orderShipmentRequest.OrderShipment = mapper.Map(ToShippingAddress, orderShipmentRequest.OrderShipment);

                // Okay, we going, everything validates.
                if (IsExistingShipment)
                {
                    orderShipmentRequest.Id = OrderShipment.Id;
                    orderShipmentRequest.OrderId = Order.Id;
                    orderShipmentRequest.OrderShipment.Id = OrderShipment.Id;
                    orderShipmentRequest.OrderShipment.OrderId = Order.Id;
                }
                else
                {
                    // A new shipment sends zero ids but is still tied to the current order on both
                    // levels.
                    orderShipmentRequest.Id = 0;
                    orderShipmentRequest.OrderShipment.Id = 0;
                    orderShipmentRequest.OrderId = Order.Id;
                    orderShipmentRequest.OrderShipment.OrderId = Order.Id;
                }

                // The second pass writes the same combined result into all three flags, so the
                // cast on return never meets null.
                orderShipmentValid = fromShippingAddressValid = toShippingAddressValid = ValidateOrderShipment();
            }
            return (bool)orderShipmentValid;
        }

        /// <summary>
        /// Validates only when the shipment section is open; otherwise the flags are left
        /// unchanged.
        /// </summary>
        private void ValidateActiveSection()
        {
            if (orderShipmentActive)
                orderShipmentValid = ValidateOrderShipment();
        }

        /// <summary>
        /// Raised by the shipment section; marks it invalid and closes it.
        /// </summary>
        private async Task OrderShipmentInvalidated()
        {
            orderShipmentValid = false;
            orderShipmentActive = false;
        }

        private async Task FromAddressInvalidated()
        {
            fromShippingAddressValid = false;
            fromShippingAddressActive = false;
        }

        private async Task ToAddressInvalidated()
        {
            toShippingAddressValid = false;
            toShippingAddressActive = false;
        }

        /// <summary>
        /// Sets the loading flag, sends nothing if validation fails, and resets the flag at the end
        /// on every path that returns normally.
        /// </summary>
        private async Task AddOrUpdateOrderShipmentAsync()
        {
            loadingForm = true;

            if (SyncCreateOrderShipmentRequestSucceeded())
            {
                // Renders once before the network call so the disabled "Loading..." button is
                // shown while waiting.
                StateHasChanged();

                // Starts as failed; each branch below replaces it with the client's reply.
                var response = new Result<OrderShipmentResponse> { Succeeded = false };

                if (IsExistingShipment)
                {
                    response = await ordersClient.UpdateAsync(orderShipmentRequest);
                    // The parent callback and the success toast run only when the call succeeded.
                    if (response.Succeeded)
                    {
                        // The server's copy of the shipment replaces the local view model before
                        // the parent is notified and the success toast is shown.
                        OrderShipment = response.Data.OrderShipment;
                        await OnOrderShipmentRequestCallback.InvokeAsync();
                        toastService.ShowSuccess("Shipment updated.");
                    }
                }
                else
                {
                    response = await ordersClient.CreateAsync(orderShipmentRequest);
                    if (response.Succeeded)
                    {
                        OrderShipment = response.Data.OrderShipment;
                        await OnOrderShipmentRequestCallback.InvokeAsync();
                        toastService.ShowSuccess("Shipment created.");
                    }
                }

                // On success the form is reset and the popup closed; on failure the first message
                // from the reply is appended to the error toast, and if there is none only the
                // prefix is shown.
                if (response.Succeeded)
                {
                    if (response.Succeeded)
                    {
                        ResetOrderShipment();
                        await PopUp.CloseAsync();
                    }
                    else
                    {
                        toastService.ShowError("Add shipment failed.");
                    }

                } else
                {
                    toastService.ShowError("Could not process shipment: " + response?.Messages?.FirstOrDefault());
                }
                response = null;
            }
            loadingForm = false;
        }

        /// <summary>
        /// Stores the confirmed From address, marks it valid and moves the open section from From
        /// to To.
        /// </summary>
        private async Task FromShippingAddressChanged(FromShippingAddress fromShippingAddress)
        {
            FromShippingAddress = fromShippingAddress;
            fromShippingAddressValid = true;

            fromShippingAddressActive = false;
            toShippingAddressActive = true;
        }

        /// <summary>
        /// Stores the confirmed To address and marks it valid; closing it leaves no address section
        /// open.
        /// </summary>
        private async Task ToShippingAddressChanged(ToShippingAddress toShippingAddress)
        {
            ToShippingAddress = toShippingAddress;
            toShippingAddressValid = true;

            toShippingAddressActive = false;
        }

        /// <summary>
        /// The fixed sequence numbers let Blazor match render output between renders, so each must
        /// stay unique and keep its place; attribute names must match the children's parameter
        /// names.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Shipment section
            builder.OpenComponent<OrderShipmentComponent>(0);
            builder.AddAttribute(1, "OrderShipmentInvalidated", EventCallback.Factory.Create(this, OrderShipmentInvalidated));
            builder.AddAttribute(2, "EditOrderShipment", EventCallback.Factory.Create(this, EditOrderShipment));
            builder.AddAttribute(3, "OrderShipment", OrderShipment);
            builder.AddAttribute(4, "Invalidate", EventCallback.Factory.Create(this, InvalidateOrderShipment));
            builder.AddAttribute(5, "FormId", orderShipmentFormId);
            builder.AddAttribute(6, "CardTitle", "Shipment");
            builder.AddAttribute(7, "Active", orderShipmentActive);
            builder.AddAttribute(8, "Valid", orderShipmentValid);
            // After render, this replaces the constructor's placeholder with the live shipment
            // component used for validation.
            builder.AddComponentReferenceCapture(9, value => orderShipmentComponent = (OrderShipmentComponent)value);
            builder.CloseComponent();

            // From address section
            builder.OpenComponent<FromAddressComponent>(11);
            builder.AddAttribute(12, "FromShippingAddress", FromShippingAddress);
            builder.AddAttribute(13, "FromShippingAddressChanged", EventCallback.Factory.Create<FromShippingAddress>(this, FromShippingAddressChanged));
            builder.AddAttribute(14, "FromShippingAddressInvalidated", EventCallback.Factory.Create(this, FromAddressInvalidated));
            builder.AddAttribute(15, "EditFromShippingAddress", EventCallback.Factory.Create(this, EditFromShippingAddress));
            builder.AddAttribute(16, "Invalidate", EventCallback.Factory.Create(this, InvalidateFromAddress));
            builder.AddAttribute(17, "FormId", fromShippingAddressFormId);
            builder.AddAttribute(18, "CardTitle", "From");
            builder.AddAttribute(19, "Active", fromShippingAddressActive);
            builder.AddAttribute(20, "Valid", fromShippingAddressValid);
            // Tells the From component it is used for a shipment rather than an order.
            builder.AddAttribute(21, "AddressMode", AddressModeEnum.Shipment);
            builder.AddAttribute(22, "ParentFromShippingAddress", OrderFromShippingAddress);
            builder.AddAttribute(23, "ParentFromShippingAddressLabel", "Use Order From Address");
            builder.AddAttribute(24, "ShowFromAddressNextButton", true);
            builder.AddComponentReferenceCapture(25, value => fromShippingAddressComponent = (FromAddressComponent)value);
            builder.CloseComponent();

            // To address section
            builder.OpenComponent<ToAddressComponent>(27);
            builder.AddAttribute(28, "ToShippingAddress", ToShippingAddress);
            builder.AddAttribute(29, "ToShippingAddressChanged", EventCallback.Factory.Create<ToShippingAddress>(this, ToShippingAddressChanged));
            builder.AddAttribute(30, "ToShippingAddressInvalidated", EventCallback.Factory.Create(this, ToAddressInvalidated));
            builder.AddAttribute(31, "EditToShippingAddress", EventCallback.Factory.Create(this, EditToShippingAddress));
            builder.AddAttribute(32, "Invalidate", EventCallback.Factory.Create(this, InvalidateToAddress));
            builder.AddAttribute(33, "FormId", toShippingAddressFormId);
            builder.AddAttribute(34, "CardTitle", "To");
            builder.AddAttribute(35, "Active", toShippingAddressActive);
            builder.AddAttribute(36, "Valid", toShippingAddressValid);
            builder.AddAttribute(37, "ShowToAddressNextButton", true);
            builder.AddComponentReferenceCapture(38, value => toShippingAddressComponent = (ToAddressComponent)value);
            builder.CloseComponent();

            // Save form
            builder.OpenComponent<EditForm>(40);
            // The form holds only the submit button; with OnSubmit, EditForm runs no validation of
            // its own, so AddOrUpdateOrderShipmentAsync validates the sections itself.
            builder.AddAttribute(41, "Model", orderShipmentRequest);
            builder.AddAttribute(42, "OnSubmit", EventCallback.Factory.Create<EditContext>(this, AddOrUpdateOrderShipmentAsync));
            builder.AddAttribute(43, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
            {
                formBuilder.OpenElement(44, "div");
                formBuilder.AddAttribute(45, "class", "mt-3 mb-3");
                formBuilder.OpenElement(46, "button");
                // Disabling the button while loading keeps a second click from starting another
                // save.
                formBuilder.AddAttribute(47, "disabled", loadingForm);
                formBuilder.AddAttribute(48, "type", "submit");
                formBuilder.AddAttribute(49, "class", "btn btn-primary");
                formBuilder.AddMarkupContent(50, "<span class=\"oi oi-spreadsheet me-2\"></span>\r\n            ");
                formBuilder.AddContent(51, loadingForm ? "Loading..." : "Save Shipment");
                formBuilder.CloseElement();
                formBuilder.CloseElement();
            }));
            builder.CloseComponent();
        }
    }
}

/*
 * Renders a button that turns the bound from-address into a shipping-address view model tagged
 * "FROM" for the signed-in user's client, then asks the server whether that address already
 * exists. If it is new, a DevExpress popup hosting AddressValidationComponent is shown and
 * validation starts. When the validation component reports back an address while still active, the
 * address is pushed to the parent through the two-way binding callback and inserted into the
 * address book, with a toast for the outcome. Both the popup and the validation component are
 * reached through references captured while rendering, so a click only works once those captures
 * have run.
 */
using Blazored.Typeahead;
using DevExpress.Blazor;
using ParcelPrep.Web.Domain.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.AspNetCore.Authorization;
using BlazorTable;
using AutoMapper;
using ParcelPrep.Web.Shared;
using System.Net.Http.Json;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Shared.Models;
using ParcelPrep.Web.Client.Extensions;
using ParcelPrep.Web.Client.Internal;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Client.Pages.Common
{
    public class AddFromShippingAddressButtonComponent : ComponentBase
    {
        [Inject] private SessionStorageAccessor _sessionStorageAccessor { get; set; } = null!;
        [Inject] private IAuthorizationService _authorizationService { get; set; } = null!;
        [Inject] private ClientManager _clientClient { get; set; } = null!;
        [Inject] private ShippingAddressClient _shippingAddressClient { get; set; } = null!;
        [Inject] protected ToastService toastService { get; set; } = null!;
        [Inject] private IAuthenticationManager _authenticationManager { get; set; } = null!;

        /// <summary>
        /// Captured by the popup body fragment and null until that body has rendered;
        /// ValidateAddressAsync and the change callback both call through it.
        /// </summary>
        AddressValidationComponent _addressValidation;
        [Parameter] public FromShippingAddress FromShippingAddress { get; set; }
        [Parameter] public EventCallback<FromShippingAddress> FromShippingAddressChanged { get; set; }
        [Parameter] public string ButtonText { get; set; }
        [Parameter] public bool Disabled { get; set; } = default;

        /// <summary>
        /// Address handed to the validation component; it is set just before the popup opens so
        /// that the body renders with the address being checked.
        /// </summary>
        private FromShippingAddress _currentShippingAddress;
        DevExpress.Blazor.DxPopup _validateAddressDxPopup;

        private IMapper _mapper;
        #region Constructor
        /// <summary>
        /// Each instance builds its own mapper that copies the From-prefixed fields onto the
        /// unprefixed view-model fields; Type and FkClientId are assigned by hand after every
        /// mapping.
        /// </summary>
        public AddFromShippingAddressButtonComponent()
        {
            var config = new MapperConfiguration(mapperConfig =>
            {
                mapperConfig.CreateMap<FromShippingAddress, ShippingAddressVM>()
                    .ForMember(savm => savm.Name, opt => opt.MapFrom(fsa => fsa.FromName))
                    .ForMember(savm => savm.Firm, opt => opt.MapFrom(fsa => fsa.FromFirm))
                    .ForMember(savm => savm.AddressLine1, opt => opt.MapFrom(fsa => fsa.FromAddressLine1))
                    .ForMember(savm => savm.AddressLine2, opt => opt.MapFrom(fsa => fsa.FromAddressLine2))
                    .ForMember(savm => savm.City, opt => opt.MapFrom(fsa => fsa.FromCity))
                    .ForMember(savm => savm.State, opt => opt.MapFrom(fsa => fsa.FromState))
                    .ForMember(savm => savm.Zip5, opt => opt.MapFrom(fsa => fsa.FromZip5))
                    .ForMember(savm => savm.Zip4, opt => opt.MapFrom(fsa => fsa.FromZip4))
                    .ForMember(savm => savm.IsDefault, opt => opt.MapFrom(fsa => fsa.IsDefault))
                    .ForMember(savm => savm.Phone, opt => opt.MapFrom(fsa => fsa.FromPhone));
            });

            _mapper = config.CreateMapper();
        }
        #endregion

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "button");
            // Blazor leaves a boolean attribute out when its value is false, so the button is only
            // disabled when Disabled is true.
            builder.AddAttribute(1, "disabled", Disabled);
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddFromShippingAddress));
            builder.AddAttribute(3, "class", "btn btn-primary text-nowrap");
            builder.AddContent(4, ButtonText);
            builder.CloseElement();
            builder.AddMarkupContent(5, "\r\n");
            builder.OpenComponent<DxPopup>(6);
            builder.AddAttribute(7, "HeaderText", "Address Validation");
            builder.AddAttribute(8, "CloseOnOutsideClick", false);
            builder.AddAttribute(9, "ShowCloseButton", true);
            builder.AddAttribute(10, "AllowDrag", true);
            builder.AddAttribute(11, "MinWidth", "600px");
            builder.AddAttribute(12, "SizeMode", SizeMode.Medium);
            // The context argument is ignored; the fragment is rebuilt on each popup render, which
            // is how it picks up the current _currentShippingAddress.
            builder.AddAttribute(13, "BodyContentTemplate", (RenderFragment<IPopupElementInfo>)(context => bodyBuilder =>
            {
                bodyBuilder.OpenComponent<AddressValidationComponent>(14);
                bodyBuilder.AddAttribute(15, "FromShippingAddress", _currentShippingAddress);
                bodyBuilder.AddAttribute(16, "FromShippingAddressChanged", EventCallback.Factory.Create<FromShippingAddress>(this, ValidFromShippingAddressChanged));
                // Passes the popup reference captured at sequence 19, which is still null on the
                // very first render.
                bodyBuilder.AddAttribute(17, "ValidateAddressDxPopup", _validateAddressDxPopup);
                bodyBuilder.AddComponentReferenceCapture(18, value => _addressValidation = (AddressValidationComponent)value);
                bodyBuilder.CloseComponent();
            }));
            builder.AddComponentReferenceCapture(19, value => _validateAddressDxPopup = (DxPopup)value);
            builder.CloseComponent();
        }

        /// <summary>
        /// The client id comes from a chain: current user, then client name from the user's claims,
        /// then an id lookup by that name.
        /// </summary>
        private async Task AddFromShippingAddress()
        {
            ShippingAddressVM shippingAddress = _mapper.Map<ShippingAddressVM>(FromShippingAddress);
            shippingAddress.Type = "FROM";
            var user = await _authenticationManager.CurrentUser();
            var clientName = user.Claims.GetCurrentUserClientName();
            int clientId = await _clientClient.GetClientIdFromClientName(clientName);
            shippingAddress.FkClientId = clientId;

            // A duplicate only shows an info toast; the popup is not opened and nothing is
            // inserted.
            if(await _shippingAddressClient.ShippingAddressExists(shippingAddress))
            {
                this.toastService.ShowToast("Shipping address already exists.", ToastLevel.Info);
            }
            else
            {
                await ValidateAddressAsync();
            }
        }
        private async Task ValidateAddressAsync()
		{
			// Assigned before ShowAsync so the popup body is rendered with this address rather
			// than an earlier one.
			_currentShippingAddress = FromShippingAddress;
			await _validateAddressDxPopup.ShowAsync();
			// Validation is started only after the popup has been asked to show.
			await _addressValidation.ValidateFromAddressAsync();
		}
		private async Task ValidFromShippingAddressChanged(FromShippingAddress fromShippingAddress) {
			// Reports that arrive while the validation component is not active are ignored, so
			// nothing is bound or inserted.
			if (_addressValidation.Active) {
                FromShippingAddress = fromShippingAddress;
                // The parent is notified before the insert, so its copy is updated even when the
                // insert then fails.
                await this.FromShippingAddressChanged.InvokeAsync(FromShippingAddress);

				ShippingAddressVM shippingAddress = _mapper.Map<ShippingAddressVM>(FromShippingAddress);
                var user = await _authenticationManager.CurrentUser();
                var clientName = user.Claims.GetCurrentUserClientName();
                int clientId = await _clientClient.GetClientIdFromClientName(clientName);
                shippingAddress.Type = "FROM";
                shippingAddress.FkClientId = clientId;
                

                var result = await _shippingAddressClient.InsertShippingAddress(shippingAddress);
                // Success requires a non-null result with nonzero Data; a result whose Data is 0
                // gets the warning toast, the same as a null result.
                if (result != null && result.Data != 0) {
                    this.toastService.ShowToast("Shipping address successfully added to address book.", ToastLevel.Success);
				} else {
                    this.toastService.ShowToast("Could not add shipping address.", ToastLevel.Warning);
				}

				// Requests a re-render after the bound address has been replaced.
				StateHasChanged();
            }
        }
    }
}

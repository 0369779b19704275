/*
 * Renders a button that saves the bound recipient address to the signed-in user's client address
 * book, along with a popup that hosts an address validation component. A click maps the address to
 * a view model, tags it "TO" with the client id looked up from the user's claims, and checks
 * whether it already exists. If it exists, a toast says so; otherwise the popup opens and
 * validation starts. When the validation component reports a changed address while active, the
 * address goes to the parent through the change callback, is mapped and tagged again, inserted,
 * and the outcome is toasted.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using AutoMapper;
using DevExpress.Blazor;
using ParcelPrep.Web.Client.Extensions;
using ParcelPrep.Web.Client.Internal;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared;
using ParcelPrep.Web.Shared.Models;
using System.Threading.Tasks;
using ParcelPrep.Web.Client.Pages.Common;

namespace ParcelPrep.Web.Client.Pages.Common
{
    public class AddToShippingAddressButtonComponent : ComponentBase
    {
        [Parameter]
        public ToShippingAddress ToShippingAddress { get; set; }

        [Parameter]
        public string ButtonText { get; set; }

        [Parameter]
        public bool Disabled { get; set; }

        [Inject]
        private ClientManager _clientClient { get; set; }

        [Inject]
        private ShippingAddressClient _shippingAddressClient { get; set; }

        [Inject]
        protected ToastService toastService { get; set; }

        [Inject]
        private SessionStorageAccessor _sessionStorageAccessor { get; set; }

        [Inject]
        private IAuthorizationService _authorizationService { get; set; }

        [Inject]
        private IAuthenticationManager _authenticationManager { get; set; }

        [Parameter]
        public EventCallback<ToShippingAddress> ToShippingAddressChanged { get; set; }

        /// <summary>
        /// This initial instance is replaced by the rendered component once the reference capture
        /// in BuildRenderTree runs.
        /// </summary>
        private AddressValidationComponent _addressValidation = new AddressValidationComponent();
        /// <summary>
        /// Set when validation starts, so the popup body renders with the address as it was at that
        /// moment.
        /// </summary>
        private ToShippingAddress _currentShippingAddress;
        private DxPopup? _validateAddressDxPopup;
        private IMapper _mapper;

        public AddToShippingAddressButtonComponent()
        {
            // Copies each To-prefixed property onto the matching view model property, for example
            // ToZip5 to Zip5; Type and FkClientId are assigned by the callers after each Map call.
            _mapper = new MapperConfiguration(mapperConfig =>
            {
                mapperConfig.CreateMap<ToShippingAddress, ShippingAddressVM>()
                .ForMember(savm => savm.Name, opt => opt.MapFrom(tsa => tsa.ToName))
                .ForMember(savm => savm.Firm, opt => opt.MapFrom(tsa => tsa.ToFirm))
                .ForMember(savm => savm.AddressLine1, opt => opt.MapFrom(tsa => tsa.ToAddressLine1))
                .ForMember(savm => savm.AddressLine2, opt => opt.MapFrom(tsa => tsa.ToAddressLine2))
                .ForMember(savm => savm.City, opt => opt.MapFrom(tsa => tsa.ToCity))
                .ForMember(savm => savm.State, opt => opt.MapFrom(tsa => tsa.ToState))
                .ForMember(savm => savm.Zip5, opt => opt.MapFrom(tsa => tsa.ToZip5))
                .ForMember(savm => savm.Zip4, opt => opt.MapFrom(tsa => tsa.ToZip4))
                .ForMember(savm => savm.Phone, opt => opt.MapFrom(tsa => tsa.ToPhone))
                .ForMember(savm => savm.EmailAddress, opt => opt.MapFrom(tsa => tsa.ToEmailAddress))
                .ForMember(savm => savm.IsPoBox, opt => opt.MapFrom(tsa => tsa.ToIsPoBox))
                .ForMember(savm => savm.IsResidential, opt => opt.MapFrom(tsa => tsa.ToIsResidential));

            }).CreateMapper(); ;
        }

        private async Task AddToShippingAddress()
        {
            var shippingAddress = _mapper.Map<ShippingAddressVM>(ToShippingAddress);

            shippingAddress.Type = "TO";
            var userClaims = await _authenticationManager.CurrentUser();
            // The client id is resolved from the client name claim through a server lookup, so it
            // costs a round trip on every click.
            var clientName = userClaims.Claims.GetCurrentUserClientName();
            var clientId = await _clientClient.GetClientIdFromClientName(clientName);
            shippingAddress.FkClientId = clientId;

            // The check runs after Type and FkClientId are set, so the lookup sees the same values
            // an insert would carry.
            var shippingAddressAlreadyExists = await _shippingAddressClient.ShippingAddressExists(shippingAddress);

            // A duplicate ends the flow with an info toast; nothing is inserted here, because
            // inserting happens only in ValidToShippingAddressChanged.
            if (shippingAddressAlreadyExists)
                toastService.ShowToast("Shipping address already exists.", ToastLevel.Info);
            else 
                await ValidateAddressAsync();
            

            
        }

        private async Task ValidateAddressAsync()
        {
            _currentShippingAddress = ToShippingAddress;

            // The popup is shown before validation starts, so the captured validation component
            // inside its body is the one asked to validate.
            await _validateAddressDxPopup.ShowAsync();
            
                await _addressValidation.ValidateToAddressAsync();
            
        }

        private async Task ValidToShippingAddressChanged(ToShippingAddress toShippingAddress)
        {
            // Changes are acted on only while the validation component reports Active; any other
            // callback is ignored without a toast.
            if (_addressValidation.Active)
            {
                ToShippingAddress = toShippingAddress;

                // The parent is notified before the insert, so it receives the validated address
                // even if saving later fails.
                await ToShippingAddressChanged.InvokeAsync(ToShippingAddress);

                var shippingAddress = _mapper.Map<ShippingAddressVM>(ToShippingAddress);

                var userClaims = await _authenticationManager.CurrentUser();
                var clientName = userClaims.Claims.GetCurrentUserClientName();
                var clientId = await _clientClient.GetClientIdFromClientName(clientName);
                shippingAddress.Type = "TO";
                shippingAddress.FkClientId = clientId;

                var result = await _shippingAddressClient.InsertShippingAddress(shippingAddress);

                // Success needs a non-null result with nonzero Data; a result whose Data is 0 gets
                // the error toast.
                if (result != null && result.Data != 0)
                    toastService.ShowToast("Shipping address successfully added to address book.", ToastLevel.Success);
                else
                    toastService.ShowToast("Could not add shipping address.", ToastLevel.Error);
                 
                // Requests a re-render so the UI reflects the new parameter value after the
                // awaited calls.
                StateHasChanged();

            }
        }

        /// <summary>
        /// Sequence numbers 0 through 19 are constants, so Blazor's diff matches the same frames on
        /// every render.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "button");
            builder.AddAttribute(1, "disabled", Disabled);
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddToShippingAddress));
            builder.AddAttribute(3, "class", "btn btn-primary text-nowrap");
            builder.AddContent(4, ButtonText);
            builder.CloseElement();
            // Emits a line break as markup between the button and the popup.
            builder.AddMarkupContent(5, "\r\n");

            builder.OpenComponent<DxPopup>(6);
            builder.AddAttribute(7, "HeaderText", "Address Validation");
            builder.AddAttribute(8, "CloseOnOutsideClick", false);
            builder.AddAttribute(9, "ShowCloseButton", true);
            builder.AddAttribute(10, "AllowDrag", true);
            builder.AddAttribute(11, "MinWidth", "600px");
            builder.AddAttribute(12, "SizeMode", SizeMode.Medium);
            builder.AddAttribute(13, "BodyContentTemplate", (RenderFragment<IPopupElementInfo>)(context => bodyBuilder =>
            {
                bodyBuilder.OpenComponent<AddressValidationComponent>(14);
                bodyBuilder.AddAttribute(15, "ToShippingAddress", _currentShippingAddress);
                bodyBuilder.AddAttribute(16, "ToShippingAddressChanged", EventCallback.Factory.Create<ToShippingAddress>(this, ValidToShippingAddressChanged));
                // Passes whichever popup reference has been captured when the body renders,
                // letting the validation component act on its host popup.
                bodyBuilder.AddAttribute(17, "ValidateAddressDxPopup", _validateAddressDxPopup);
                bodyBuilder.AddComponentReferenceCapture(18, value => _addressValidation = (AddressValidationComponent)value);
                bodyBuilder.CloseComponent();
            }));
            // Stores the popup reference that ValidateAddressAsync uses, so it is set only after
            // this component has rendered once.
            builder.AddComponentReferenceCapture(19, value => _validateAddressDxPopup = (DxPopup)value);
            builder.CloseComponent();
        }
    }
}

/*
 * Runs the recipient-address card of a shipping form. It holds the ToShippingAddress being edited
 * and wraps it in an EditContext whose field-change handler rechecks the address's data
 * annotations. It expands or collapses the card as the Active parameter changes. When the ZIP
 * moves away from its baseline it raises RefreshEstimates, and a confirmed address goes back to
 * the parent through ToShippingAddressChanged. Address-book picks and copies of
 * ParentToShippingAddress are written onto the same model object, and submitting checks
 * annotations, then shows the address validation popup, then notifies the parent.
 */
namespace ParcelPrep.Web.Client.Pages.Common
{
    using AutoMapper;
    using DevExpress.Blazor;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Forms;
    using Microsoft.AspNetCore.Components.Web;
    using ParcelPrep.Web.Client.Managers;
    using ParcelPrep.Web.Client.Pages.Core;
    using ParcelPrep.Web.Client.Shared;
    using ParcelPrep.Web.Domain.Models;
    using ParcelPrep.Web.Shared;
    using ParcelPrep.Web.Shared.Models;
    using System.ComponentModel.DataAnnotations;
    using System.Linq.Expressions;
    using DaldeZoCore.Common.Utilities;

    public partial class ToAddressComponent : ComponentBase
    {
        /// <summary>
        /// Expand sets all three flags, while Collapse hides header and body but keeps the footer,
        /// which then shows the one-line summary from GetFooterDisplay.
        /// </summary>
        private bool _showCardHeader;
        private bool _showCardBody;
        private bool _showCardFooter;

        private AddressBookViewComponent _addressBookView = new AddressBookViewComponent();

        /// <summary>
        /// Its Active flag gates ValidToShippingAddressChanged, and ValidateAddressAsync runs
        /// ValidateToAddressAsync on it after opening the popup.
        /// </summary>
        private AddressValidationComponent _addressValidation = new AddressValidationComponent();
        /// <summary>
        /// Set when an address-book entry is applied or address validation starts; it holds the
        /// same object reference as ToShippingAddress, not a copy.
        /// </summary>
        private ToShippingAddress _currentShippingAddress;
        private DxPopup _validateAddressDxPopup = new DxPopup();

        [Inject]
        private CoreClient _coreClient { get; set; }

        [Inject]
        private ShippingAddressClient _shippingAddressClient { get; set; }

        [Inject]
        private AddressValidationClient addressValidationClient { get; set; }

        /// <summary>
        /// Null until the first OnParametersSet and after ClearEditContext; the next
        /// OnParametersSet then builds a fresh context on the current address.
        /// </summary>
        private EditContext? _editContext = null;
        private string _footerDisplay;
        private InputText _inputText = new InputText();

        /// <summary>
        /// _shouldSetFocus starts true so the first active render focuses the input; _forceReRender
        /// lets OnAfterRenderAsync run a full EditContext.Validate only the first time the
        /// conditions hold.
        /// </summary>
        private bool _shouldSetFocus;
        private bool _forceReRender;
        /// <summary>
        /// Starts true and afterwards holds the negation of the latest data-annotation result.
        /// </summary>
        private bool _addAddressButtonDisabled;

        /// <summary>
        /// ZIP5 last used for estimates. For example, with previousZip 10001, an edit of ToZip5 to
        /// 94105 raises RefreshEstimates once and stores 94105, so a later submit with the same ZIP
        /// raises nothing.
        /// </summary>
        private string previousZip;

        /// <summary>
        /// useParentToAddress is true only in GiftWithEmail mode; the checkbox flag reflects
        /// whether the address matches the parent's field by field.
        /// </summary>
        private bool useParentToAddress;
        private bool useParentToAddressCheckBox;

        /// <summary>
        /// Self-map used to overwrite properties of the existing address object, so anything
        /// holding that reference, such as the parent, sees the new values.
        /// </summary>
        private IMapper mapper;

        [Parameter]
        public ToShippingAddress ToShippingAddress { get; set; }

        [Parameter]
        public EventCallback<ToShippingAddress> ToShippingAddressChanged { get; set; }

        [Parameter]
        public EventCallback RefreshEstimates { get; set; }

        [Parameter]
        public EventCallback ToShippingAddressInvalidated { get; set; }

        [Parameter]
        public EventCallback EditToShippingAddress { get; set; }

        [Parameter]
        public EventCallback Invalidate { get; set; }

        [Parameter]
        public string FormId { get; set; }

        [Parameter]
        public string CardTitle { get; set; }

        [Parameter]
        public bool Active { get; set; }

        [Parameter]
        public bool? Valid { get; set; }

        [Parameter]
        public AddressModeEnum AddressMode { get; set; }

        [Parameter]
        public ToShippingAddress ParentToShippingAddress { get; set; }

        [Parameter]
        public string ParentToShippingAddressLabel { get; set; }

        [Parameter]
        public bool ShowToAddressNextButton { get; set; }

        [Inject]
        private SessionStorageAccessor _sessionStorageAccessor { get; set; }
        [Inject]
        private IAuthorizationService _authorizationService { get; set; }
        [Inject]
        private IAuthenticationManager _authenticationManager { get; set; }

        public ToAddressComponent()
        {
            _forceReRender = true;
            _footerDisplay = string.Empty;
            _shouldSetFocus = true;
            _addAddressButtonDisabled = true;

            // Map(source, destination) with this configuration copies properties into the
            // destination instance in place.
            mapper = new MapperConfiguration(mapperConfig => { mapperConfig.CreateMap<ToShippingAddress, ToShippingAddress>().ReverseMap(); }).CreateMapper();
        }

        /// <summary>
        /// This is the public accessor for the EditContext used in the ToAddressComponent
        /// </summary>
        /// <returns></returns>
        public EditContext GetCurrentEditContext()
        {
            // Returns null before the first OnParametersSet and after ClearEditContext.
            return _editContext;
        }

        /// <summary>
        /// This is the public method to clear the current EditContext in the ToAddressComponent
        /// </summary>
        public void ClearEditContext()
        {
            // Dropping the context discards earlier field and validation state once
            // OnParametersSet rebuilds it.
            _editContext = null;
        }

        public void Dispose()
        {
            // Detaches the handler from the current context; it is also called before each
            // replacement so a context does not carry two subscriptions.
            if (_editContext != null)
            {
                _editContext.OnFieldChanged -= EditContextOnFieldChanged;
            }
        }

        protected override async void OnParametersSet()
        {
            // A missing address is replaced locally so the EditContext and validation have a
            // model; the parent is not handed the new instance here.
            if (ToShippingAddress == null)
            {
                ToShippingAddress = new ToShippingAddress();
            }

            // The EditContext is created once per address instance, or after ClearEditContext sets
            // it to null. Rebuilding it on every parameter set would drop field state and attach
            // the handler again; a parent that hands in a new address gets a context on it.
            if (_editContext == null || _editContext.Model != ToShippingAddress)
            {
                this.Dispose();
                _editContext = new EditContext(ToShippingAddress);

                _editContext.OnFieldChanged += EditContextOnFieldChanged;
            }

            if (Active)
            {
                // The ZIP seen when the card opens becomes the baseline, so only later changes
                // trigger RefreshEstimates.
                previousZip = ToShippingAddress?.ToZip5;

                Expand();

                var isValid = await ValidateAsync();

                // Collapsed cards keep whatever button state they had before.
                _addAddressButtonDisabled = !isValid;
            }
            else
            {
                // Collapsing also rebuilds the footer summary from the current address.
                Collapse();
            }

            useParentToAddress = AddressMode == AddressModeEnum.GiftWithEmail;

            // Recomputed on every parameter set, so the checkbox shows ticked whenever the address
            // already equals the parent's.
            useParentToAddressCheckBox = ToShippingAddressesAreEqual(ToShippingAddress, ParentToShippingAddress);
        }

        protected async override Task OnAfterRenderAsync(bool firstRender)
        {
            if (Active)
            {
                // Full validation on the context, which surfaces field messages, runs only when
                // Valid has a value and only the first such render.
                if (Valid != null)
                {
                    if (_forceReRender)
                    {
                        _editContext.Validate();

                        _forceReRender = false;
                    }
                }
            }

            if (Active)
            {
                if (_shouldSetFocus)
                {
                    // The element reference exists only after the input has rendered, so focusing
                    // happens after render; Value throws if the reference is still null.
                    await _inputText.Element.Value.FocusAsync();

                    // Cleared so later renders while open leave focus alone; Expand raises it
                    // again when the card reopens.
                    _shouldSetFocus = false;
                }
            }
        }

        private async void EditContextOnFieldChanged(object? sender, FieldChangedEventArgs e)
        {
            // Any edit may break equality with the parent address, so the checkbox is cleared
            // without comparing.
            useParentToAddressCheckBox = false;

            var isValid = await ValidateAsync();

            _addAddressButtonDisabled = !isValid;

            // If the ToShippingAddress.ToZip5 changed, get new estimate
            if (e.FieldIdentifier.FieldName == "ToZip5" && previousZip != ToShippingAddress.ToZip5)
            {
                await RefreshEstimates.InvokeAsync();

                previousZip = ToShippingAddress.ToZip5;
            }
        }

        private void Expand()
        {
            // Focus goes to the first field when the card opens, not on each parameter update
            // while it is open.
            _shouldSetFocus |= !_showCardBody;
            _showCardHeader = true;
            _showCardBody = true;
            _showCardFooter = true;
        }

        private void Collapse()
        {
            _showCardHeader = false;
            _showCardBody = false;
            // The footer stays visible while collapsed to show the summary.
            _showCardFooter = true;

            _footerDisplay = GetFooterDisplay();
        }

        private async Task HandleValidSubmit()
        {
            // Checks annotations itself because ShippingAddressChanged calls it directly as well.
            var isValid = await ValidateAsync();

            if (isValid)
            {
                // The popup opens and its check starts before the parent receives the address;
                // estimates refresh afterwards only if the ZIP left its baseline.
                await ValidateAddressAsync();

                await ToShippingAddressChanged.InvokeAsync(ToShippingAddress);

                // If the ToShippingAddress.ToZip5 changed, get new estimate
                if (previousZip != ToShippingAddress.ToZip5)
                {
                    await RefreshEstimates.InvokeAsync();

                    previousZip = ToShippingAddress.ToZip5;
                }
            }
        }

        private async Task ShippingAddressChanged(ShippingAddressVM value)
        {
            // Copies the picked entry onto the existing model so the EditContext stays bound to
            // it; setting properties directly does not raise OnFieldChanged, so the ZIP check
            // happens in HandleValidSubmit.
            ToShippingAddress.ToName = value.Name;
            ToShippingAddress.ToFirm = value.Firm;
            ToShippingAddress.ToAddressLine1 = value.AddressLine1;
            ToShippingAddress.ToAddressLine2 = value.AddressLine2;
            ToShippingAddress.ToCity = value.City;
            ToShippingAddress.ToState = value.State;
            ToShippingAddress.ToZip5 = value.Zip5;
            ToShippingAddress.ToZip4 = value.Zip4;
            ToShippingAddress.ToPhone = value.Phone;
            ToShippingAddress.ToEmailAddress = value.EmailAddress;
            ToShippingAddress.ToIsResidential = value.IsResidential;
            ToShippingAddress.ToIsPoBox = value.IsPoBox;

            _currentShippingAddress = ToShippingAddress;

            await HandleValidSubmit();
        }

        private string GetFooterDisplay()
        {
            var display = new System.Text.StringBuilder();
            // Builds a comma-separated summary skipping empty parts, e.g. name Shipping Desk,
            // line1 1 Main St, line2 Apt 2, city Springfield, state IL, zip 62701 and 1234 gives
            // "Shipping Desk, 1 Main St Apt 2, Springfield, IL, 62701-1234".
            if (ToShippingAddress.ToName.HasValue())
            {
                display.Append(ToShippingAddress.ToName);
            }

            if (ToShippingAddress.ToFirm.HasValue())
            {
                // The firm gets a separator only when a name precedes it.
                if (ToShippingAddress.ToName.HasNoValue())
                {
                    display.Append($"{ToShippingAddress.ToFirm}");
                }
                else
                {
                    display.Append($", {ToShippingAddress.ToFirm}");
                }
            }

            if (ToShippingAddress.ToAddressLine1.HasValue())
            {
                display.Append($", {ToShippingAddress.ToAddressLine1}{(ToShippingAddress.ToAddressLine2.HasValue() ? " " + ToShippingAddress.ToAddressLine2 : string.Empty)}");
            }

            if (ToShippingAddress.ToCity.HasValue())
            {
                display.Append($", {ToShippingAddress.ToCity}");
            }

            if (ToShippingAddress.ToState.HasValue())
            {
                display.Append($", {ToShippingAddress.ToState}");
            }

            if (ToShippingAddress.ToZip5.HasValue())
            {
                display.Append($", {ToShippingAddress.ToZip5}{(ToShippingAddress.ToZip4.HasValue() ? "-" + ToShippingAddress.ToZip4 : string.Empty)}");
            }

            if (ToShippingAddress.ToPhone.HasValue())
            {
                display.Append($", {ToShippingAddress.ToPhone}");
            }

            if (ToShippingAddress.ToEmailAddress.HasValue())
            {
                // The email is wrapped in parentheses.
                display.Append($", ({ToShippingAddress.ToEmailAddress})");
            }

            // Caches the text in _footerDisplay as well as returning it.
            _footerDisplay = display.ToString();

            return _footerDisplay;
        }

        /// <summary>
        /// This is the public method used to validate the Component's ToShippingAddress.
        /// </summary>
        /// <returns>A boolean indicating the validity of the Component's ToShippingAddress</returns>
        public bool ValidateToShippingAddress()
        {
            // ValidateAsync contains no await, so its task is already complete when Result is
            // read.
            return ValidateAsync().Result;
        }

        /// <summary>
        /// This method validates the To Address and, when it is valid, shows the address validation popup.
        /// </summary>
        /// <returns>A task that executes the address validation</returns>
        private async Task ValidateAddressAsync()
        {
            var isValid = await ValidateAsync();

            if (isValid)
            {
                // This is used to capture the ToAddress at the time the button was pressed
                _currentShippingAddress = ToShippingAddress;

                // The popup is opened first, so the validation component's check runs while it is
                // shown.
                await _validateAddressDxPopup.ShowAsync();

                await _addressValidation.ValidateToAddressAsync();
            }
        }

        /// <summary>
        /// This is the async method to validate the mail piece's ToShippingAddress
        /// </summary>
        /// <returns>A task that executes validation of the Component</returns>
        private async Task<bool> ValidateAsync()
        {
            var results = new List<ValidationResult>();

            var context = new ValidationContext(ToShippingAddress, null, null);

            // Passing true checks every property's validation attributes, not only Required ones;
            // the collected results are discarded and only the overall bool is returned.
            return Validator.TryValidateObject(ToShippingAddress, context, results, true);
        }

        private async Task UseParentToAddressCheckBoxChanged(bool value)
        {
            useParentToAddressCheckBox = value;

            if (useParentToAddressCheckBox)
            {
                // Ticking copies the parent address into the current instance; unticking maps a
                // blank address over it, clearing the mapped fields.
                mapper.Map(ParentToShippingAddress, ToShippingAddress);
            }
            else
            {
                mapper.Map(new ToShippingAddress(), ToShippingAddress);
            }

            // Mapped values bypass OnFieldChanged, so a fresh context is bound after the old
            // handler is detached, discarding field state tied to the previous values.
            this.Dispose();
            _editContext = new EditContext(ToShippingAddress);

            _editContext.OnFieldChanged += EditContextOnFieldChanged;

            _addAddressButtonDisabled = !await ValidateAsync();
        }

        private bool ToShippingAddressesAreEqual(ToShippingAddress left, ToShippingAddress right)
        {
            // Null on either side counts as unequal; email and the residential and PO box flags
            // are not compared, so addresses differing only there count as equal.
            if (left == null || right == null)
            {
                return false;
            }
            else
            {
                return left.ToName == right.ToName &&
                       left.ToFirm == right.ToFirm &&
                       left.ToAddressLine1 == right.ToAddressLine1 &&
                       left.ToAddressLine2 == right.ToAddressLine2 &&
                       left.ToCity == right.ToCity &&
                       left.ToState == right.ToState &&
                       left.ToZip5 == right.ToZip5 &&
                       left.ToZip4 == right.ToZip4 &&
                       left.ToPhone == right.ToPhone;
            }
        }

        private async Task ValidToShippingAddressChanged(ToShippingAddress toShippingAddress)
        {
            // Forwards the validation component's address only while that component is Active and
            // the local address passes annotations; the callback argument is forwarded, not
            // ToShippingAddress.
            if (_addressValidation.Active)
            {
                var isValid = await ValidateAsync();

                if (isValid)
                {
                    await ToShippingAddressChanged.InvokeAsync(toShippingAddress);
                    // Requests a render so the card reflects the accepted address.
                    StateHasChanged();
                }
            }
        }
    }
}

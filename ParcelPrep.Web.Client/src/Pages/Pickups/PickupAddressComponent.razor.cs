/*
 * Renders a collapsible card for entering a pickup's sender address, bound to a PickupAddressVM
 * that the parent owns and that this component changes in place. The parameters drive the layout:
 * when Active is true, OnParametersSet expands the header, form and footer, and OnAfterRenderAsync
 * focuses a captured name input; otherwise only a footer with a one-line summary and an Edit
 * button shows. An address comes in by typing, from the address book component, or from the user's
 * default address fetched through ShippingAddressClient. The last two copy fields into the model
 * and raise FromShippingAddressChanged when data-annotation validation passes. One EditContext,
 * created on the first parameter pass, tracks field edits to keep the add-address flag in step
 * with validity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.ComponentModel.DataAnnotations;
using System.Security.Claims;
using System.Text;
using System.Threading.Tasks;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Common.Utilities;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Extensions;
using AutoMapper;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared;
using ParcelPrep.Web.Shared.Models;

namespace ParcelPrep.Web.Client.Pages.Pickups
{
    /// <summary>
    /// The roles are comma-separated, so a user in any one of the three listed roles is authorized.
    /// </summary>
    [Authorize(Roles = "System Administrator,Financial User,Regular")]
    public class PickupAddressComponent : ComponentBase
    {
        /// <summary>
        /// Inline error text shown under the Use Default button, used instead of a toast when
        /// DoPopUpError is false; it is cleared at the start of every default-address load.
        /// </summary>
        private string NoDefaultMessage;
        [Inject]
        private ToastService toastService { get; set; }
        [Parameter]
        public PickupAddressVM FromShippingAddress { get; set; }
        [Parameter]
        public EventCallback<PickupAddressVM> FromShippingAddressChanged { get; set; }
        [Parameter]
        public EventCallback FromShippingAddressInvalidated { get; set; }
        [Parameter]
        public EventCallback EditFromShippingAddress { get; set; }
        [Parameter]
        public EventCallback Invalidate { get; set; }
        [Parameter]
        public string FormId { get; set; }
        [Parameter]
        public string CardTitle { get; set; }
        [Parameter]
        public bool Active { get; set; }
        /// <summary>
        /// Tri-state: false turns the footer yellow and hides the summary, while null and true both
        /// leave the footer light.
        /// </summary>
        [Parameter]
        public bool? Valid { get; set; }
        [Parameter]
        public bool IgnoreFocus { get; set; }
        [Parameter]
        public bool ShowFromAddressNextButton { get; set; }
        /// <summary>
        /// True by default, so a missing default address is reported by toast unless the parent
        /// opts for the inline NoDefaultMessage.
        /// </summary>
        [Parameter]
        public bool DoPopUpError { get; set; } = true;

        private bool _showCardHeader;
        private bool _showCardBody;
        private bool _showCardFooter;
        private AddressBookViewComponent _addressBookView = new AddressBookViewComponent();
        /// <summary>
        /// Built once, around whatever FromShippingAddress object is passed on the first parameter
        /// pass; it stays bound to that instance until ClearEditContext resets it.
        /// </summary>
        private EditContext _editContext = null;
        /// <summary>
        /// Cached one-line summary of the address, rebuilt by GetFooterDisplay on every Expand and
        /// Collapse.
        /// </summary>
        private string _footerDisplay;
        /// <summary>
        /// Replaced during rendering by the reference capture in AddTextField; both First Name and
        /// Last Name capture into it, so it holds whichever capture ran last, and that input is the
        /// one OnAfterRenderAsync focuses.
        /// </summary>
        private InputText _inputText = new InputText();
        private bool _shouldSetFocus;
        private bool _forceReRender;
        private IMapper _mapper;
        /// <summary>
        /// Starts true and tracks the inverse of Validate(); it is recomputed on each active
        /// parameter pass and on every field edit.
        /// </summary>
        private bool _addAddressButtonDisabled;
        [Inject]
        private SessionStorageAccessor _sessionStorageAccessor { get; set; }
        [Inject]
        private IAuthorizationService _authorizationService { get; set; }
        [Inject]
        private IAuthenticationManager _authenticationManager { get; set; }
        [Inject]
        private ShippingAddressClient shippingClient {get;set;}
        /// <summary>
        /// Parameters are not assigned yet during construction, so IgnoreFocus still has its
        /// default of false here and the focus flag starts out true.
        /// </summary>
        public PickupAddressComponent()
        {
            _forceReRender = true;
            _footerDisplay = string.Empty;
            _shouldSetFocus = !IgnoreFocus;
            _addAddressButtonDisabled = true;
        }
        public EditContext GetCurrentEditContext()
        {
            return _editContext;
        }

        /// <summary>
        /// After this, the next OnParametersSet builds a new EditContext around the current
        /// FromShippingAddress and subscribes to its field changes again.
        /// </summary>
        public void ClearEditContext()
        {
            _editContext = null;
        }
        /// <summary>
        /// Unsubscribes the field-change handler so the EditContext no longer calls back into this
        /// component.
        /// </summary>
        public void Dispose()
        {
            if (_editContext != null)
            {
                _editContext.OnFieldChanged -= EditContextOnFieldChanged;
            }
        }
        /// <summary>
        /// Runs on every parameter update; Active chooses between showing the full card and showing
        /// only the footer summary.
        /// </summary>
        protected override void OnParametersSet()
        {
            // FromShippingAddress must be non-null on the first pass, because EditContext requires
            // a model object.
            if (_editContext == null)
            {
                _editContext = new EditContext(FromShippingAddress);
                _editContext.OnFieldChanged += EditContextOnFieldChanged;
            }
            if (Active)
            {
                Expand();
                // Validate runs the model's annotations directly, so this updates the flag without
                // showing any messages in the form.
                _addAddressButtonDisabled = !Validate();
            }
            else
            {
                Collapse();
            }
        }
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (Active)
            {
                // Clears the re-render flag once the card has rendered while active with a known
                // validity; the footer's Edit handler sets it back to true.
                if (Valid != null && _forceReRender == true)
                {
                    _forceReRender = false;
                }
            }
            // The captured InputText must have been rendered by then, since Element is read from
            // it; this holds while Active because the body, with its name fields, is shown.
            if (Active && _shouldSetFocus)
            {
                await _inputText.Element.Value.FocusAsync();
                _shouldSetFocus = false;
            }
        }
        /// <summary>
        /// Fetches the signed-in user's client name from their claims and asks the shipping client
        /// for that client's default address.
        /// </summary>
        private async Task LoadDefaultFromAddress()
        {
            NoDefaultMessage = string.Empty;
            var user = await _authenticationManager.CurrentUser();
            var name = user.Claims.GetCurrentUserClientName();
            var result = await shippingClient.GetDefaultShippingAddress(name);
            if (result.Succeeded && result.Data!=null)
            {
                // A null Id or an Id of 0 counts as no default, and is reported the same way as a
                // failed call.
                if (result.Data.Id.GetValueOrDefault(0) != 0)
                {
                    await ShippingAddressChanged(result.Data);
                }
                else
                {
                    if (DoPopUpError)
                        toastService.ShowError("No default address defined");
                    else
                        NoDefaultMessage = "No default address defined";
                }
            }
            else
            {
                if (DoPopUpError)
                    toastService.ShowError("No default address defined");
                else
                    NoDefaultMessage = "No default address defined";
            }
        }
        /// <summary>
        /// Raised by the EditContext after any bound input changes, so the add-address flag follows
        /// each keystroke-level commit.
        /// </summary>
        private void EditContextOnFieldChanged(object sender, FieldChangedEventArgs e)
        {
            _addAddressButtonDisabled = !Validate();
        }
        private void Expand()
        {
            _showCardHeader = true;
            _showCardBody = true;
            _showCardFooter = true;
            // Re-reads IgnoreFocus on every expand, so a parent can suppress auto-focus for a
            // particular activation.
            _shouldSetFocus = !IgnoreFocus;
            _footerDisplay = GetFooterDisplay();
        }
        private void Collapse()
        {
            _showCardHeader = false;
            _showCardBody = false;
            // The footer stays visible while collapsed so that the summary line and the Edit
            // button remain on screen.
            _showCardFooter = true;
            _footerDisplay = GetFooterDisplay();
        }
        /// <summary>
        /// Used both by the EditForm's valid submit and after an address is picked, so the whole
        /// model is validated again before the parent is notified with the same instance.
        /// </summary>
        private async Task HandleValidSubmit()
        {
            if (Validate())
            {
                await FromShippingAddressChanged.InvokeAsync(FromShippingAddress);
            }
        }
        /// <summary>
        /// Copies a picked or default shipping address into the pickup model. value.Name must be
        /// non-null, because Split is called on it.
        /// </summary>
        private async Task ShippingAddressChanged(ShippingAddressVM value)
        {
            FromShippingAddress.FromName = value.Name;
            FromShippingAddress.FromFirm = value.Firm;
            FromShippingAddress.FromAddressLine1 = value.AddressLine1;
            FromShippingAddress.FromAddressLine2 = value.AddressLine2;
            FromShippingAddress.FromCity = value.City;
            FromShippingAddress.FromState = value.State;
            FromShippingAddress.FromZip5 = value.Zip5;
            FromShippingAddress.FromZip4 = value.Zip4;
            FromShippingAddress.FromPhone = value.Phone;
            FromShippingAddress.Room = value.AddressLine2;
            // Splits on spaces, trims and drops empty pieces. "Ann Lee" gives First "Ann" and Last
            // "Lee"; "Mary Ann Van Dyke" gives First "Mary" and Last "Ann Van Dyke"; a single word
            // sets only FirstName and leaves LastName unchanged.
            var namePart = value.Name.Split(' ', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries);
            if (namePart.Count() == 1)
                FromShippingAddress.FirstName = namePart[0];
            else if (namePart.Count() == 2)
            {
                FromShippingAddress.FirstName = namePart[0];
                FromShippingAddress.LastName = namePart[1];
            }
            else if (namePart.Count() > 2)
            {
                FromShippingAddress.FirstName = namePart[0];
                FromShippingAddress.LastName = string.Empty;
                for (int i = 1; i < namePart.Count(); i++)
                {
                    FromShippingAddress.LastName += namePart[i] + " ";
                }
                FromShippingAddress.LastName = FromShippingAddress.LastName.Trim();
            }

            // When the copied address fails validation, validating the EditContext makes the
            // form's validation messages show which fields still need input.
            if (ValidateFromShippingAddress())
            {
                await HandleValidSubmit();
            }
            else
            {
                _editContext.Validate();
            }

        }
        /// <summary>
        /// Joins the non-blank parts with ", ". For example, Name "Ann Lee", Line1 "1 Main St",
        /// Line2 "Apt 2", City "Springfield", State "IL", Zip5 "62701", Zip4 "1234" gives "Ann Lee,
        /// 1 Main St Apt 2, Springfield, IL, 62701-1234". Each part after the name carries its own
        /// leading separator.
        /// </summary>
        private string GetFooterDisplay()
        {
            StringBuilder displayText = new StringBuilder();
            if (StringUtility.HasValue(FromShippingAddress.FromName))
                displayText.Append(FromShippingAddress.FromName);
            if (StringUtility.HasValue(FromShippingAddress.FromFirm))
                displayText.Append($", {FromShippingAddress.FromFirm}");
            if (StringUtility.HasValue(FromShippingAddress.FromAddressLine1))
                displayText.Append($", {FromShippingAddress.FromAddressLine1}{(StringUtility.HasValue(FromShippingAddress.FromAddressLine2) ? " " + FromShippingAddress.FromAddressLine2 : string.Empty)}");
            if (StringUtility.HasValue(FromShippingAddress.FromCity))
                displayText.Append($", {FromShippingAddress.FromCity}");
            if (StringUtility.HasValue(FromShippingAddress.FromState))
                displayText.Append($", {FromShippingAddress.FromState}");
            if (StringUtility.HasValue(FromShippingAddress.FromZip5))
                displayText.Append($", {FromShippingAddress.FromZip5}{(StringUtility.HasValue(FromShippingAddress.FromZip4) ? "-" + FromShippingAddress.FromZip4 : string.Empty)}");
            if (StringUtility.HasValue(FromShippingAddress.FromPhone))
                displayText.Append($", {FromShippingAddress.FromPhone}");

            // Also stores the result in the field, so calling this both returns and caches the
            // summary.
            _footerDisplay = displayText.ToString();
            return _footerDisplay;
        }
        public bool ValidateFromShippingAddress()
        {
            return Validate();
        }

        /// <summary>
        /// Validates through the EditContext, which, unlike Validate(), shows messages in the
        /// rendered form.
        /// </summary>
        public void ValidateEditContext()
        {
            _editContext.Validate();
        }
        public bool ValidateFromShippingAddress(PickupAddressVM fromShippingAddress)
        {
            if (fromShippingAddress != null)
            {
                if (!string.IsNullOrEmpty(fromShippingAddress.FromName) &&
                    !string.IsNullOrEmpty(fromShippingAddress.FromAddressLine1) &&
                    !string.IsNullOrEmpty(fromShippingAddress.FromCity) &&
                    !string.IsNullOrEmpty(fromShippingAddress.FromState) &&
                    !string.IsNullOrEmpty(fromShippingAddress.FromZip5)
                    )
                {
                    List<ValidationResult> validationResults = new List<ValidationResult>();
                    ValidationContext validationContext = new ValidationContext(fromShippingAddress, null, null);
                    return Validator.TryValidateObject(fromShippingAddress, validationContext, validationResults, true);
                }
            }
            return false;
        }

        /// <summary>
        /// Checks every annotated property of FromShippingAddress (validateAllProperties is true)
        /// without touching the EditContext, so no messages appear on screen.
        /// </summary>
        private bool Validate()
        {

            List<ValidationResult> validationResults = new List<ValidationResult>();

            ValidationContext validationContext = new ValidationContext(FromShippingAddress, null, null);

            return Validator.TryValidateObject(FromShippingAddress, validationContext, validationResults, true);
        }

        /// <summary>
        /// The address book component sits outside the card and is always rendered, so its
        /// reference is available to the header button. The header and body follow Active, and the
        /// footer is shown in both states.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<AddressBookViewComponent>(0);
            // A selection in the address book flows into ShippingAddressChanged, which fills the
            // model and may notify the parent.
            builder.AddAttribute(1, "ShippingAddressChanged", EventCallback.Factory.Create<ShippingAddressVM>(this, ShippingAddressChanged));
            builder.AddComponentReferenceCapture(2, component => _addressBookView = (AddressBookViewComponent)component);
            builder.CloseComponent();

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "card text-nowrap");
            if (_showCardHeader)
            {
                builder.AddContent(5, new RenderFragment(RenderCardHeader));
            }
            if (_showCardBody)
            {
                builder.AddContent(6, new RenderFragment(RenderCardBody));
            }
            if (_showCardFooter)
            {
                builder.AddContent(7, new RenderFragment(RenderCardFooter));
            }
            builder.CloseElement();
        }

        /// <summary>
        /// Shows the card title and an Address Book link that opens the captured address book view
        /// with the argument "FROM".
        /// </summary>
        private void RenderCardHeader(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card-header bg-light");
            builder.AddAttribute(2, "style", "height: 50px");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "d-flex align-items-center");

            builder.OpenElement(5, "div");
            builder.OpenElement(6, "b");
            builder.AddContent(7, CardTitle);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(8, "div");
            builder.OpenElement(9, "button");
            builder.AddAttribute(10, "type", "button");
            builder.AddAttribute(11, "class", "btn btn-link");
            builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _addressBookView.ViewAddressBook("FROM")));
            builder.AddContent(13, "Address Book");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Renders the EditForm around the shared EditContext, the Use Default From Address button,
        /// any inline no-default message and, optionally, a Next button.
        /// </summary>
        private void RenderCardBody(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card-body");

            builder.OpenComponent<EditForm>(2);
            builder.AddAttribute(3, "EditContext", _editContext);
            builder.AddAttribute(4, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
            // An invalid submit only reports upward through FromShippingAddressInvalidated; the
            // model itself is left unchanged.
            builder.AddAttribute(5, "OnInvalidSubmit", EventCallback.Factory.Create<EditContext>(this, () => FromShippingAddressInvalidated.InvokeAsync()));
            builder.AddAttribute(6, "id", FormId);
            builder.AddAttribute(7, "ChildContent", (RenderFragment<EditContext>)(context => new RenderFragment(RenderFormFields)));
            builder.CloseComponent();

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "d-flex flex-row flex-wrap");

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "p-2");
            builder.OpenElement(12, "button");
            builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadDefaultFromAddress));
            builder.AddAttribute(14, "class", "btn btn-primary");
            builder.AddAttribute(15, "type", "button");
            builder.AddMarkupContent(16, "<span></span> Use Default From Address");
            builder.CloseElement();
            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "validation-message");
            builder.AddContent(19, NoDefaultMessage);
            builder.CloseElement();
            builder.CloseElement();

            if (ShowFromAddressNextButton)
            {
                builder.OpenElement(20, "div");
                builder.AddAttribute(21, "class", "ms-auto align-self-end p-2");
                builder.OpenElement(22, "button");
                // Through the HTML form attribute set to FormId, this submit button targets the
                // EditForm even though it is rendered outside that form's element; this relies on
                // FormId matching the id given to the EditForm above.
                builder.AddAttribute(23, "type", "submit");
                builder.AddAttribute(24, "class", "btn btn-primary text-nowrap");
                builder.AddAttribute(25, "form", FormId);
                builder.AddContent(26, "Next");
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();
        }

        private void RenderFormFields(RenderTreeBuilder builder)
        {
            // Connects the model's data annotations to the cascaded EditContext, so the
            // ValidationMessage components below show per-field errors.
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();

            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "row");
            // Firm is added with no validation message; First Name and Last Name are the two
            // inputs that capture a reference for focusing.
            AddTextField(builder, 3, "p-2 col-sm-4", "Firm", FromShippingAddress.FromFirm,
                value => FromShippingAddress.FromFirm = value, () => FromShippingAddress.FromFirm, false, false);
            AddTextField(builder, 4, "p-2 col-sm-4", "First Name", FromShippingAddress.FirstName,
                value => FromShippingAddress.FirstName = value, () => FromShippingAddress.FirstName, true, true);
            AddTextField(builder, 5, "p-2 col-sm-4", "Last Name", FromShippingAddress.LastName,
                value => FromShippingAddress.LastName = value, () => FromShippingAddress.LastName, true, true);
            builder.CloseElement();

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "row");
            AddTextField(builder, 8, "p-2 col-sm-6 col-md-4", "Address Line 1", FromShippingAddress.FromAddressLine1,
                value => FromShippingAddress.FromAddressLine1 = value, () => FromShippingAddress.FromAddressLine1, false, true);
            AddTextField(builder, 9, "p-2 col-sm-6 col-md-4", "Address Line 2", FromShippingAddress.Room,
                value => FromShippingAddress.Room = value, () => FromShippingAddress.Room, false, true);
            AddTextField(builder, 10, "p-2 col-sm-4 col-md-4", "Email", FromShippingAddress.Email,
                value => FromShippingAddress.Email = value, () => FromShippingAddress.Email, false, true);
            builder.CloseElement();

            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "row");
            AddTextField(builder, 13, "p-2 col-sm-4", "City", FromShippingAddress.FromCity,
                value => FromShippingAddress.FromCity = value, () => FromShippingAddress.FromCity, false, true);

            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "p-2 col-sm-3");
            AddLabel(builder, 16, "State");
            // The ValueExpression lets the select report its field to the EditContext, so a state
            // change raises OnFieldChanged just as the text inputs do.
            builder.OpenComponent<InputSelect<string>>(17);
            builder.AddAttribute(18, "class", "form-select");
            builder.AddAttribute(19, "Value", FromShippingAddress.FromState);
            builder.AddAttribute(20, "ValueChanged", EventCallback.Factory.Create<string>(this, value => FromShippingAddress.FromState = value));
            builder.AddAttribute(21, "ValueExpression", (Expression<Func<string>>)(() => FromShippingAddress.FromState));
            builder.AddAttribute(22, "ChildContent", (RenderFragment)(options =>
            {
                options.AddMarkupContent(0, "<option>--- Select Option ---</option>");
                // Each entry in State.States becomes an option whose value and visible text are
                // the same string.
                foreach (string state in DaldeZoCore.Common.Models.State.States)
                {
                    options.OpenElement(1, "option");
                    options.AddAttribute(2, "value", state);
                    options.AddContent(3, state);
                    options.CloseElement();
                }
            }));
            builder.CloseComponent();
            AddValidationMessage(builder, 23, () => FromShippingAddress.FromState);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "row");
            AddTextField(builder, 27, "p-2 col-sm-3", "Zip 5", FromShippingAddress.FromZip5,
                value => FromShippingAddress.FromZip5 = value, () => FromShippingAddress.FromZip5, false, true);
            AddTextField(builder, 28, "p-2 col-sm-3", "Zip 4", FromShippingAddress.FromZip4,
                value => FromShippingAddress.FromZip4 = value, () => FromShippingAddress.FromZip4, false, true);
            AddTextField(builder, 29, "p-2 col-sm-3", "Phone", FromShippingAddress.FromPhone,
                value => FromShippingAddress.FromPhone = value, () => FromShippingAddress.FromPhone, false, true);

            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "p-2 col-sm-3");
            AddLabel(builder, 32, "Is Residential");
            builder.OpenComponent<DevExpress.Blazor.DxCheckBox<bool>>(33);
            builder.AddAttribute(34, "class", "form-control");
            // Binds IsResidential through Checked, CheckedChanged and CheckedExpression, so it
            // takes part in EditContext field tracking and validation like the other inputs.
            builder.AddAttribute(35, "Checked", FromShippingAddress.IsResidential);
            builder.AddAttribute(36, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value => FromShippingAddress.IsResidential = value));
            builder.AddAttribute(37, "CheckedExpression", (Expression<Func<bool>>)(() => FromShippingAddress.IsResidential));
            builder.CloseComponent();
            AddValidationMessage(builder, 38, () => FromShippingAddress.IsResidential);
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// While active, the footer is an empty colored bar; when collapsed it shows the title, the
        /// summary unless Valid is false, and an Edit button.
        /// </summary>
        private void RenderCardFooter(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card-footer " + (Valid == false ? "bg-warning" : "bg-light"));
            builder.AddAttribute(2, "style", "height: 50px;");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "d-flex align-items-center");
            if (!Active)
            {
                builder.OpenElement(5, "div");
                builder.AddAttribute(6, "class", "col-11 overflow-hidden");
                builder.OpenElement(7, "b");
                builder.AddContent(8, CardTitle + ": " + (Valid == false ? string.Empty : _footerDisplay));
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(9, "div");
                builder.AddAttribute(10, "class", "ms-auto");
                builder.OpenElement(11, "button");
                builder.AddAttribute(12, "type", "button");
                builder.AddAttribute(13, "class", "btn btn-link text-black");
                builder.AddAttribute(14, "style", "text-decoration: none");
                // Sets the focus and re-render flags before asking the parent, through
                // EditFromShippingAddress, to make this card editable.
                builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
                {
                    _shouldSetFocus = true;
                    _forceReRender = true;
                    await EditFromShippingAddress.InvokeAsync();
                }));
                builder.AddMarkupContent(16, "Edit<span class=\"ms-2 oi oi-collapse-up\"></span>");
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Renders one labelled InputText in its own region. The ValueExpression identifies the
        /// field for the EditContext, so edits raise OnFieldChanged and the matching
        /// ValidationMessage can find that field's errors.
        /// </summary>
        private void AddTextField(RenderTreeBuilder builder, int sequence, string columnClass, string label, string value,
            Action<string> setValue, Expression<Func<string>> valueExpression, bool captureFocus, bool showValidation)
        {
            // A region gives the inner sequence numbers 0 to 9 their own scope, so repeated calls
            // that each use the same inner numbers don't collide in the diff.
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", columnClass);
            AddLabel(builder, 2, label);
            builder.OpenComponent<InputText>(3);
            builder.AddAttribute(4, "class", "form-control");
            builder.AddAttribute(5, "Value", value);
            builder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
            builder.AddAttribute(7, "ValueExpression", valueExpression);
            if (captureFocus)
            {
                builder.AddComponentReferenceCapture(8, component => _inputText = (InputText)component);
            }
            builder.CloseComponent();
            if (showValidation)
            {
                AddValidationMessage(builder, 9, valueExpression);
            }
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Uses a region for the same reason as AddTextField, so callers only need to supply one
        /// outer sequence number.
        /// </summary>
        private static void AddLabel(RenderTreeBuilder builder, int sequence, string label)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "label");
            builder.AddAttribute(1, "class", "form-label");
            builder.AddContent(2, label);
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Shows the EditContext messages for the field named by the expression; it must be the
        /// same expression that the matching input was bound with.
        /// </summary>
        private static void AddValidationMessage<TValue>(RenderTreeBuilder builder, int sequence, Expression<Func<TValue>> forExpression)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<ValidationMessage<TValue>>(0);
            builder.AddAttribute(1, "For", forExpression);
            builder.CloseComponent();
            builder.CloseRegion();
        }

    }
}

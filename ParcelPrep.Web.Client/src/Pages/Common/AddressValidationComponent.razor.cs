/*
 * Validates a sender or recipient shipping address against an address-validation service and lets
 * the user choose, in a popup, between the entered address and the one the service returns.
 * ValidateFromAddressAsync or ValidateToAddressAsync builds a request from ShippingAddressVM or
 * from the bound address. It stores the response's error code and message and fills a Valid copy
 * of the address from the response. Rendering then draws one comparison card, whose Next button
 * calls the matching submit handler; that handler raises the Changed callback with one of the two
 * addresses and closes the popup. A delivery index of 54 or more submits at once without waiting
 * for Next, and the Active flag limits each validation run to one submit.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DaldeZoCore.Common.Utilities;
using DaldeZoCore.Integrations.Models.VerifyConfirm;
using ParcelPrep.Web.Client.Managers;
using DevExpress.Blazor;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared;
using ParcelPrep.Web.Shared.Models;

namespace ParcelPrep.Web.Client.Pages.Common;

/// <summary>
/// Provides Razor component logic for shipping address validation.
/// </summary>
[Authorize(Roles = "System Administrator,Financial User,Regular")]
public class AddressValidationComponent : ComponentBase
{
    /// <summary>
    /// Copies an address into a new object of the same type; it is built once per component, in the
    /// constructor.
    /// </summary>
    private IMapper mapper;

    /// <summary>
    /// CSS class of the recommended-address cell. AddRecommendationHeader sets it to table-success
    /// when the error code starts with "S" and to table-warning otherwise.
    /// </summary>
    private string _delIndexClassName { get; set; } = "table-success";

    [Inject] private ToastService toastService { get; set; }
    [Inject] private AddressValidationClient addressValidationClient { get; set; }
    [Inject] private SessionStorageAccessor _sessionStorageAccessor { get; set; }
    [Inject] private IAuthorizationService _authorizationService { get; set; }
    [Inject] private IAuthenticationManager _authenticationManager { get; set; }

    /// <summary>
    /// Popup that hosts this component; it is closed once an address has been handed back.
    /// </summary>
    [Parameter] public DxPopup ValidateAddressDxPopup { get; set; }

    [Parameter] public ShippingAddressVM ShippingAddressVM { get; set; }

    [Parameter] public FromShippingAddress FromShippingAddress { get; set; }

    [Parameter] public ToShippingAddress ToShippingAddress { get; set; }

    /// <summary>
    /// Filled by the From validation from the service response. It goes to
    /// FromShippingAddressChanged only when the recommended radio was picked.
    /// </summary>
    [Parameter] public FromShippingAddress ValidFromShippingAddress { get; set; }

    [Parameter] public ToShippingAddress ValidToShippingAddress { get; set; }

    /// <summary>
    /// Raised on submit with whichever address the user chose.
    /// </summary>
    [Parameter] public EventCallback<FromShippingAddress> FromShippingAddressChanged { get; set; }

    [Parameter] public EventCallback<ToShippingAddress> ToShippingAddressChanged { get; set; }

    [Parameter] public string FormId { get; set; }

    [Parameter] public string CardTitle { get; set; }

    /// <summary>
    /// Set true when a response arrives and false after a submit, so another Next click without a
    /// new validation invokes nothing.
    /// </summary>
    [Parameter] public bool Active { get; set; }

    [Parameter] public bool IsResidential { get; set; }

    [Parameter] public bool IsPoBox { get; set; }

    [Parameter] public bool? Valid { get; set; }

    /// <summary>
    /// Bound to the recommended-address radio; the submit handlers choose the Valid copy only when
    /// this equals "on". Neither validate method clears it, so a choice carries over to later runs.
    /// </summary>
    public string SelectedValue
    {
        get => selectedValue;
        set
        {
            selectedValue = value;
            IsDirty = true;
        }
    }

    private string selectedValue;

    private bool IsDirty { get; set; }
    /// <summary>
    /// _showFromCard and _showToCard decide which card BuildRenderTree draws. Both are cleared at
    /// the start of each validation, so afterwards at most one of them is set.
    /// </summary>
    private bool _showFromCard = false;
    private bool _showToCard = false;
    private bool shouldSetFocus = true;

    /// <summary>
    /// Error code and message from the last response, read by AddRecommendationHeader while
    /// rendering.
    /// </summary>
    private string _delErrCode;
    private string _delIndexMessage;
    /// <summary>
    /// Starts true, so the spinner shows until the first validation finishes. It is cleared even
    /// when the response is null, and then neither card is drawn.
    /// </summary>
    private bool _loadingForm = true;
    
    /// <summary>
    /// Self-maps for both address types. Map&lt;T&gt; then yields a new instance, so later writes
    /// to the Valid copy leave the entered address unchanged.
    /// </summary>
    public AddressValidationComponent()
    {
        var mapperConfig = new MapperConfiguration(mapperConfig =>
        {
            mapperConfig.CreateMap<FromShippingAddress, FromShippingAddress>().ReverseMap();
            mapperConfig.CreateMap<ToShippingAddress, ToShippingAddress>().ReverseMap();
        });
        mapper = mapperConfig.CreateMapper();
    }
    
    /// <summary>
    /// Validates the "From Address".
    /// </summary>
    public async Task ValidateFromAddressAsync()
    {
        _showFromCard = false;
        _showToCard = false;
        _loadingForm = true;
        // The From path never reads a PO box value from the response; the PO box checkbox shows
        // the entered address's own flag.
        IsPoBox = false;
        
        // A given ShippingAddressVM is read afresh on each run, so an edited form is not checked
        // against the address of an earlier run. Otherwise FromShippingAddress must be supplied,
        // because the request below dereferences it.
        if (ShippingAddressVM != null)
        {
            FromShippingAddress = new FromShippingAddress
            {
                FromName = ShippingAddressVM.Name,
                FromFirm = ShippingAddressVM.Firm,
                FromAddressLine1 = ShippingAddressVM.AddressLine1,
                FromAddressLine2 = ShippingAddressVM.AddressLine2,
                FromCity = ShippingAddressVM.City,
                FromState = ShippingAddressVM.State,
                FromZip4 = ShippingAddressVM.Zip4,
                FromZip5 = ShippingAddressVM.Zip5,
                FromIsPoBox = ShippingAddressVM.IsPoBox,
                FromPhone = ShippingAddressVM.Phone
            };
        }

        // Only a null FromName falls back to FromFirm; an empty name is sent as it is. Only Zip5
        // is sent, not Zip4.
        var processAddressRequest = new ProcessAddressRequest
        {
            Name = FromShippingAddress.FromName ?? FromShippingAddress.FromFirm,
            PrimaryAddress = FromShippingAddress.FromAddressLine1,
            SecondaryAddress = FromShippingAddress.FromAddressLine2,
            City = FromShippingAddress.FromCity,
            State = FromShippingAddress.FromState,
            Zip = FromShippingAddress.FromZip5
        };

        var response = await addressValidationClient.ProcessAddressAsync(processAddressRequest);

        if (response != null)
        {
            // Stored before the card is shown, because the recommended-cell header is built from
            // them.
            _delErrCode = response.CASS.ErrStat;
            _delIndexMessage = response.MSG3_ERROR_STAT;
            
            // Starts from a copy of the entered address, so fields the response does not return
            // (firm, phone, PO box flag) keep their entered values; the lines below overwrite the
            // rest.
            ValidFromShippingAddress = mapper.Map<FromShippingAddress>(FromShippingAddress);

            ValidFromShippingAddress.FromName = response.Name;
            ValidFromShippingAddress.FromAddressLine1 = response.CASS.Primary_Address;
            ValidFromShippingAddress.FromAddressLine2 = response.CASS.Secondary_Address;
            ValidFromShippingAddress.FromCity = response.CASS.City;
            ValidFromShippingAddress.FromState = response.CASS.State;
            ValidFromShippingAddress.FromZip5 = response.CASS.Zip5;
            ValidFromShippingAddress.FromZip4 = response.CASS.Zip4;

            // Active lets HandleValidFromAddressSubmit run, and _showFromCard makes the next
            // render draw the comparison card.
            Active = _showFromCard = true;
            
            /*
             *  '54' is no 'Plus 4' information found.
             *  Include informational or warning messages.
             *  `From Address` is acceptable.
             */
            if (response.DEL_IDX >= 54)
            {
                toastService.ShowSuccess($"'From Address' is valid");
                // For example, DEL_IDX 54 submits here, while 53 leaves the card open until Next
                // is clicked. The handler passes the Valid copy only if SelectedValue is "on";
                // otherwise it passes the entered address.
                await HandleValidFromAddressSubmit();
                await ValidateAddressDxPopup.CloseAsync();
            }
        }
        _loadingForm = false;
    }

    /// <summary>
    /// Validates the "To Address".
    /// </summary>
    public async Task ValidateToAddressAsync()
    {
        _showToCard = false;
        _showFromCard = false;
        _loadingForm = true;
        IsPoBox = false;

        
        // As on the From path, a given ShippingAddressVM is read afresh on each run; otherwise
        // ToShippingAddress must be supplied.
        if (ShippingAddressVM != null)
        {
            ToShippingAddress = new ToShippingAddress
            {
                ToName = ShippingAddressVM.Name,
                ToFirm = ShippingAddressVM.Firm,
                ToAddressLine1 = ShippingAddressVM.AddressLine1,
                ToAddressLine2 = ShippingAddressVM.AddressLine2,
                ToCity = ShippingAddressVM.City,
                ToState = ShippingAddressVM.State,
                ToZip4 = ShippingAddressVM.Zip4,
                ToZip5 = ShippingAddressVM.Zip5,
                ToEmailAddress = ShippingAddressVM.EmailAddress,
                ToIsPoBox = ShippingAddressVM.IsPoBox,
                ToIsResidential = ShippingAddressVM.IsResidential,
                ToPhone = ShippingAddressVM.Phone
            };
        }

        // Same request shape as the From path; email, phone and the flags are not sent.
        var processAddressRequest = new ProcessAddressRequest
        {
            Name = ToShippingAddress.ToName ?? ToShippingAddress.ToFirm,
            PrimaryAddress = ToShippingAddress.ToAddressLine1,
            SecondaryAddress = ToShippingAddress.ToAddressLine2,
            City = ToShippingAddress.ToCity,
            State = ToShippingAddress.ToState,
            Zip = ToShippingAddress.ToZip5
        };

        var response = await addressValidationClient.ProcessAddressAsync(processAddressRequest);

        if (response != null)
        {
            _delErrCode = response.CASS.ErrStat;
            _delIndexMessage = response.MSG3_ERROR_STAT;
            
            // Both flags are written to the entered address and to the IsResidential/IsPoBox
            // parameters before the copy is made, so the Valid copy carries them too. For example,
            // RDI_Indicator "Y" gives residential true, and any other value, null included, gives
            // false; Address_Type "P" decides the PO box flag the same way.
            ToShippingAddress.ToIsResidential = IsResidential = response.CASS.RDI_Indicator == "Y";
            ToShippingAddress.ToIsPoBox = IsPoBox = response.CASS.Address_Type == "P";
            
            // Fields not overwritten below (firm, email, phone and the two flags just set) come
            // from the entered address.
            ValidToShippingAddress = mapper.Map<ToShippingAddress>(ToShippingAddress);

            ValidToShippingAddress.ToName = response.Name;
            ValidToShippingAddress.ToAddressLine1 = response.CASS.Primary_Address;
            ValidToShippingAddress.ToAddressLine2 = response.CASS.Secondary_Address;
            ValidToShippingAddress.ToCity = response.CASS.City;
            ValidToShippingAddress.ToState = response.CASS.State;
            ValidToShippingAddress.ToZip5 = response.CASS.Zip5;
            ValidToShippingAddress.ToZip4 = response.CASS.Zip4;
            
            Active = _showToCard= true;
            
            /*
             *  '54' is no 'Plus 4' information found.
             *  Include informational or warning messages.
             *  `To Address` is acceptable.
             */
            if (response.DEL_IDX >= 54)
            {
                toastService.ShowSuccess($"'To Address' is valid");
                // Same auto-submit as on the From path, through the To handler.
                await HandleValidToAddressSubmit();
                await ValidateAddressDxPopup.CloseAsync();
            }
        }
        _loadingForm = false;
    }

    /// <summary>
    /// Handle Submit.
    /// </summary>
    public async Task HandleValidFromAddressSubmit()
    {
        // Runs once per validation: the validate method sets Active and this method clears it.
        if (Active && ValidFromShippingAddress != null)
        {
            // "on" means the recommended radio was checked; null or any other value hands back the
            // entered address.
            if (selectedValue != null && selectedValue.Equals("on"))
                await FromShippingAddressChanged.InvokeAsync(ValidFromShippingAddress);
            else
                await FromShippingAddressChanged.InvokeAsync(FromShippingAddress);
    
            if (ValidateAddressDxPopup != null)
                await ValidateAddressDxPopup.CloseAsync();
            Active = false;
            // Re-renders after Active has changed.
            StateHasChanged();
        }
    }

    /// <summary>
    /// Handle Submit.
    /// </summary>
    public async Task HandleValidToAddressSubmit()
    {
        // Same rule as the From handler, applied to the To addresses and callback.
        if (Active && ValidToShippingAddress != null)
        {
            if (selectedValue != null && selectedValue.Equals("on"))
                await ToShippingAddressChanged.InvokeAsync(ValidToShippingAddress);
            else
                await ToShippingAddressChanged.InvokeAsync(ToShippingAddress);
    
            if (ValidateAddressDxPopup != null)
                await ValidateAddressDxPopup.CloseAsync();
            Active = false;
            StateHasChanged();
        }
    }

    /// <summary>
    /// Each checkbox handler writes only to the entered address object; the Valid copy was taken
    /// when the response arrived. The handlers finish synchronously.
    /// </summary>
    private async Task FromIsPoBoxCheckBoxChanged(bool value)
    {
        FromShippingAddress.FromIsPoBox = value;
    }

    private async Task IsResidentialCheckBoxChanged(bool value)
    {
        ToShippingAddress.ToIsResidential = value;
    }

    private async Task ToIsPoBoxCheckBoxChanged(bool value)
    {
        ToShippingAddress.ToIsPoBox = value;
    }

    /// <summary>
    /// Builds the UI by hand rather than with Razor markup. Sequence numbers are fixed literals per
    /// call site, which Blazor's diffing relies on, so they should not be computed at runtime.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (_loadingForm)
        {
            builder.AddMarkupContent(0, "<div class=\"d-flex justify-content-center\"><div class=\"spinner-border\" role=\"status\"><br><span class=\"visually-hidden\">Loading...</span></div></div>");
        }

        // The From card wins if both flags were set, and the return keeps the To card from being
        // drawn as well.
        if (_showFromCard && FromShippingAddress != null && ValidFromShippingAddress != null)
        {
            RenderFromCard(builder);
            return;
        }

        if (_showToCard && ToShippingAddress != null && ValidToShippingAddress != null)
        {
            RenderToCard(builder);
        }
    }

    /// <summary>
    /// Draws a two-cell table, entered address on the left and recommended on the right, then a row
    /// with the PO box checkbox and a Next button wired to the From submit. It uses sequence
    /// numbers 10-21, and the helpers use 100 and up.
    /// </summary>
    private void RenderFromCard(RenderTreeBuilder builder)
    {
        builder.OpenElement(10, "table");
        builder.AddAttribute(11, "class", "table");
        builder.OpenElement(12, "tbody");
        builder.OpenElement(13, "tr");

        builder.OpenElement(14, "td");
        builder.AddAttribute(15, "class", "table-secondary");
        // The entered radio is static markup with no binding, so only the recommended radio
        // changes SelectedValue.
        builder.AddMarkupContent(16, "<h5>Entered Address</h5><br><input class=\"me-2\" type=\"radio\" name=\"optionsRadios\" checked>");
        AddAddress(builder, FromShippingAddress.FromName, FromShippingAddress.FromFirm,
            FromShippingAddress.FromAddressLine1, FromShippingAddress.FromAddressLine2,
            FromShippingAddress.FromCity, FromShippingAddress.FromState, FromShippingAddress.FromZip5, null);
        builder.CloseElement();

        builder.OpenElement(17, "td");
        builder.AddAttribute(18, "class", _delIndexClassName);
        AddRecommendationHeader(builder);
        builder.AddMarkupContent(19, "<br>");
        // The From side gives its radio no id; the To card passes optionsRadios4.
        AddSelectionRadio(builder, null);
        AddAddress(builder, ValidFromShippingAddress.FromName, ValidFromShippingAddress.FromFirm,
            ValidFromShippingAddress.FromAddressLine1, ValidFromShippingAddress.FromAddressLine2,
            ValidFromShippingAddress.FromCity, ValidFromShippingAddress.FromState,
            ValidFromShippingAddress.FromZip5, ValidFromShippingAddress.FromZip4);
        builder.AddMarkupContent(20, "<br>");
        builder.CloseElement();

        builder.CloseElement();

        builder.OpenElement(21, "tr");
        AddCheckBox(builder, FromShippingAddress.FromIsPoBox, () => FromShippingAddress.FromIsPoBox, FromIsPoBoxCheckBoxChanged, "Is PO Box");
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        AddNextButton(builder, HandleValidFromAddressSubmit);
    }

    /// <summary>
    /// Mirrors RenderFromCard with its own sequence range, 30-41, and two flag checkboxes,
    /// residential and PO box.
    /// </summary>
    private void RenderToCard(RenderTreeBuilder builder)
    {
        builder.OpenElement(30, "table");
        builder.AddAttribute(31, "class", "table");
        builder.OpenElement(32, "tbody");
        builder.OpenElement(33, "tr");

        builder.OpenElement(34, "td");
        builder.AddAttribute(35, "class", "table-secondary");
        builder.AddMarkupContent(36, "<h5>Entered Address</h5><br><input class=\"me-2\" type=\"radio\" name=\"optionsRadios\" id=\"optionsRadios3\" checked>");
        AddAddress(builder, ToShippingAddress.ToName, ToShippingAddress.ToFirm,
            ToShippingAddress.ToAddressLine1, ToShippingAddress.ToAddressLine2,
            ToShippingAddress.ToCity, ToShippingAddress.ToState, ToShippingAddress.ToZip5, null);
        builder.CloseElement();

        builder.OpenElement(37, "td");
        builder.AddAttribute(38, "class", _delIndexClassName);
        AddRecommendationHeader(builder);
        builder.AddMarkupContent(39, "<br>");
        AddSelectionRadio(builder, "optionsRadios4");
        AddAddress(builder, ValidToShippingAddress.ToName, ValidToShippingAddress.ToFirm,
            ValidToShippingAddress.ToAddressLine1, ValidToShippingAddress.ToAddressLine2,
            ValidToShippingAddress.ToCity, ValidToShippingAddress.ToState,
            ValidToShippingAddress.ToZip5, ValidToShippingAddress.ToZip4);
        builder.AddMarkupContent(40, "<br>");
        builder.CloseElement();

        builder.CloseElement();

        builder.OpenElement(41, "tr");
        AddCheckBox(builder, ToShippingAddress.ToIsResidential, () => ToShippingAddress.ToIsResidential, IsResidentialCheckBoxChanged, "Is Residential");
        AddCheckBox(builder, ToShippingAddress.ToIsPoBox, () => ToShippingAddress.ToIsPoBox, ToIsPoBoxCheckBoxChanged, "Is PO Box");
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        AddNextButton(builder, HandleValidToAddressSubmit);
    }

    private static void AddAddress(RenderTreeBuilder builder, string name, string firm, string addressLine1,
        string addressLine2, string city, string state, string zip5, string zip4)
    {
        if (StringUtility.HasValue(name))
        {
            AddLabel(builder, name);
            builder.AddMarkupContent(100, "<br>");
        }

        if (StringUtility.HasValue(firm))
        {
            AddLabel(builder, firm);
            builder.AddMarkupContent(101, "<br>");
        }

        AddLabel(builder, addressLine1);
        builder.AddMarkupContent(102, "<br>");

        if (!string.IsNullOrEmpty(addressLine2))
        {
            AddLabel(builder, addressLine2);
            builder.AddMarkupContent(103, "<br>");
        }

        AddLabel(builder, city);
        builder.AddContent(104, "\u00A0");
        AddLabel(builder, state);
        builder.AddContent(105, ",\u00A0");
        AddLabel(builder, zip5);

        // The entered column passes null here, so it shows only Zip5.
        if (!string.IsNullOrEmpty(zip4))
        {
            builder.OpenElement(106, "label");
            builder.AddContent(107, "-");
            builder.AddContent(108, zip4);
            builder.CloseElement();
        }
    }

    private static void AddLabel(RenderTreeBuilder builder, string text)
    {
        builder.OpenElement(110, "label");
        builder.AddContent(111, text);
        builder.CloseElement();
    }

    /// <summary>
    /// Picks the header of the recommended cell from the stored error code. A code starting with
    /// "S" gives a plain heading and the success class; any other code is shown as "code:message"
    /// with the warning class.
    /// </summary>
    private void AddRecommendationHeader(RenderTreeBuilder builder)
    {
        if (_delErrCode.StartsWith("S"))
        {
            builder.AddMarkupContent(120, "<h5>Recommended Address</h5>");
            _delIndexClassName = "table-success";
        }
        else
        {
            builder.OpenElement(121, "h5");
            builder.AddContent(122, _delErrCode);
            builder.AddContent(123, ":");
            builder.AddContent(124, _delIndexMessage);
            builder.CloseElement();
            _delIndexClassName = "table-warning";
        }
    }

    /// <summary>
    /// Both radios share the name optionsRadios, so checking this one unchecks the entered one.
    /// While SelectedValue is null the value attribute is left out, so the browser reports "on" for
    /// the checked radio, and the binder stores that in SelectedValue.
    /// </summary>
    private void AddSelectionRadio(RenderTreeBuilder builder, string id)
    {
        builder.OpenElement(130, "input");
        builder.AddAttribute(131, "class", "me-2");
        builder.AddAttribute(132, "type", "radio");
        builder.AddAttribute(133, "name", "optionsRadios");
        if (id != null)
            builder.AddAttribute(134, "id", id);
        builder.AddAttribute(135, "value", BindConverter.FormatValue(SelectedValue));
        builder.AddAttribute(136, "onchange", EventCallback.Factory.CreateBinder(this, value => SelectedValue = value, SelectedValue));
        // Tells the renderer that the onchange binder updates the value attribute, so the rendered
        // attribute is kept in step.
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
    }

    /// <summary>
    /// Puts one DevExpress checkbox in its own table cell, with a bold caption on the left;
    /// valueExpression names the bound property for the component.
    /// </summary>
    private void AddCheckBox(RenderTreeBuilder builder, bool value, Expression<Func<bool>> valueExpression,
        Func<bool, Task> valueChanged, string caption)
    {
        builder.OpenElement(140, "td");
        builder.OpenComponent<DxCheckBox<bool>>(141);
        builder.AddAttribute(142, "CssClass", "pt-2");
        builder.AddAttribute(143, "LabelPosition", LabelPosition.Left);
        // Checked shows the address object's flag, and CheckedChanged writes into that same
        // address object, so the displayed state and the stored flag stay together.
        builder.AddAttribute(144, "Checked", value);
        builder.AddAttribute(145, "CheckedExpression", valueExpression);
        builder.AddAttribute(146, "CheckedChanged", EventCallback.Factory.Create<bool>(this, valueChanged));
        builder.AddAttribute(147, "ChildContent", (RenderFragment)(content =>
            content.AddMarkupContent(148, $"<b class=\"me-2\">{caption}</b>")));
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// The button has type submit and names FormId in its form attribute, so a click submits that
    /// form in the browser and also calls the given submit handler.
    /// </summary>
    private void AddNextButton(RenderTreeBuilder builder, Func<Task> submit)
    {
        builder.OpenElement(150, "div");
        builder.AddAttribute(151, "style", "text-align: right; width: 100%;");
        builder.OpenElement(152, "button");
        builder.AddAttribute(153, "type", "submit");
        builder.AddAttribute(154, "class", "btn btn-primary text-nowrap");
        builder.AddAttribute(155, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, submit));
        builder.AddAttribute(156, "form", FormId);
        builder.AddContent(157, "Next");
        builder.CloseElement();
        builder.CloseElement();
    }
}

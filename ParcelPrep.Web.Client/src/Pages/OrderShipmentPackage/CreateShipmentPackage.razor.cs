/*
 * Creates or edits one package of an order shipment, and can also buy its shipping label. The
 * screen has three sections: from address, to address and package attributes. Each section has its
 * own model, a child component, an active flag and a nullable validity flag, where null means not
 * yet checked. The change, invalidate and edit handlers move the active section along and record
 * validity as the user goes. Save and Print first copy all three section models back onto form
 * through AutoMapper and apply a rule that keeps FIRST_CLASS and other packages from mixing in one
 * shipment. Print then saves the package, requests a label, stores the label result on the package
 * and, for integrated shipments, posts the charge using OAuth credentials loaded when parameters
 * are set.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using ParcelPrep.Web.Client.Internal;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Pages.Common;
using ParcelPrep.Web.Client.Shared;
using ParcelPrep.Web.Domain.Models.OrderIntegrations;
using ParcelPrep.Web.Domain.Models.OrderShipmentPackages;
using ParcelPrep.Web.Domain.Models.OrderShipments;
using ParcelPrep.Web.Shared;
using ParcelPrep.Web.Shared.Models;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Client.Pages.OrderShipmentPackage;

[Authorize(Roles = "System Administrator,Financial User,Regular")]
public partial class CreateShipmentPackage
{
    [Inject]
    private PostalScaleManager postalScaleManager { get; set; } = default!;
    [Inject]
    private IntegrationConfigurationClient integrationConfigurationClient { get; set; } = null!;
    [Inject]
    private IntegrationManager integrationManager { get; set; } = null!;
    [Inject]
    private IntegrationFieldMappingValueClient integrationFieldMappingValueClient { get; set; } = null!;
    [Inject]
    private OrderIntegrationsClient orderIntegrationsClient { get; set; } = null!;
    [Inject]
    private OrderShipmentPackageClient orderShipmentPackageClient { get; set; } = null!;
    [Inject]
    private PackageManager packageManager { get; set; } = null!;
    [Inject]
    private ToastService toastService { get; set; } = null!;
    [Inject]
    private SessionStorageAccessor _sessionStorageAccessor { get; set; } = null!;
    [Inject]
    private IAuthorizationService _authorizationService { get; set; } = null!;
    [Inject]
    private IAuthenticationManager _authenticationManager { get; set; } = null!;
    /// <summary>
    /// Shipment that owns the package; its Id, SubClientName and integration fields drive the
    /// package lookups, the connection lookup and the charge posting.
    /// </summary>
    [Parameter]
    public OrderShipmentVM OrderShipment { get; set; } = default!;
    /// <summary>
    /// Package being edited. An OrderShipmentPackageId of 0 makes Save and Print create a package
    /// instead of updating one.
    /// </summary>
    [Parameter]
    public OrderShipmentPackageVM ShipmentPackage { get; set; } = null!;
    [Parameter]
    public EventCallback OnShipmentPackageEditSaved { get; set; }
    [Parameter]
    public EventCallback OnShipmentPackageEditCanceled { get; set; }
    [Parameter]
    public FromShippingAddress ShipmentFromShippingAddress { get; set; } = default!;
    [Parameter]
    public ToShippingAddress ShipmentToShippingAddress { get; set; } = default!;
    /// <summary>
    /// Invoked only by Print, and only when the label was bought and the package update that
    /// follows it succeeded.
    /// </summary>
    [Parameter]
    public EventCallback<CreatePackageResponse> OnFullPackageCreated { get; set; }
    private PrintLabel printLabel { get; set; } = new PrintLabel();
    /// <summary>
    /// Set true when Save or Print starts, and cleared by HandleErrorOnPrintOrSave or when the
    /// method ends.
    /// </summary>
    private bool loadingForm { get; set; }
    private bool loadingConnection { get; set; }
    private string ErrorMessage { get; set; } = string.Empty;

    private IMapper _mapper;
    /// <summary>
    /// Filled from the matching connection in OnParametersSetAsync; they stay empty when no
    /// connection is found, and are then sent empty with the package charge.
    /// </summary>
    private string clientId = string.Empty;
    private string clientSecret = string.Empty;

    // Address fields
    private OrderShipmentPackageVM form;
    private FromShippingAddress _fromShippingAddress;
    private FromAddressComponent _fromShippingAddressComponent;
    /// <summary>
    /// A fresh GUID for each component instance, used as the section's form id.
    /// </summary>
    private string _fromShippingAddressFormId;
    private bool _fromShippingAddressActive;
    /// <summary>
    /// Null until the section is first checked, then true or false; the to-address and attribute
    /// flags follow the same rule.
    /// </summary>
    private bool? _fromShippingAddressValid;
    private ToShippingAddress _toShippingAddress;
    private ToAddressComponent _toShippingAddressComponent;
    private string _toShippingAddressFormId;
    private bool _toShippingAddressActive;
    private bool? _toShippingAddressValid;
    /// <summary>
    /// Attribute model held here; ValidatePackageAttributes replaces it with the live model of the
    /// _shipmentPackageAttributes component before validating.
    /// </summary>
    private OrderShipmentPackageAttributes _orderShipmentPackageAttributes;
    private ShipmentPackageAttributes _shipmentPackageAttributes;
    private bool _orderShipmentPackageAttributesActive;
    private bool? _shipmentPackageAttributesValid;

    /// <summary>
    /// Starts with only the from-address section active and every section unchecked; the ZPL
    /// default lasts only until OnInitializedAsync swaps form out.
    /// </summary>
    public CreateShipmentPackage()
    {
        form = new OrderShipmentPackageVM();
        form.OutputLabelType = "ZPL";
        _fromShippingAddress = new FromShippingAddress();
        _fromShippingAddressComponent = new FromAddressComponent();
        _fromShippingAddressFormId = Guid.NewGuid().ToString();
        _fromShippingAddressActive = true;
        _fromShippingAddressValid = null;
        _toShippingAddress = new ToShippingAddress();
        _toShippingAddressComponent = new ToAddressComponent();
        _toShippingAddressFormId = Guid.NewGuid().ToString();
        _toShippingAddressActive = false;
        _toShippingAddressValid = null;
        _orderShipmentPackageAttributes = new OrderShipmentPackageAttributes();
        _shipmentPackageAttributes = new ShipmentPackageAttributes();
        _orderShipmentPackageAttributesActive = false;
        _shipmentPackageAttributesValid = null;

        _mapper = new MapperConfiguration(mapperConfig =>
        {
            // Copy only the properties from Source to Destination that match the properties of Destination.
            mapperConfig.CreateMap<OrderShipmentPackageVM, FromShippingAddress>().ReverseMap();
            mapperConfig.CreateMap<OrderShipmentPackageVM, ToShippingAddress>().ReverseMap();
            mapperConfig.CreateMap<OrderShipmentPackageVM, OrderShipmentPackageAttributes>().ReverseMap();
        }).CreateMapper();
    }

    /// <summary>
    /// Runs once per component instance, so form keeps pointing at the first ShipmentPackage, while
    /// OnParametersSetAsync remaps the section models on every parameter set.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        form = ShipmentPackage;
    }

    protected override async Task OnParametersSetAsync()
    {
        // Each parameter set rebuilds the three section models held here from ShipmentPackage,
        // replacing the earlier ones.
        _fromShippingAddress = _mapper.Map<FromShippingAddress>(ShipmentPackage);
        _toShippingAddress = _mapper.Map<ToShippingAddress>(ShipmentPackage);
        _orderShipmentPackageAttributes = _mapper.Map<OrderShipmentPackageAttributes>(ShipmentPackage);
        // loadingConnection keeps an overlapping parameter update from starting a second
        // connection lookup while one is in flight. A popup rendered before its shipment is
        // picked has no shipment yet.
        if (OrderShipment?.IntegrationType.HasValue == true && !loadingConnection)
        {
            loadingConnection = true;
            // A shipment without a subclient name queries with an empty string.
            var response = await integrationManager.GetConnections(OrderShipment?.SubClientName ?? string.Empty);
            if (response.Succeeded)
            {
                // Takes the first connection whose Type is "Psv"; if the call fails or none
                // matches, clientId and clientSecret keep their earlier values.
                var connection = response.Data.Where(x => x.Type == "Psv").FirstOrDefault();
                if (connection != null)
                {
                    clientId = connection?.OAuthClientId ?? string.Empty;
                    clientSecret = connection?.OAuthSecret ?? string.Empty;
                }
            }
            loadingConnection = false;
        }
        await base.OnParametersSetAsync();
    }

    /// <summary>
    /// Runs when the from-address section reports valid input: it stores the address, marks the
    /// section valid, moves to the to-address section and refreshes the attribute estimates before
    /// re-rendering.
    /// </summary>
    async Task FromShippingAddressChanged(FromShippingAddress fromShippingAddress)
    {
        _fromShippingAddress = fromShippingAddress;
        _fromShippingAddressValid = true;
        _fromShippingAddressActive = false;
        _toShippingAddressActive = true;
        await _shipmentPackageAttributes.RefreshEstimates();
        StateHasChanged();
    }

    /// <summary>
    /// An invalid from address still moves the user on to the to-address section; it is only marked
    /// invalid.
    /// </summary>
    async Task FromShippingAddressInvalidated()
    {
        _fromShippingAddressValid = false;
        _fromShippingAddressActive = false;
        _toShippingAddressActive = true;
        // Promotes a checked to-address from false to true, while an unchecked one stays null, so
        // the section reopens without an error mark.
        _toShippingAddressValid = _toShippingAddressValid == null ? null : true;
        StateHasChanged();
    }

    /// <summary>
    /// Moves to the attribute section and copies the PO box and residential flags into both the
    /// held model and the component's live model, so the refreshed estimates and the validation see
    /// them.
    /// </summary>
    async void ToShippingAddressChanged(ToShippingAddress toShippingAddress)
    {
        _toShippingAddressValid = true;
        _toShippingAddressActive = false;
        _orderShipmentPackageAttributesActive = true;
        _toShippingAddress = toShippingAddress;
        _shipmentPackageAttributesValid = _shipmentPackageAttributesValid == null ? null : true;
        _orderShipmentPackageAttributes.ToIsPoBox = toShippingAddress.ToIsPoBox;
        _orderShipmentPackageAttributes.ToIsResidential = toShippingAddress.ToIsResidential;
        _shipmentPackageAttributes.GetCurrentModel().ToIsPoBox = toShippingAddress.ToIsPoBox;
        _shipmentPackageAttributes.GetCurrentModel().ToIsResidential = toShippingAddress.ToIsResidential;
        await _shipmentPackageAttributes.RefreshEstimates();
        // Runs after the refresh; it also pulls the component's model into
        // _orderShipmentPackageAttributes.
        _shipmentPackageAttributesValid = ValidatePackageAttributes();
        StateHasChanged();
    }

    /// <summary>
    /// Opens the attribute section even though the to address is invalid, and refreshes estimates
    /// without the address values.
    /// </summary>
    async Task ToShippingAddressInvalidated()
    {
        _toShippingAddressValid = false;
        _toShippingAddressActive = false;
        _orderShipmentPackageAttributesActive = true;
        _shipmentPackageAttributesValid = _shipmentPackageAttributesValid == null ? null : true;
        await _shipmentPackageAttributes.RefreshEstimates();
        StateHasChanged();
    }

    /// <summary>
    /// ValidateActiveSection runs first, while the old flags are still set, so it records the
    /// validity of the section being left before the from-address section opens.
    /// </summary>
    void EditFromShippingAddress()
    {
        ValidateActiveSection();
        _fromShippingAddressActive = true;
        // Reopening a section that was checked shows it as valid (false becomes true); an
        // unchecked one stays null.
        _fromShippingAddressValid = _fromShippingAddressValid == null ? null : true;
        _toShippingAddressActive = false;
        _orderShipmentPackageAttributesActive = false;
        StateHasChanged();
    }

    void InvalidateFromShippingAddress()
    {
        _fromShippingAddressValid = false;
        StateHasChanged();
    }

    void EditToShippingAddress()
    {
        ValidateActiveSection();
        _fromShippingAddressActive = false;
        _toShippingAddressActive = true;
        _toShippingAddressValid = _toShippingAddressValid == null ? null : true;
        _orderShipmentPackageAttributesActive = false;
        StateHasChanged();
    }

    void InvalidateToShippingAddress()
    {
        _toShippingAddressValid = false;
        StateHasChanged();
    }

    /// <summary>
    /// Here the flags are switched before ValidateActiveSection, so validation runs on the
    /// attribute section being opened rather than on the section being left.
    /// </summary>
    void EditShipmentPackageAttributes()
    {
        _fromShippingAddressActive = false;
        _toShippingAddressActive = false;
        _orderShipmentPackageAttributesActive = true;
        ValidateActiveSection();
        _shipmentPackageAttributesValid = _shipmentPackageAttributesValid ?? true;
        StateHasChanged();
    }

    void InvalidatePackageAttributes()
    {
        _shipmentPackageAttributesValid = false;
        StateHasChanged();
    }

    /// <summary>
    /// Delegates to the from-address child component; the next method does the same for the to
    /// address.
    /// </summary>
    bool ValidateFromShippingAddress()
    {
        return _fromShippingAddressComponent.ValidateFromShippingAddress();
    }

    bool ValidateToShippingAddress()
    {
        return _toShippingAddressComponent.ValidateToShippingAddress();
    }

    /// <summary>
    /// Validates the component's current attribute model with DataAnnotations; with
    /// validateAllProperties set to true, every attribute on every property is checked, not just
    /// Required.
    /// </summary>
    bool ValidatePackageAttributes()
    {
        // The zero height default is written to the model held on entry, before the next lines
        // swap in the component's model.
        if (_orderShipmentPackageAttributes.HeightMeasurement == null)
            _orderShipmentPackageAttributes.HeightMeasurement = 0;

        var results = new List<ValidationResult>();
        _orderShipmentPackageAttributes = _shipmentPackageAttributes.GetCurrentModel();
        var context = new ValidationContext(_orderShipmentPackageAttributes);
        // The individual ValidationResult entries are gathered but only the overall boolean is
        // returned.
        return Validator.TryValidateObject(_orderShipmentPackageAttributes, context, results, true);
    }

    /// <summary>
    /// Validates all three sections whatever is active and maps each section model onto form in the
    /// order from, to, attributes. A property present in more than one section model ends up with
    /// the value mapped last, and the mapping happens even when a section fails validation.
    /// </summary>
    bool SyncCreatePackageRequestSucceeded()
    {
        _fromShippingAddressValid = ValidateFromShippingAddress();
        form = _mapper.Map(_fromShippingAddress, form);
        _toShippingAddressValid = ValidateToShippingAddress();
        form = _mapper.Map(_toShippingAddress, form);
        // Must run before the mapping below, because it loads the component's live model into
        // _orderShipmentPackageAttributes.
        _shipmentPackageAttributesValid = ValidatePackageAttributes();
        form = _mapper.Map(_orderShipmentPackageAttributes, form);

        // For example, ServiceType "FIRST_CLASS" gives PDF, and any other value, including null,
        // gives ZPL.
        form.OutputLabelType = form.ServiceType == "FIRST_CLASS" ? "PDF" : "ZPL";

        // Only the section that is open shows its field messages through its edit context; closed
        // sections only get their flag set.
        if (_fromShippingAddressActive && _fromShippingAddressValid == false)
            _fromShippingAddressComponent.GetCurrentEditContext().Validate();

        if (_toShippingAddressActive && _toShippingAddressValid == false)
            _toShippingAddressComponent.GetCurrentEditContext().Validate();

        if (_orderShipmentPackageAttributesActive && _shipmentPackageAttributesValid == false)
            _shipmentPackageAttributes.GetCurrentEditContext().Validate();

        // All three flags were given non-null values above, so .Value does not throw here.
        return _fromShippingAddressValid.Value && _toShippingAddressValid.Value && _shipmentPackageAttributesValid.Value;
    }

    /// <summary>
    /// Checks only one section, in the priority from, to, attributes; if none is active, nothing
    /// changes.
    /// </summary>
    void ValidateActiveSection()
    {
        if (_fromShippingAddressActive)
            _fromShippingAddressValid = ValidateFromShippingAddress();
        else if (_toShippingAddressActive)
            _toShippingAddressValid = ValidateToShippingAddress();
        else if (_orderShipmentPackageAttributesActive)
            _shipmentPackageAttributesValid = ValidatePackageAttributes();
    }

    /// <summary>
    /// Saves the package without a label. Existing packages are fetched before validation. If any
    /// is FIRST_CLASS, only FIRST_CLASS is accepted; otherwise FIRST_CLASS is accepted only when
    /// the shipment has no packages. For example, one non-first-class package plus a FIRST_CLASS
    /// form gives false || false, so the save is rejected.
    /// </summary>
    private async Task Save()
    {
        loadingForm = true;
        var isCreate = ShipmentPackage.OrderShipmentPackageId == 0;
        IResult? result = null;

        // A shipment with a null Id is queried as Id 0.
        var properShipMethodResultResponse = await orderShipmentPackageClient.GetOrderShipmentPackages(OrderShipment.Id.GetValueOrDefault());

        // When validation fails, result stays null and execution falls through to the failure
        // branch below.
        if (SyncCreatePackageRequestSucceeded())
        {
            form.ErrorLabelMessage = string.Empty;

            if (properShipMethodResultResponse.Data.Any(x => x.ServiceType == "FIRST_CLASS"))
            {
                if (form.ServiceType != "FIRST_CLASS")
                {
                    // HandleErrorOnPrintOrSave clears loadingForm, so returning straight away
                    // leaves the form usable.
                    HandleErrorOnPrintOrSave("Cannot add non first class letter/flat to this shipment");
                    return;
                }

                if (isCreate)
                    result = await orderShipmentPackageClient.CreateOrderShipmentPackage(form);
                else
                    result = await orderShipmentPackageClient.UpdateOrderShipmentPackage(form);
            }
            else
            {
                if (form.ServiceType != "FIRST_CLASS" || properShipMethodResultResponse.Data.Count() == 0)
                {
                    if (isCreate)
                        result = await orderShipmentPackageClient.CreateOrderShipmentPackage(form);
                    else
                        result = await orderShipmentPackageClient.UpdateOrderShipmentPackage(form);
                }
                else
                {
                    HandleErrorOnPrintOrSave("Cannot add non first class letter/flat to this shipment");
                    return;
                }
            }
        }
        // Also reached with a null result after failed validation, which shows the create or
        // update failure message.
        if (result?.Succeeded == true)
        {
            await OnShipmentPackageEditSaved.InvokeAsync();
            toastService.ShowSuccess($"Package {(isCreate ? "created" : "updated")}.");
        }
        else
        {
            HandleErrorOnPrintOrSave($"{(isCreate ? "Create" : "Update")} package failed.");
        }

        loadingForm = false;
    }

    /// <summary>
    /// Validates, applies the same FIRST_CLASS mixing rule as Save, saves the package, buys the
    /// label, then updates the package with the label outcome and notifies the parent.
    /// </summary>
    private async Task Print()
    {
        loadingForm = true;
        var isCreate = ShipmentPackage.OrderShipmentPackageId == 0;
        IResult? updatePackageResponse = null;
        IResult<int>? createPackageIdResponse = null;

        if (SyncCreatePackageRequestSucceeded())
        {
            // Unlike Save, the existing packages are fetched only after validation passes.
            var properShipMethodResultResponse = await orderShipmentPackageClient.GetOrderShipmentPackages(OrderShipment.Id.GetValueOrDefault());

            if (properShipMethodResultResponse.Data.Any(x => x.ServiceType == "FIRST_CLASS"))
            {
                if (form.ServiceType != "FIRST_CLASS")
                {
                    HandleErrorOnPrintOrSave("Cannot add non first class letter/flat to this shipment");
                    return;
                }
                else
                {
                    if (isCreate)
                    {
                        createPackageIdResponse = await orderShipmentPackageClient.CreateOrderShipmentPackage(form);
                        // The new id is written into form so that the update after the label
                        // request targets the created record; an id of 0 is treated as a failed
                        // create.
                        form.OrderShipmentPackageId = createPackageIdResponse.Succeeded == true ? createPackageIdResponse.Data : 0;

                        if (form.OrderShipmentPackageId == 0)
                        {
                            HandleErrorOnPrintOrSave("Failed to save package");
                            return;
                        }
                    }
                    else
                    {
                        updatePackageResponse = await orderShipmentPackageClient.UpdateOrderShipmentPackage(form);
                        if (!updatePackageResponse.Succeeded)
                        {
                            HandleErrorOnPrintOrSave("Failed to update package");
                            return;
                        }
                    }
                }
            }
            else
            {
                if (form.ServiceType != "FIRST_CLASS" || properShipMethodResultResponse.Data.Count() == 0)
                {
                    if (isCreate)
                    {
                        createPackageIdResponse = await orderShipmentPackageClient.CreateOrderShipmentPackage(form);
                        form.OrderShipmentPackageId = createPackageIdResponse.Succeeded == true ? createPackageIdResponse.Data : 0;

                        if (form.OrderShipmentPackageId == 0)
                        {
                            HandleErrorOnPrintOrSave("Failed to save package");
                            return;
                        }
                    }
                    else
                    {
                        updatePackageResponse = await orderShipmentPackageClient.UpdateOrderShipmentPackage(form);
                        if (!updatePackageResponse.Succeeded)
                        {
                            HandleErrorOnPrintOrSave("Failed to update package");
                            return;
                        }
                    }
                }
                else
                {
                    HandleErrorOnPrintOrSave("Cannot add non first class letter/flat to this shipment");
                    return;
                }
            }

        }
        else
        {
            // Returns with no message; the active section's edit context has already shown its
            // field errors.
            loadingForm = false;
            return;
        }

        // The label request is built from form after the package is saved, so the stored package
        // and the label always share the same addresses and service. The ship date is today's
        // local date in MM/dd/yyyy form, and as the date the package API checks.
        var createPackageResult = await packageManager.GetSinglePackageResponse(new CreatePackageRequest
        {
            ClientConsolidationFacility = form.SubClientName,
            ApiRevision = "1",
            // Only output PDF in PostalAPI when intended to be printed on a printer that supports that, e.g. not the Zebra
            OutputLabelType = form.ServiceType == "FIRST_CLASS" ? "PDF" : "ZPL",
            FromName = form.FromName,
            FromFirm = form.FromFirm,
            FromAddressLine1 = form.FromAddressLine1,
            FromAddressLine2 = form.FromAddressLine2,
            FromCity = form.FromCity,
            FromState = form.FromState,
            FromZip5 = form.FromZip5,
            FromZip4 = form.FromZip4,
            FromPhone = form.FromPhone,
            ToName = form.ToName,
            ToFirm = form.ToFirm,
            ToAddressLine1 = form.ToAddressLine1,
            ToAddressLine2 = form.ToAddressLine2,
            ToCity = form.ToCity,
            ToState = form.ToState,
            ToZip5 = form.ToZip5,
            ToZip4 = form.ToZip4,
            ToPhone = form.ToPhone,
            IsOrmd = form.IsOrmd,
            ToIsResidential = form.ToIsResidential,
            ProcessingCategory = form.ProcessingCategory,
            Weight = form.Weight,
            BusinessRuleType = "CLIENT",
            Carrier = form.Carrier,
            ServiceType = form.ServiceType,
            PackageContainerType = form.PackageContainerType,
            WidthMeasurement = form.WidthMeasurement,
            LengthMeasurement = form.LengthMeasurement,
            HeightMeasurement = form.HeightMeasurement,
            ShipDate = DateTime.Today.ToString("MM/dd/yyyy"),
            ShipDateSelection = DateTime.Today,
            CustomerReferenceNumber = form.CustomerReferenceNumber,
            CustomerReferenceNumber2 = form.CustomerReferenceNumber2,
            SignatureRequired = form.SignatureRequired
        });

        // Success is checked at two levels: the call result here, and the response's own
        // IsSuccessful flag below.
        if (!createPackageResult.Succeeded)
        {
            HandleErrorOnPrintOrSave("Failed to print label");
            return;
        }

        var createPackageResponse = createPackageResult.Data;

        if (createPackageResponse.IsSuccessful)
        {
            form.PackageIdCosmos = createPackageResponse.PackageId;
            form.TrackingNumber = createPackageResponse.TrackingNumber;
            form.Cost = createPackageResponse.Cost;
            form.Charge = createPackageResponse.Postage;
            form.Base64Label = createPackageResponse.Base64;
            form.ErrorLabelMessage = string.Empty;
            // Processed time is stored in UTC, while the ship date sent above is the local date.
            form.ProcessedDate = DateTime.UtcNow;
        }
        else
        {
            // The label error is kept on the package record and also shown on the page.
            form.ErrorLabelMessage = createPackageResponse.Message;
            this.ErrorMessage = createPackageResponse.Message;
        }

        // Runs whether or not the label was bought, so either the label data or the error message
        // is saved on the package.
        updatePackageResponse = await orderShipmentPackageClient.UpdateOrderShipmentPackage(form);

        // A failed label stops here, before any charge is posted. A bought label whose update
        // failed falls back to the plain saved callback.
        if (!createPackageResponse.IsSuccessful)
        {
            HandleErrorOnPrintOrSave("Failed to print label");
            return;
        }
        else if (updatePackageResponse != null && updatePackageResponse.Succeeded)
        {
            await OnFullPackageCreated.InvokeAsync(createPackageResponse);
        }
        else
        {
            await OnShipmentPackageEditSaved.InvokeAsync();
        }

        // A charge is posted only for integrated shipments that have a parent id and a positive
        // cost, using the credentials captured in OnParametersSetAsync; its result is not
        // inspected.
        if (OrderShipment.IntegrationType.HasValue)
        {
            if (OrderShipment.IntegrationParentId.HasValue && form.Cost > 0)
            {
                var baseUrl = await integrationConfigurationClient.GetIntegrationBaseUrlForSubClient(OrderShipment.SubClientName, OrderShipment.IntegrationType.Value);
                await orderIntegrationsClient.AddPackageCharge(new AddPackageChargeRequest
                {
                    SubClientName = OrderShipment.SubClientName,
                    BaseUrl = baseUrl,
                    ClientId = clientId,
                    ClientSecret = clientSecret,
                    IntegrationType = OrderShipment.IntegrationType.Value,
                    InvoiceId = OrderShipment.IntegrationParentId!.Value,
                    TrackingNumber = form.TrackingNumber ?? string.Empty,
                    Carrier = form.Carrier ?? string.Empty,
                    Charge = form.Charge,
                    Cost = form.Cost
                });
            }
        }

        loadingForm = false;
    }

    /// <summary>
    /// Shared exit for Save and Print: it shows the message and clears the loading state, and its
    /// callers return right after.
    /// </summary>
    void HandleErrorOnPrintOrSave(string message)
    {
        ErrorMessage = message;
        loadingForm = false;
    }

    private async Task Cancel()
    {
        await OnShipmentPackageEditCanceled.InvokeAsync();
    }

    /// <summary>
    /// Overload that only passes an existing base64 label and its container type to printLabel; it
    /// neither saves nor buys anything.
    /// </summary>
    private async Task Print(string base64Zpl, string packageContainerType)
    {
        await printLabel.Print(base64Zpl, packageContainerType);
    }
}

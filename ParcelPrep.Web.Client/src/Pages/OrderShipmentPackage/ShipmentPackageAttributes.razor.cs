/*
 * Renders and edits the package step of a shipment as a collapsible card whose markup is built by
 * hand in BuildRenderTree. The component never edits the PackageAttributes parameter directly; it
 * edits a separate instance made by an AutoMapper self-map, and binds an EditContext to that copy.
 * Field changes, checkbox toggles and container-type changes go through
 * CanSubmitRateShoppingRequest, which rebuilds the shared rate request from the copy and the two
 * address parameters. RefreshEstimates then sends that request and fills the rate list shown in
 * the service combo box, and ChooseService writes the chosen rate back into the copy. A postal
 * scale manager, when one is supplied, pushes weights in through ScaleStateHasChanged, and the
 * parent reads results through GetCurrentModel and GetCurrentEditContext.
 */
using System.Linq.Expressions;
using System.Security.Claims;
using System.Text;

using AutoMapper;

using DevExpress.Blazor;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using ParcelPrep.Web.Client.Extensions;
using ParcelPrep.Web.Client.Internal;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.IntegrationConfiguration;
using ParcelPrep.Web.Domain.Models.OrderShipmentPackages;
using ParcelPrep.Web.Domain.Models.OrderShipments;
using ParcelPrep.Web.Domain.Models.RateEstimates;
using ParcelPrep.Web.Shared;
using ParcelPrep.Web.Shared.Models;
using ParcelPrep.Web.Shared.Utility;

using DaldeZoCore.Common.Utilities;
using static DaldeZoCore.ParcelPrepExtensions.Constants;

namespace ParcelPrep.Web.Client.Pages.OrderShipmentPackage;

public class ShipmentPackageAttributes : ComponentBase
{
    #region Fields

    /// <summary>
    /// Blank label placed above each option checkbox so the boxes line up with the labelled inputs
    /// in the same row.
    /// </summary>
    private const string EmptyLabel = "<label class=\"form-label\">&nbsp;</label>";

    /// <summary>
    /// Visibility of the three card parts, set by Expand and Collapse and read by BuildRenderTree.
    /// </summary>
    private bool _showCardHeader;
    private bool _showCardBody;
    private bool _showCardFooter;

    private string _clientConsolidationFacility;
    private EditContext _editContext;
    /// <summary>
    /// Summary text shown in the collapsed footer; GetFooterDisplay fills it with the display value
    /// of the current container type.
    /// </summary>
    private string _footerDisplay;

    /*dependency-injection*/
    [Inject]
    private SessionStorageAccessor _sessionStorageAccessor { get; set; }

    private InputSelect<string> _inputSelect;
    private IEnumerable<SelectItemVM> _carriers;
    private bool _shouldSetFocus;
    private string _siteName;
    /// <summary>
    /// Set by OnPackageContainerTypeChange; when true, BuildMeasurementRow renders only the weight
    /// column and hides length, width and height.
    /// </summary>
    private bool _isFlatRatePackage;
    private List<SelectItemVM> _sites;
    private List<SelectItemVM> _subClients;
    private bool _forceReRender;
    
    #endregion Fields

    #region Properties

    /*dependency-injection*/
    [Inject]
    private CoreClient _coreClient { get; set; }

    [Inject]
    private IntegrationConfigurationClient integrationConfigurationClient { get; set; }

    [Inject]
    private IntegrationFieldMappingValueClient integrationFieldMappingValueClient { get; set; }

    [Inject]
    private PackageContainerTypeClient _packageContainerTypeClient { get; set; }

    [Inject]
    private RateEstimateClient _rateEstimateClient { get; set; }

    [Inject]
    private ServiceTypesClient _serviceTypesClient { get; set; }

    [Inject]
    private IAuthorizationService _authorizationService { get; set; }

    [Inject]
    private IAuthenticationManager _authenticationManager { get; set; }

    /// <summary>
    /// Options for the packaging select, always fetched for the same fixed carrier and service
    /// codes.
    /// </summary>
    private List<SelectItemVM> _packageTypes = new List<SelectItemVM>();
    private IEnumerable<SelectItemVM> _serviceTypes = new List<SelectItemVM>();
    private IEnumerable<SelectItemVM> _categories = new List<SelectItemVM>();
    /// <summary>
    /// False only while SOFT_PACK is selected; the height column keeps its place in the layout but
    /// renders no input.
    /// </summary>
    private bool _showHeight = true;
    /// <summary>
    /// Open state of the hazardous-materials flyout, toggled by the Learn More button and reset by
    /// the flyout's own IsOpenChanged.
    /// </summary>
    private bool IsOpen;

    /// <summary>
    /// When supplied, OnInitializedAsync registers this component on it so scale readings arrive
    /// through ScaleStateHasChanged.
    /// </summary>
    [Parameter]
    public PostalScaleManager PostalScaleManager { get; set; }

    [Parameter]
    public FromShippingAddress FromAddress { get; set; }

    [Parameter]
    public ToShippingAddress ToAddress { get; set; }

    /// <summary>
    /// The parent's model. Edits go to the private copy instead; HandleValidSubmit writes back only
    /// ClientConsolidationFacility.
    /// </summary>
    [Parameter]
    public OrderShipmentPackageAttributes PackageAttributes { get; set; }

    /// <summary>
    /// Raised by the footer Edit button so the parent can make this card the active one.
    /// </summary>
    [Parameter]
    public EventCallback EditShipmentPackageAttributes { get; set; }

    [Parameter]
    public EventCallback Invalidate { get; set; }

    [Parameter]
    public string CardTitle { get; set; }

    /// <summary>
    /// Read on every parameter set: true expands the card, false collapses it to its footer.
    /// </summary>
    [Parameter]
    public bool Active { get; set; }

    /// <summary>
    /// Only an explicit false counts as invalid; null and true both give the normal footer.
    /// </summary>
    [Parameter]
    public bool? Valid { get; set; }

    /// <summary>
    /// Its SubClientName and IntegrationType decide whether integration field-mapping values are
    /// loaded into the reference numbers.
    /// </summary>
    [Parameter]
    public OrderShipmentVM OrderShipment { get; set; }

    /// <summary>
    /// Bound to the Override Scale checkbox under the weight input.
    /// </summary>
    public bool IsManualWeight { get; set; }

    /// <summary>
    /// Rates shown in the service combo box. It is replaced with an empty list whenever the request
    /// cannot be submitted, and an empty list makes OnParametersSetAsync fetch rates again.
    /// </summary>
    private List<RateEstimateResponse> rateEstimateResponse = new List<RateEstimateResponse>();
    private bool showSubClientSelection;

    private bool showSiteSelection;

    /// <summary>
    /// Rebuilt by each CanSubmitRateShoppingRequest call and sent by RefreshEstimates, so the check
    /// must run before the send for the request to match the current model.
    /// </summary>
    private SingleRateEstimateRequest singleRateEstimateRequest = new SingleRateEstimateRequest();

    private bool showSignatureRequired { get; set; } = false;

    /// <summary>
    /// True while a rate request is in flight; BuildServiceRow then shows a spinner in place of the
    /// combo box.
    /// </summary>
    private bool loadingService;

    /// <summary>
    /// Maps the type onto itself, so Map returns a new top-level instance and edits do not land on
    /// the parent's object.
    /// </summary>
    private IMapper mapper = new MapperConfiguration(mapperConfig => mapperConfig.CreateMap<OrderShipmentPackageAttributes, OrderShipmentPackageAttributes>()).CreateMapper();

    /// <summary>
    /// Working copy that every handler, binding and the EditContext use; the ??= in both lifecycle
    /// methods creates it at most once.
    /// </summary>
    private OrderShipmentPackageAttributes packageAttributes;

    /// <summary>
    /// Guards the one-time setup in OnParametersSetAsync, which must not reload field-mapping
    /// values on later parameter updates.
    /// </summary>
    private bool _copyInitialized;

    #endregion Properties

    #region Constructors

    /// <summary>
    /// Loads the carrier list and arms focus for the first time the card opens.
    /// </summary>
    public ShipmentPackageAttributes()
    {
        _carriers = DisplayModelUtility.GetCarriers();
        _editContext = null;
        _forceReRender = false;
        _footerDisplay = string.Empty;
        _inputSelect = new InputSelect<string>();
        _shouldSetFocus = true;
        _sites = new List<SelectItemVM>();
        _subClients = new List<SelectItemVM>();
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// Called by the postal scale manager. The weight is assigned directly rather than through the
    /// EditContext, so a reading by itself does not raise the field-changed handler or refresh
    /// rates.
    /// </summary>
    internal void ScaleStateHasChanged(decimal weight)
    {
        packageAttributes.Weight = weight;

        StateHasChanged();
    }

    /// <summary>
    /// Runs once, before the first OnParametersSetAsync, so the working copy is created here and
    /// the later ??= keeps it.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        if (PostalScaleManager != null)
            PostalScaleManager.ShipmentPackageAttributesComponent = this;

        _packageTypes = await _packageContainerTypeClient.GetPackageContainerTypes("USPS", "PRIORITY_MAIL");

        packageAttributes ??= mapper.Map<OrderShipmentPackageAttributes>(PackageAttributes);

        // A service already chosen on the parent's model is restored by fetching rates and
        // reselecting the matching one.
        if( PackageAttributes.ServiceType.HasValue() )
        {
            await RefreshEstimates();

            // Takes the first rate with the same ServiceType; when none matches the result is
            // null, and ChooseService ignores it.
            var singleRate = rateEstimateResponse?.Where(x => x.ServiceType == PackageAttributes.ServiceType).FirstOrDefault();

            await ChooseService(singleRate);
        }
    }

    /// <summary>
    /// Each of these option handlers writes the value into both the shared ToAddress parameter and
    /// the copy, then refreshes rates because these flags are part of the rate request.
    /// </summary>
    private async Task ToIsResidentialCheckBoxChanged(bool value)
    {
        ToAddress.ToIsResidential = value;

        packageAttributes.ToIsResidential = value;

        await RefreshEstimates();
    }

    private async Task ToIsPoBoxCheckBoxChanged(bool value)
    {
        ToAddress.ToIsPoBox = value;
        packageAttributes.ToIsPoBox = value;

        await RefreshEstimates();
    }

    private async Task ToIsOrmdCheckBoxChanged(bool value)
    {
        ToAddress.ToIsOrmd = value;
        packageAttributes.IsOrmd = value;

        await RefreshEstimates();
    }

    /// <summary>
    /// Runs on every parameter set from the parent. It performs the one-time integration lookup,
    /// creates the EditContext, applies Active, re-applies the container type and fetches rates
    /// when the list is empty.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        if (!_copyInitialized)
        {
            _copyInitialized = true;
            packageAttributes ??= mapper.Map<OrderShipmentPackageAttributes>(PackageAttributes);
            // The integration lookup needs both a sub-client name and an integration type; without
            // them the reference numbers keep their existing values.
            if (OrderShipment != null && OrderShipment.SubClientName != null)
            {
                if (OrderShipment.IntegrationType.HasValue)
                {
                    var integrationBaseUrl = await integrationConfigurationClient.GetIntegrationBaseUrlForSubClient(OrderShipment?.SubClientName, OrderShipment.IntegrationType.Value);
                    // The base URL found for the sub-client is passed on to the field-mapping
                    // request, and a missing order id is sent as 0.
                    var fieldMappingValues = await integrationFieldMappingValueClient.GetIntegrationFieldMappingValues(OrderShipment?.OrderId ?? 0, integrationBaseUrl, OrderShipment?.SubClientName ?? string.Empty, OrderShipment.IntegrationType.Value);
                    // Values are applied only when both the transport call and the service's own
                    // result report success.
                    if (fieldMappingValues.Succeeded && fieldMappingValues.Data.IsSuccessful)
                    {
                        SetFieldMappingValues(fieldMappingValues.Data.FieldMappingValues);
                    }
                }
            }
        }

        // Created once over the working copy. After ClearEditContext the next parameter set builds
        // a new one over the same copy and subscribes the field-changed handler again.
        if (_editContext == null)
        {
            _editContext = new EditContext(packageAttributes);
            _editContext.OnFieldChanged += editContext_OnFieldChanged;
        }

        if (Active)
            Expand();
        else
            await Collapse();

        _packageTypes = await _packageContainerTypeClient.GetPackageContainerTypes("USPS", "PRIORITY_MAIL");

        // Re-running the change handler with the current type keeps the measurements and flags
        // consistent with it: for example, SOFT_PACK hides height and sets HeightMeasurement to 0.
        await OnPackageContainerTypeChange(packageAttributes.PackageContainerType);
        // A null list skips this block; only an empty list triggers a fetch. When no rate matches,
        // the blank response has no carrier, so ChooseService leaves the selection empty.
        if (rateEstimateResponse != null && !rateEstimateResponse.Any())
        {
            await RefreshEstimates();
            var singleRate = rateEstimateResponse?.Where(x => x.ServiceType == packageAttributes.ServiceType)?.FirstOrDefault() ?? new RateEstimateResponse();
            await ChooseService(singleRate);

            StateHasChanged();
        }
    }

    /// <summary>
    /// Only the consolidation facility is copied back to the parent's model on a valid submit.
    /// </summary>
    private async Task HandleValidSubmit()
    {
        PackageAttributes.ClientConsolidationFacility = packageAttributes.ClientConsolidationFacility;
    }

    public void ClearFooterDisplay()
    {
        _footerDisplay = string.Empty;
    }

    public async Task SetFooterDisplay()
    {
        _footerDisplay = await GetFooterDisplay();
    }

    /// <summary>
    /// Returns the working copy, not the PackageAttributes parameter.
    /// </summary>
    public OrderShipmentPackageAttributes GetCurrentModel()
    {
        return packageAttributes;
    }

    public EditContext GetCurrentEditContext()
    {
        return _editContext;
    }

    public void ClearEditContext()
    {
        _editContext = null;
    }

    /// <summary>
    /// Shows header, body and footer and recomputes the footer summary.
    /// </summary>
    private async void Expand()
    {
        // Focus goes to the first field when the card opens, not on each parameter update while
        // it is open.
        _shouldSetFocus |= !_showCardBody;
        _showCardHeader = true;
        _showCardBody = true;
        _showCardFooter = true;

        _footerDisplay = await GetFooterDisplay();
    }

    /// <summary>
    /// Hides header and body; the footer stays visible and shows the summary and the Edit button.
    /// </summary>
    private async Task Collapse()
    {
        _showCardHeader = false;
        _showCardBody = false;
        _showCardFooter = true;

        _footerDisplay = await GetFooterDisplay();
    }

    /// <summary>
    /// Handles the packaging select and is also re-run from OnParametersSetAsync. Flat-rate types
    /// get 1 for all three measurements, and leaving a flat-rate type clears them to null. The
    /// final branch then sets HeightMeasurement for every type except SOFT_PACK from the Height
    /// text, so a flat-rate height of 1 becomes the parsed text, or null when the text does not
    /// parse.
    /// </summary>
    private async Task OnPackageContainerTypeChange(string value)
    {
        var defaultMeasurementFlatRate = 1;
        // Read before the overwrite below so the code can tell whether a flat-rate type is being
        // left.
        var prevContainerType = packageAttributes.PackageContainerType;

        packageAttributes.PackageContainerType = value;
        // Processing category is computed here without a carrier; ChooseService recomputes it with
        // the chosen carrier.
        packageAttributes.ProcessingCategory = InterfaceUtility.GetProcessingCategory(value, string.Empty);
        _isFlatRatePackage = PackageContainerTypeConstants.IsPackageContainerTypeFlatRate(value);

        if (_isFlatRatePackage)
        {
            packageAttributes.HeightMeasurement = defaultMeasurementFlatRate;
            packageAttributes.WidthMeasurement = defaultMeasurementFlatRate;
            packageAttributes.LengthMeasurement = defaultMeasurementFlatRate;
        }
        else
        {
            if (PackageContainerTypeConstants.IsPackageContainerTypeFlatRate(prevContainerType))
            {
                packageAttributes.HeightMeasurement = null;
                packageAttributes.WidthMeasurement = null;
                packageAttributes.LengthMeasurement = null;
            }
        }

        if (value == "SOFT_PACK")
        {
            _showHeight = false;
            packageAttributes.HeightMeasurement = 0;
        }
        else
        {
            _showHeight = true;

            packageAttributes.HeightMeasurement = decimal.TryParse(packageAttributes.Height, out var height)
                ? height
                : null;
        }
    }

    /// <summary>
    /// Looks up the display text for the current container type, stores it in _footerDisplay and
    /// returns it.
    /// </summary>
    private async Task<string> GetFooterDisplay()
    {
        var sb = new StringBuilder();
        sb.Append($"{await _packageContainerTypeClient.GetPackageContainerTypeValue(packageAttributes.PackageContainerType)}");

        _footerDisplay = sb.ToString();

        return _footerDisplay;
    }

    /// <summary>
    /// Runs on every field change the EditContext reports. It first rebuilds the request to test
    /// completeness, then refreshes rates only for the fields that affect them.
    /// </summary>
    private async void editContext_OnFieldChanged(object sender, FieldChangedEventArgs e)
    {
        Console.WriteLine("OnFieldChanged: " + e.FieldIdentifier.FieldName);

        // Fields whose change can alter the rates; other fields, such as the reference numbers,
        // leave the list alone.
        List<string> refreshFields = new List<string>()
        {
            "SignatureRequired",
                "HeightMeasurement",
                "LengthMeasurement",
                "WidthMeasurement",
                "PackageContainerType",
                "Weight",
                "ToZip5",
        };

        var submitRequest = await CanSubmitRateShoppingRequest();
        // An incomplete request, or a change to IsOrmd or SignatureRequired, clears both the list
        // and the selection. For example, setting Weight to 0 fails the check and clears the list;
        // Weight is also a refresh field, but RefreshEstimates fails the same check and leaves the
        // list empty.
        if(! submitRequest || e.FieldIdentifier.FieldName == "IsOrmd" || e.FieldIdentifier.FieldName == "SignatureRequired")
        {
            rateEstimateResponse = new List<RateEstimateResponse>();
            packageAttributes.SelectedRateEstimate = null;
        }

        // Choosing a rate must not trigger a refresh, because RefreshEstimates nulls
        // SelectedRateEstimate and would undo the choice at once.
        if (e.FieldIdentifier.FieldName != "SelectedRateEstimate")
        {
            if (refreshFields.Contains(e.FieldIdentifier.FieldName))
                await RefreshEstimates();
        }
    }

    /// <summary>
    /// Besides returning the result, this replaces singleRateEstimateRequest, which
    /// RefreshEstimates then sends.
    /// </summary>
    private async Task<bool> CanSubmitRateShoppingRequest()
    {
        var user = await _authenticationManager.CurrentUser();

        // The consolidation facility is filled from SubClientName, and the site name falls back to
        // _siteName when the model has none.
        singleRateEstimateRequest = new SingleRateEstimateRequest()
        {
            ClientConsolidationFacility = packageAttributes.SubClientName,
            SiteName = packageAttributes.SiteName ?? _siteName,
            FromState = FromAddress.FromState,
            FromZip5 = FromAddress.FromZip5,
            ToZip5 = ToAddress.ToZip5,
            Height = packageAttributes.HeightMeasurement,
            Width = packageAttributes.WidthMeasurement,
            Length = packageAttributes.LengthMeasurement,
            PackageContainerType = packageAttributes.PackageContainerType,
            WeightInOunces = packageAttributes.Weight,
            UseOriginBin = true,
            IsOrmd = packageAttributes.IsOrmd,

            SignatureRequired = packageAttributes.SignatureRequired,

            ToIsResidential = packageAttributes.ToIsResidential,
            ToIsPoBox = packageAttributes.ToIsPoBox,
            UserAssignedSubClient = user.Claims.GetCurrentUserSubClientName(),
            IntegrationType = packageAttributes.IntegrationType,
            AccountName = packageAttributes.AccountName,
        };

        // Null measurements fail these lifted comparisons. Height may be 0, which allows
        // SOFT_PACK, while length and width must be at least 0.01 and weight above zero.
        return (
                singleRateEstimateRequest.ClientConsolidationFacility.HasValue() &&
                singleRateEstimateRequest.SiteName.HasValue() &&
                singleRateEstimateRequest.FromState.HasValue() &&
                singleRateEstimateRequest.FromZip5.HasValue() &&
                singleRateEstimateRequest.ToZip5.HasValue() &&
                packageAttributes.HeightMeasurement >= 0 &&
                packageAttributes.LengthMeasurement >= 0.01M &&
                packageAttributes.WidthMeasurement >= 0.01M &&
                packageAttributes.PackageContainerType.HasValue() &&
                packageAttributes.Weight > 0
        );
    }

    /// <summary>
    /// Ignores a null selection or one without a carrier. Otherwise it copies carrier, service and
    /// container type into the model and recomputes the processing category with the carrier. The
    /// container type is set directly, so measurements are not adjusted the way
    /// OnPackageContainerTypeChange adjusts them.
    /// </summary>
    private async Task ChooseService(RateEstimateResponse selection)
    {
        if (selection == null || selection.Carrier.HasNoValue())
            return;

        packageAttributes.SelectedRateEstimate = selection;
        packageAttributes.Carrier = selection.Carrier;
        packageAttributes.ServiceType = selection.ServiceType;
        packageAttributes.PackageContainerType = selection.PackageContainerType;
        packageAttributes.ProcessingCategory = InterfaceUtility.GetProcessingCategory(packageAttributes.PackageContainerType, selection.Carrier);
    }

    /// <summary>
    /// Always clears the selection first. An incomplete request gives an empty list; a failed
    /// response keeps the previous list. Callers that need a selection restored call ChooseService
    /// afterwards.
    /// </summary>
    public async Task RefreshEstimates()
    {
        packageAttributes.SelectedRateEstimate = null;

        var canSubmit = await CanSubmitRateShoppingRequest();
        if (canSubmit)
        {
            loadingService = true;
            var res = await _rateEstimateClient.SingleRateRequest(singleRateEstimateRequest);
            if (res.Succeeded)
            {
                rateEstimateResponse = res?.Data.RateEstimates;
            }

            loadingService = false;
        }
        else
        {
            rateEstimateResponse = new List<RateEstimateResponse>();
        }

        StateHasChanged();
    }

    /// <summary>
    /// Uses the first mapping for each destination name and copies its Source into the matching
    /// reference number. A missing mapping leaves that field unchanged.
    /// </summary>
    private void SetFieldMappingValues(List<IntegrationFieldMappingValueVM> fieldMappingValues)
    {
        var referenceNumber = fieldMappingValues.FirstOrDefault(fmv => fmv.Destination == "CustomerReferenceNumber1");
        var referenceNumber2 = fieldMappingValues.FirstOrDefault(fmv => fmv.Destination == "CustomerReferenceNumber2");

        if (referenceNumber != null)
            packageAttributes.CustomerReferenceNumber = referenceNumber.Source;

        if (referenceNumber2 != null)
            packageAttributes.CustomerReferenceNumber2 = referenceNumber2.Source;
    }

    /// <summary>
    /// Arms focus for the next open and hands control to the parent, which is expected to set
    /// Active.
    /// </summary>
    private async Task OnEditClick()
    {
        _shouldSetFocus = true;
        _forceReRender = true;

        await EditShipmentPackageAttributes.InvokeAsync();
    }

    #endregion Methods

    #region Rendering

    /// <summary>
    /// Sequence numbers are fixed per source position. The header uses 3–12, the body wrapper
    /// 13–18, the form fragment starts at 19, the footer uses 325–341 and the style block 343, so
    /// parts built by different helpers never share a number.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "card w-75 text-nowrap");
        builder.AddAttribute(2, "style", "min-width: 1100px; max-width: 1100px;");

        if (_showCardHeader)
            BuildCardHeader(builder);

        if (_showCardBody)
        {
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "card-body");
            builder.OpenComponent<EditForm>(15);
            builder.AddAttribute(16, "EditContext", _editContext);
            builder.AddAttribute(17, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
            // The EditContext argument is ignored; the form content binds to the working copy
            // directly.
            builder.AddAttribute(18, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
            builder.CloseComponent();
            builder.CloseElement();
        }

        if (_showCardFooter)
            BuildCardFooter(builder);

        builder.CloseElement();
        // The style block is added after the card's closing tag, as a sibling, and widens the
        // DevExpress listbox item borders.
        builder.AddMarkupContent(343, "<style>\r\n    .dxbl-listbox-item {\r\n        border: 1px solid #dee2e6 !important;\r\n    }\r\n</style>");
    }

    private void BuildCardHeader(RenderTreeBuilder builder)
    {
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "card-header bg-light");
        builder.AddAttribute(5, "style", "height: 50px;");
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "d-flex align-items-center");
        builder.OpenElement(8, "div");
        builder.OpenElement(9, "b");
        builder.AddContent(10, CardTitle);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(12, "<div style=\"height: 38px;\">&nbsp;</div>");
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// A warning background appears only when Valid is false and the card is collapsed. While
    /// active, the footer is an empty bar.
    /// </summary>
    private void BuildCardFooter(RenderTreeBuilder builder)
    {
        var isInvalid = Valid == false;

        builder.OpenElement(325, "div");
        builder.AddAttribute(326, "class", "card-footer " + (isInvalid && !Active ? "bg-warning" : "bg-light"));
        builder.AddAttribute(327, "style", "height: 50px");
        builder.OpenElement(328, "div");
        builder.AddAttribute(329, "class", "d-flex align-items-center");

        if (!Active)
        {
            builder.OpenElement(330, "div");
            builder.OpenElement(331, "b");
            // When invalid, only the title is shown and the summary is left out.
            builder.AddContent(332, CardTitle + ": " + (isInvalid ? string.Empty : _footerDisplay));
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(334, "div");
            builder.AddAttribute(335, "class", "ms-auto");
            builder.OpenElement(336, "button");
            builder.AddAttribute(337, "type", "button");
            builder.AddAttribute(338, "class", "btn btn-link text-black");
            builder.AddAttribute(339, "style", "text-decoration: none");
            builder.AddAttribute(340, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEditClick));
            builder.AddMarkupContent(341, "Edit<span class=\"ms-2 oi oi-collapse-up\"></span>");
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// The validator comes first so data-annotation rules on the model apply to every input that
    /// follows.
    /// </summary>
    private void BuildFormContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DataAnnotationsValidator>(19);
        builder.CloseComponent();

        BuildPackagingRow(builder);
        BuildMeasurementRow(builder);
        BuildServiceRow(builder);
        BuildReferenceNumberRow(builder);
        BuildHazardousMaterialsFlyout(builder);
    }

    private void BuildPackagingRow(RenderTreeBuilder builder)
    {
        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "row");

        builder.OpenElement(23, "div");
        builder.AddAttribute(24, "class", "col-sm-4");
        builder.AddMarkupContent(25, "<label class=\"form-label\">Type of Packaging</label>");
        builder.OpenComponent<InputSelect<string>>(26);
        builder.AddAttribute(27, "class", "form-select");
        builder.AddAttribute(28, "ValueExpression", (Expression<Func<string>>)(() => packageAttributes.PackageContainerType));
        builder.AddAttribute(29, "Value", packageAttributes.PackageContainerType);
        // The select routes changes through OnPackageContainerTypeChange rather than a plain
        // setter, so the measurements and flags follow the new type. Because ValueExpression is
        // set, the input also reports the change to the EditContext, and PackageContainerType is
        // one of the refresh fields.
        builder.AddAttribute(30, "ValueChanged", EventCallback.Factory.Create<string>(this, OnPackageContainerTypeChange));
        builder.AddAttribute(31, "ChildContent", (RenderFragment)BuildPackageTypeOptions);
        builder.CloseComponent();
        AddValidationMessage(builder, 37, () => packageAttributes.PackageContainerType);
        builder.CloseElement();

        builder.OpenElement(40, "div");
        builder.AddAttribute(41, "class", "col-sm-8");
        builder.OpenElement(42, "div");
        builder.AddAttribute(43, "class", "d-flex flex-wrap");

        builder.OpenElement(44, "div");
        builder.AddMarkupContent(45, EmptyLabel);
        AddOptionCheckBox(builder, 46, packageAttributes.ToIsResidential, () => packageAttributes.ToIsResidential, ToIsResidentialCheckBoxChanged, "To Residential Address");
        AddValidationMessage(builder, 55, () => packageAttributes.ToIsResidential);
        builder.CloseElement();

        builder.OpenElement(58, "div");
        builder.AddMarkupContent(59, EmptyLabel);
        AddOptionCheckBox(builder, 60, packageAttributes.ToIsPoBox, () => packageAttributes.ToIsPoBox, ToIsPoBoxCheckBoxChanged, "To PO Box");
        AddValidationMessage(builder, 69, () => packageAttributes.ToIsPoBox);
        builder.CloseElement();

        builder.OpenElement(72, "div");
        builder.AddMarkupContent(73, EmptyLabel);
        builder.OpenComponent<DxCheckBox<bool>>(74);
        builder.AddAttribute(75, "CssClass", "pt-2");
        builder.AddAttribute(76, "Checked", packageAttributes.SignatureRequired);
        // The signature box sets the property directly, without the RefreshEstimates call the
        // other three option boxes make.
        builder.AddAttribute(77, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value => packageAttributes.SignatureRequired = value));
        builder.AddAttribute(78, "CheckedExpression", (Expression<Func<bool>>)(() => packageAttributes.SignatureRequired));
        builder.AddAttribute(79, "ChildContent", (RenderFragment)(content => content.AddMarkupContent(80, "<b class=\"me-2\">Signature Required</b>")));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(82, "div");
        builder.AddMarkupContent(83, EmptyLabel);
        AddOptionCheckBox(builder, 84, packageAttributes.IsOrmd, () => packageAttributes.IsOrmd, ToIsOrmdCheckBoxChanged, "Hazardous Materials");
        builder.CloseElement();

        builder.OpenElement(93, "div");
        builder.AddAttribute(94, "class", "d-flex align-items-end");
        builder.OpenComponent<DxButton>(95);
        builder.AddAttribute(96, "RenderStyle", ButtonRenderStyle.Info);
        // Toggles the flyout that BuildHazardousMaterialsFlyout anchors to the empty div added
        // below.
        builder.AddAttribute(97, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, () => IsOpen = !IsOpen));
        builder.AddAttribute(98, "ChildContent", (RenderFragment<RenderFragment>)(flyout => content => content.AddContent(99, "Learn More")));
        builder.CloseComponent();
        builder.AddMarkupContent(100, "<div id=\"flyout-overview-target-container\"></div>");
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// The same sequence numbers are reused on each pass, which is how Blazor expects loop bodies
    /// to be numbered.
    /// </summary>
    private void BuildPackageTypeOptions(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<option>--- Select Option ---</option>");

        foreach (var packageType in _packageTypes)
        {
            builder.OpenElement(1, "option");
            builder.AddAttribute(2, "value", packageType.Value);
            builder.AddContent(3, packageType.Text);
            builder.CloseElement();
        }
    }

    /// <summary>
    /// Weight is always shown with its override checkbox. Length, width and height appear only for
    /// non-flat-rate types, with decorative X separators between them.
    /// </summary>
    private void BuildMeasurementRow(RenderTreeBuilder builder)
    {
        builder.OpenElement(102, "div");
        builder.AddAttribute(103, "class", "row");

        builder.OpenElement(104, "div");
        builder.AddAttribute(105, "class", "p-2 col-sm-2 text-wrap");
        builder.AddMarkupContent(106, "<label class=\"form-label\">Weight (oz)</label>");
        AddNumberInput(builder, 107, packageAttributes.Weight, value => packageAttributes.Weight = value, () => packageAttributes.Weight);
        builder.OpenComponent<DxCheckBox<bool>>(116);
        builder.AddAttribute(117, "Checked", IsManualWeight);
        builder.AddAttribute(118, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value => IsManualWeight = value));
        builder.AddAttribute(119, "CheckedExpression", (Expression<Func<bool>>)(() => IsManualWeight));
        builder.AddAttribute(120, "ChildContent", (RenderFragment)(content => content.AddContent(121, "Override Scale")));
        builder.CloseComponent();
        builder.CloseElement();

        if (!_isFlatRatePackage)
        {
            builder.AddMarkupContent(122, "<div class=\"p-2 col-sm-1\" style=\"width: 60px;\"><div class=\"d-flex flex-column\"><span>&nbsp;</span></div></div>");

            builder.OpenElement(123, "div");
            builder.AddAttribute(124, "class", "p-2 col-sm-2 text-wrap");
            builder.AddMarkupContent(125, "<label class=\"form-label\">Length</label>");
            AddNumberInput(builder, 126, packageAttributes.LengthMeasurement, value => packageAttributes.LengthMeasurement = value, () => packageAttributes.LengthMeasurement);
            builder.CloseElement();

            builder.AddMarkupContent(135, "<div class=\"p-2 col-sm-1\" style=\"width: 40px;\"><div class=\"d-flex flex-column\"><span>&nbsp;</span><span>&nbsp;</span><div class=\"m-auto\">X</div></div></div>");

            builder.OpenElement(136, "div");
            builder.AddAttribute(137, "class", "p-2 col-sm-2 text-wrap");
            builder.AddMarkupContent(138, "<label class=\"form-label\">Width</label>");
            AddNumberInput(builder, 139, packageAttributes.WidthMeasurement, value => packageAttributes.WidthMeasurement = value, () => packageAttributes.WidthMeasurement);
            builder.CloseElement();

            builder.OpenElement(148, "div");
            builder.AddAttribute(149, "class", "p-2 col-sm-1");
            builder.AddAttribute(150, "style", "width: 40px;");
            builder.OpenElement(151, "div");
            builder.AddAttribute(152, "class", "d-flex flex-column");
            // The separator before height is dropped together with the height input while
            // SOFT_PACK is selected.
            if (_showHeight)
                builder.AddMarkupContent(153, "<span>&nbsp;</span><span>&nbsp;</span><div class=\"m-auto\">X</div>");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(157, "div");
            builder.AddAttribute(158, "class", "p-2 col-sm-2 text-wrap");
            if (_showHeight)
            {
                builder.AddMarkupContent(159, "<label class=\"form-label\">Height</label>");
                AddNumberInput(builder, 160, packageAttributes.HeightMeasurement, value => packageAttributes.HeightMeasurement = value, () => packageAttributes.HeightMeasurement);
            }
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    /// <summary>
    /// Shows a spinner while rates load, otherwise a read-only combo box. The button beside it
    /// re-runs RefreshEstimates on demand.
    /// </summary>
    private void BuildServiceRow(RenderTreeBuilder builder)
    {
        builder.OpenElement(169, "div");
        builder.AddAttribute(170, "class", "row");
        builder.OpenElement(171, "div");
        builder.AddAttribute(172, "class", "col-sm-12");
        builder.AddMarkupContent(173, "<label class=\"form-label\">Choose a service</label>");
        builder.OpenElement(174, "div");
        builder.AddAttribute(175, "class", "d-flex");
        builder.OpenElement(176, "div");
        builder.AddAttribute(177, "class", "flex-grow-1");

        if (loadingService)
        {
            builder.AddMarkupContent(178, "<div class=\"spinner-border text-primary\" role=\"status\"><span class=\"visually-hidden\">loading...</span></div>");
        }
        else
        {
            builder.OpenComponent<DxComboBox<RateEstimateResponse, RateEstimateResponse>>(179);
            builder.AddAttribute(180, "NullText", "Select Rate");
            builder.AddAttribute(181, "Data", rateEstimateResponse);
            builder.AddAttribute(182, "FilteringMode", DataGridFilteringMode.Contains);
            builder.AddAttribute(183, "AllowUserInput", false);
            // Picking an item fills carrier, service and container type through ChooseService,
            // while ValueChanged stores the selected rate itself.
            builder.AddAttribute(184, "SelectedItemChanged", EventCallback.Factory.Create<RateEstimateResponse>(this, ChooseService));
            builder.AddAttribute(185, "Value", packageAttributes.SelectedRateEstimate);
            builder.AddAttribute(186, "ValueChanged", EventCallback.Factory.Create<RateEstimateResponse>(this, value => packageAttributes.SelectedRateEstimate = value));
            builder.AddAttribute(187, "ValueExpression", (Expression<Func<RateEstimateResponse>>)(() => packageAttributes.SelectedRateEstimate));
            builder.AddAttribute(188, "EditBoxTemplate", (RenderFragment<RateEstimateResponse>)(service => content => BuildSelectedServiceTemplate(content, service)));
            builder.AddAttribute(227, "ItemTemplate", (RenderFragment<RateEstimateResponse>)(service => content => BuildServiceItemTemplate(content, service)));
            builder.CloseComponent();
        }

        AddValidationMessage(builder, 279, () => packageAttributes.SelectedRateEstimate);
        builder.CloseElement();

        builder.OpenElement(282, "button");
        builder.AddAttribute(283, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, RefreshEstimates));
        builder.AddAttribute(284, "class", "btn ms-2");
        builder.AddMarkupContent(285, "<span class=\"oi oi-loop-circular\"></span>");
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Two free-text reference numbers; SetFieldMappingValues may prefill both from integration
    /// data.
    /// </summary>
    private void BuildReferenceNumberRow(RenderTreeBuilder builder)
    {
        builder.OpenElement(287, "div");
        builder.AddAttribute(288, "class", "row");

        builder.OpenElement(289, "div");
        builder.AddAttribute(290, "class", "p-2 col-sm-4");
        builder.AddMarkupContent(291, "<label class=\"form-label\">Customer Reference Number 1</label>");
        AddTextInput(builder, 292, packageAttributes.CustomerReferenceNumber, value => packageAttributes.CustomerReferenceNumber = value, () => packageAttributes.CustomerReferenceNumber);
        builder.CloseElement();

        builder.OpenElement(301, "div");
        builder.AddAttribute(302, "class", "p-2 col-sm-4");
        builder.AddMarkupContent(303, "<label class=\"form-label\">Customer Reference Number 2</label>");
        AddTextInput(builder, 304, packageAttributes.CustomerReferenceNumber2, value => packageAttributes.CustomerReferenceNumber2 = value, () => packageAttributes.CustomerReferenceNumber2);
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// The flyout is positioned on the empty container in the packaging row and kept inside the
    /// element whose id is given as restriction target. It closes only through the close mode or
    /// the Learn More toggle, not by clicking its target.
    /// </summary>
    private void BuildHazardousMaterialsFlyout(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DxFlyout>(313);
        builder.AddAttribute(314, "PositionTarget", "#flyout-overview-target-container");
        builder.AddAttribute(315, "RestrictionTarget", "#Navigation-Flyout-Overview");
        builder.AddAttribute(316, "FitToRestriction", true);
        builder.AddAttribute(317, "CloseMode", FlyoutCloseMode.Close);
        builder.AddAttribute(318, "HeaderVisible", false);
        builder.AddAttribute(319, "Width", "max(25vw, 250px)");
        builder.AddAttribute(320, "PreventCloseOnPositionTargetClick", true);
        builder.AddAttribute(321, "IsOpen", IsOpen);
        builder.AddAttribute(322, "IsOpenChanged", EventCallback.Factory.Create<bool>(this, value => IsOpen = value));
        builder.AddAttribute(323, "ChildContent", (RenderFragment)(content => content.AddMarkupContent(324,
            "<p>\r\n                        Hazardous Materials can only be shipped using Ground Advantage - Please refer to <a target=\"_blank\" href=\"https://pe.usps.com/text/pub52/welcome.htm\">\r\n                            USPS Mailing Standards for Hazardous,\r\n                            Restricted, and Perishable Mail\r\n                        </a>  for more information. You are liable for any failures to comply with these regulations.\r\n                    </p>")));
        builder.CloseComponent();
    }

    /// <summary>
    /// Shared builder for the three option checkboxes that refresh rates. The label sits on the
    /// left, and the async handler is wrapped so the component re-renders after it finishes.
    /// </summary>
    private void AddOptionCheckBox(RenderTreeBuilder builder, int sequence, bool value, Expression<Func<bool>> field, Func<bool, Task> changed, string caption)
    {
        builder.OpenComponent<DxCheckBox<bool>>(sequence);
        builder.AddAttribute(1, "CssClass", "pt-2");
        builder.AddAttribute(2, "LabelPosition", LabelPosition.Left);
        builder.AddAttribute(3, "Checked", value);
        builder.AddAttribute(4, "CheckedExpression", field);
        builder.AddAttribute(5, "CheckedChanged", EventCallback.Factory.Create<bool>(this, changed));
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(content => content.AddMarkupContent(0, "<b class=\"me-2\">" + caption + "</b>")));
        builder.CloseComponent();
    }

    /// <summary>
    /// The region gives each call its own sequence space, so one row can hold several inputs built
    /// with the same inner numbers. Each input is followed by its validation message.
    /// </summary>
    private void AddNumberInput(RenderTreeBuilder builder, int sequence, decimal? value, Action<decimal?> setter, Expression<Func<decimal?>> field)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<InputNumber<decimal?>>(0);
        builder.AddAttribute(1, "class", "form-control");
        builder.AddAttribute(2, "Value", value);
        builder.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, setter));
        builder.AddAttribute(4, "ValueExpression", field);
        builder.CloseComponent();
        AddValidationMessage(builder, 5, field);
        builder.CloseRegion();
    }

    private void AddTextInput(RenderTreeBuilder builder, int sequence, string value, Action<string> setter, Expression<Func<string>> field)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<InputText>(0);
        builder.AddAttribute(1, "class", "form-control");
        builder.AddAttribute(2, "Value", value);
        builder.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<string>(this, setter));
        builder.AddAttribute(4, "ValueExpression", field);
        builder.CloseComponent();
        AddValidationMessage(builder, 5, field);
        builder.CloseRegion();
    }

    /// <summary>
    /// Generic over the field type so one helper serves string, bool, decimal? and rate fields
    /// alike.
    /// </summary>
    private static void AddValidationMessage<TValue>(RenderTreeBuilder builder, int sequence, Expression<Func<TValue>> field)
    {
        builder.OpenComponent<ValidationMessage<TValue>>(sequence);
        builder.AddAttribute(1, "For", field);
        builder.CloseComponent();
    }

    /// <summary>
    /// Edit-box view of the selected rate. Nothing renders while no rate is selected, and the cost
    /// sits outside the growing details block so it aligns to the right.
    /// </summary>
    private static void BuildSelectedServiceTemplate(RenderTreeBuilder builder, RateEstimateResponse service)
    {
        if (service == null)
            return;

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "flex-grow-1 align-self-center");
        AddCarrierLogo(builder, 2, service.Carrier);
        AddServiceBadges(builder, 3, service);
        AddServiceDescription(builder, 4, service, false);
        AddCubicTier(builder, 5, service);
        AddEstimatedDelivery(builder, 6, service);
        builder.CloseElement();

        AddServiceCost(builder, 7, service);
    }

    /// <summary>
    /// List-item view of each rate, with the logo in a fixed 32px column. The zone line appears
    /// only when Zone is not 0.
    /// </summary>
    private static void BuildServiceItemTemplate(RenderTreeBuilder builder, RateEstimateResponse service)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex justify-content-center align-items-baseline p-2");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "me-2");
        builder.AddAttribute(4, "style", "width: 32px;");
        AddCarrierLogo(builder, 5, service.Carrier);
        builder.CloseElement();

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "flex-grow-1");
        AddServiceBadges(builder, 8, service);
        AddServiceDescription(builder, 9, service, true);
        AddCubicTier(builder, 10, service);
        if (service.Zone != 0)
        {
            builder.OpenElement(11, "span");
            builder.AddContent(12, "Zone ");
            builder.AddContent(13, service.Zone);
            builder.CloseElement();
            builder.AddMarkupContent(14, "<br>");
        }
        AddEstimatedDelivery(builder, 15, service);
        builder.CloseElement();

        AddServiceCost(builder, 16, service);
        builder.CloseElement();
    }

    /// <summary>
    /// Only the three known carrier codes get a logo; any other code renders nothing.
    /// </summary>
    private static void AddCarrierLogo(RenderTreeBuilder builder, int sequence, string carrier)
    {
        builder.OpenRegion(sequence);
        if (carrier == "UPS")
            builder.AddMarkupContent(0, "<img style=\"height: 34px;\" class=\"d-inline me-2\" alt=\"ups\" src=\"/images/ups.svg\">");
        else if (carrier == "USPS")
            builder.AddMarkupContent(1, "<img class=\"d-inline me-2\" alt=\"usps\" src=\"/images/usps.svg\">");
        else if (carrier == "FEDEX")
            builder.AddMarkupContent(2, "<img style=\"width: 34px;\" class=\"d-inline me-2\" alt=\"fedex\" src=\"/images/fedex.svg\">");
        builder.CloseRegion();
    }

    private static void AddServiceBadges(RenderTreeBuilder builder, int sequence, RateEstimateResponse service)
    {
        builder.OpenRegion(sequence);
        if (service.IsCheapest)
            builder.AddMarkupContent(0, "<span class=\"badge bg-success text-white py-2 me-2\">CHEAPEST</span>");
        if (service.IsFastest)
            builder.AddMarkupContent(1, "<span class=\"badge bg-primary text-white py-2 me-2\">FASTEST</span>");
        builder.CloseRegion();
    }

    /// <summary>
    /// The line break is added only when lineBreak is true, as in the list view, and a description
    /// was written. An unknown carrier therefore adds no empty line. USPS entries with RateType
    /// CUBIC get a Cubic suffix.
    /// </summary>
    private static void AddServiceDescription(RenderTreeBuilder builder, int sequence, RateEstimateResponse service, bool lineBreak)
    {
        builder.OpenRegion(sequence);

        var described = true;
        if (service.Carrier == "UPS")
        {
            builder.OpenElement(0, "span");
            builder.AddAttribute(1, "class", "me-2");
            builder.AddContent(2, service.Carrier);
            builder.AddContent(3, " ");
            builder.AddContent(4, service.ServiceTypeDescription);
            builder.CloseElement();
        }
        else if (service.Carrier == "USPS")
        {
            builder.OpenElement(5, "span");
            builder.AddAttribute(6, "class", "me-2");
            builder.AddContent(7, "USPS ");
            builder.AddContent(8, service.ServiceTypeDescription);
            builder.AddContent(9, " ");
            builder.AddContent(10, service.RateType == "CUBIC" ? "Cubic" : "");
            builder.CloseElement();
        }
        else if (service.Carrier == "FEDEX")
        {
            builder.OpenElement(11, "span");
            builder.AddAttribute(12, "class", "me-2");
            builder.AddContent(13, service.ServiceTypeDescription);
            builder.CloseElement();
        }
        else
        {
            described = false;
        }

        if (lineBreak && described)
            builder.AddMarkupContent(14, "<br>");

        builder.CloseRegion();
    }

    /// <summary>
    /// Shown only for CUBIC rates. For example, tier 3 prints "Cubic Tier 3," followed by a
    /// non-breaking space, and a null tier prints just the label.
    /// </summary>
    private static void AddCubicTier(RenderTreeBuilder builder, int sequence, RateEstimateResponse service)
    {
        builder.OpenRegion(sequence);
        if (service.RateType == "CUBIC")
        {
            builder.OpenElement(0, "span");
            builder.AddContent(1, "Cubic Tier ");
            builder.AddContent(2, service.UspsCubicTier?.ToString("##"));
            builder.AddContent(3, ",\u00A0");
            builder.CloseElement();
        }
        builder.CloseRegion();
    }

    /// <summary>
    /// A null delivery date becomes DateTime.MinValue and renders nothing. Otherwise it shows the
    /// weekday abbreviation, month/day and a 12-hour time.
    /// </summary>
    private static void AddEstimatedDelivery(RenderTreeBuilder builder, int sequence, RateEstimateResponse service)
    {
        builder.OpenRegion(sequence);
        var estimatedDelivery = service.EstimatedDelivery.GetValueOrDefault();
        if (estimatedDelivery != DateTime.MinValue)
        {
            builder.OpenElement(0, "b");
            builder.AddContent(1, "Estimated delivery ");
            builder.AddContent(2, estimatedDelivery.ToString("ddd MM/dd"));
            builder.AddContent(3, " by ");
            builder.AddContent(4, estimatedDelivery.ToString("hh:mm tt"));
            builder.AddContent(5, " if shipped today");
            builder.CloseElement();
        }
        builder.CloseRegion();
    }

    /// <summary>
    /// Formats the cost as currency for the current culture, so the symbol and separators follow
    /// the browser's culture settings.
    /// </summary>
    private static void AddServiceCost(RenderTreeBuilder builder, int sequence, RateEstimateResponse service)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "me-2 align-self-center");
        builder.OpenElement(2, "span");
        builder.AddAttribute(3, "class", "h5");
        builder.OpenElement(4, "b");
        builder.AddContent(5, service?.Cost.ToString("c"));
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    #endregion Rendering
}

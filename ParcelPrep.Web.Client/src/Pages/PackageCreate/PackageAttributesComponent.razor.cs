/*
 * Collects a package's weight, dimensions, container type, delivery flags, site and subclient into
 * the bound PackageAttributes model, and fetches rate estimates the user can pick from.
 * OnInitializedAsync registers the component with the scale manager, loads container types,
 * resolves site and subclient from the user's claims and session storage, and, when a service type
 * is already set, refreshes estimates and reselects the matching one. OnParametersSet creates one
 * EditContext over PackageAttributes; its field changes and the checkbox handlers call
 * RefreshEstimates. RefreshEstimates rebuilds the request in CanSubmitRateShoppingRequest and
 * calls the rate service only when that check passes. The Active parameter expands or collapses
 * the card, and the footer summarizes carrier, service and container once a carrier is chosen.
 */
#nullable disable
using DevExpress.Blazor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using ParcelPrep.Web.Client.Extensions;
using ParcelPrep.Web.Client.Internal;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.RateEstimates;
using ParcelPrep.Web.Shared;
using ParcelPrep.Web.Shared.Models;
using ParcelPrep.Web.Shared.Utility;
using System.Text;
using DaldeZoCore.Common.Utilities;
using static DaldeZoCore.ParcelPrepExtensions.Constants;

namespace ParcelPrep.Web.Client.Pages.PackageCreate
{
    public partial class PackageAttributesComponent : ComponentBase
    {
        [Inject]
        private IJSRuntime _jSRuntime { get; set; }
        [Inject]
        private CoreClient _coreClient { get; set; }
        [Inject]
        private ServiceTypesClient _serviceTypesClient { get; set; }
        [Inject]
        private RateEstimateClient _rateEstimateClient { get; set; }
        [Inject]
        private PackageContainerTypeClient _packageContainerTypeClient { get; set; }
        /// <summary>
        /// When supplied, this manager gets a back-reference to the component during
        /// initialization; ScaleStateHasChanged is the internal entry point through which a weight
        /// can be pushed in.
        /// </summary>
        [Parameter]
        public PostalScaleManager PostalScaleManager { get; set; }

        [Parameter]
        public FromShippingAddress FromAddress { get; set; }

        [Parameter]
        public ToShippingAddress ToAddress { get; set; }

        /// <summary>
        /// The model that the EditContext wraps and that every handler writes to directly; it is
        /// dereferenced in OnInitializedAsync, so it must be set before the component initializes.
        /// </summary>
        [Parameter]
        public Domain.Models.PackageAttributes PackageAttributes { get; set; }

        [Parameter]
        public EventCallback EditPackageAttributes { get; set; }
        [Parameter]
        public EventCallback Invalidate { get; set; }

        [Parameter]
        public string CardTitle { get; set; }

        /// <summary>
        /// Drives Expand or Collapse on each parameter update and gates focusing the select after
        /// render.
        /// </summary>
        [Parameter]
        public bool Active { get; set; }

        /// <summary>
        /// Validation runs after a render only while Active, when this is non-null and
        /// _forceReRender is set; the flag is then cleared so it runs once.
        /// </summary>
        [Parameter]
        public bool? Valid { get; set; }

        public bool IsManualWeight { get; set; }

        // Our selection lists
        private List<SelectItemVM> _packageTypes = new List<SelectItemVM>();
        private IEnumerable<SelectItemVM> _serviceTypes = new List<SelectItemVM>();
        private IEnumerable<SelectItemVM> _carriers = DisplayModelUtility.GetCarriers(false);
        private IEnumerable<SelectItemVM> _categories = new List<SelectItemVM>();

        // Control rendering
        private bool _showCardHeader;
        private bool _showCardBody;
        private bool _showCardFooter;

        /// <summary>
        /// Cleared for SOFT_PACK, whose height is forced to 0 in OnPackageContainerTypeChange.
        /// </summary>
        private bool _showHeight = true;

        /// <summary>
        /// Mirror of the selected subclient; HandleValidSubmit copies it back into the model.
        /// </summary>
        private string _clientConsolidationFacility;

        // Internal Form
        private EditContext _editContext;

        private string _footerDisplay = string.Empty;

        private Microsoft.AspNetCore.Components.Forms.InputSelect<string> _inputSelect;

        /// <summary>
        /// Estimates offered to the user; replaced by an empty list when the request is incomplete,
        /// but left as it was when the service call does not succeed.
        /// </summary>
        private List<RateEstimateResponse> rateEstimateResponse = new List<RateEstimateResponse>();
        /// <summary>
        /// Replaced by a new instance on every CanSubmitRateShoppingRequest call, and
        /// RefreshEstimates sends that latest instance; formContext keeps wrapping the instance
        /// created with the component.
        /// </summary>
        private SingleRateEstimateRequest singleRateEstimateRequest = new SingleRateEstimateRequest();

        /// <summary>
        /// Starts true, so the first render while Active moves focus to the select.
        /// </summary>
        private bool _shouldSetFocus;
        /// <summary>
        /// Fallback site used in the request when the model's SiteName is null.
        /// </summary>
        private string _siteName;
        private bool _isFlatRatePackage;

        // Sub client & Site Selection Store
        private List<SelectItemVM> _sites = new List<SelectItemVM>();

        private List<SelectItemVM> _subClients = new List<SelectItemVM>();

        // Force Rerender

        private bool _forceReRender;
        protected bool IsOpen;

        [Inject]
        private SessionStorageAccessor _sessionStorageAccessor { get; set; }

        [Inject] private IAuthorizationService _authorizationService { get; set; }

        [Inject] private IAuthenticationManager _authenticationManager { get; set; }

        /// <summary>
        /// Both flags come from claims in LoadSubclientAndSite; loadingService is true only while a
        /// rate request is awaiting.
        /// </summary>
        private bool showSubClientSelection;
        private bool showSiteSelection;
        private bool loadingService;

        /// <summary>
        /// PackageAttributes is not assigned yet at construction, so the EditContext is built later
        /// in OnParametersSet.
        /// </summary>
        public PackageAttributesComponent()
        {
            _editContext = null;
            _inputSelect = new Microsoft.AspNetCore.Components.Forms.InputSelect<string>();
            _shouldSetFocus = true;
            formContext = new EditContext(singleRateEstimateRequest);
        }

        
        protected override async Task OnInitializedAsync()
        {
            if (PostalScaleManager != null)
            {
                PostalScaleManager.PackageAttributesComponent = this;
            }

            // Container types are requested with fixed carrier and service arguments, whatever the
            // package's carrier is.
            _packageTypes = await _packageContainerTypeClient.GetPackageContainerTypes("USPS", "PRIORITY_MAIL");

            // Must run before RefreshEstimates, because it writes the subclient and site that the
            // rate request requires.
            await LoadSubclientAndSite();

            if (PackageAttributes.ServiceType.HasValue())
            {
                await RefreshEstimates();

                // RefreshEstimates clears SelectedRateEstimate, so the estimate matching the
                // preset service type is looked up and chosen again; if none matches,
                // ChooseService leaves the model unchanged.
                var e = rateEstimateResponse?.Where(x => x.ServiceType == PackageAttributes.ServiceType).FirstOrDefault();
                await ChooseService(e);
            }
        }

        /// <summary>
        /// Writes the weight straight to the model, which does not raise the EditContext's
        /// OnFieldChanged, so estimates are not refreshed by this path.
        /// </summary>
        internal void ScaleStateHasChanged(decimal weight)
        {
            PackageAttributes.Weight = weight;
            StateHasChanged();
        }

        /// <summary>
        /// async void because the OnFieldChanged event has a void signature; exceptions here are
        /// not returned to a caller.
        /// </summary>
        private async void editContext_OnFieldChanged(object sender, FieldChangedEventArgs e)
        {
            // Only changes to these fields re-fetch estimates; other fields, such as IsOrmd, can
            // clear the list below without triggering a new request.
            var refreshFields = new List<string>()
                        {
                "SignatureRequired",
                "HeightMeasurement",
                "LengthMeasurement",
                "WidthMeasurement",
                "PackageContainerType",
                "Weight",
                "ToZip5",
                        };

            // The check also rebuilds the request. An incomplete request, or a change to IsOrmd or
            // SignatureRequired, drops the current estimates and selection so a stale rate cannot
            // stay selected.
            if (!await CanSubmitRateShoppingRequest() || e.FieldIdentifier.FieldName == "IsOrmd"
               || e.FieldIdentifier.FieldName == "SignatureRequired")
            {
                rateEstimateResponse = new List<RateEstimateResponse>();
                PackageAttributes.SelectedRateEstimate = null;
            }

            // RefreshEstimates nulls SelectedRateEstimate, so a change to that field must not lead
            // into it.
            if (e.FieldIdentifier.FieldName != "SelectedRateEstimate")
            {
                if (refreshFields.Contains(e.FieldIdentifier.FieldName))
                {
                    await RefreshEstimates();
                }
            }
        }

        /// <summary>
        /// Copies carrier, service type and container from the picked estimate; the processing
        /// category is derived from that container and carrier. A null selection changes nothing.
        /// </summary>
        private async Task ChooseService(RateEstimateResponse selection)
        {
            if (selection == null)
            {
                return;
            }

            PackageAttributes.SelectedRateEstimate = selection;
            PackageAttributes.ServiceType = selection.ServiceType;
            PackageAttributes.Carrier = selection.Carrier;
            PackageAttributes.PackageContainerType = selection.PackageContainerType;
            PackageAttributes.ProcessingCategory =
                InterfaceUtility.GetProcessingCategory(PackageAttributes.PackageContainerType, selection.Carrier);
        }

        /// <summary>
        /// These handlers set the model property directly, which raises no field change, so each
        /// one calls RefreshEstimates itself; the address and the model are both kept in step.
        /// </summary>
        private async Task ToIsResidentialCheckBoxChanged(bool value)
        {
            ToAddress.ToIsResidential = value;
            PackageAttributes.ToIsResidential = value;

            await RefreshEstimates();
        }

        private async Task ToIsPoBoxCheckBoxChanged(bool value)
        {
            ToAddress.ToIsPoBox = value;
            PackageAttributes.ToIsPoBox = value;

            await RefreshEstimates();
        }

        private async Task ToIsOrmdCheckBoxChanged(bool value)
        {
            ToAddress.ToIsOrmd = value;
            PackageAttributes.IsOrmd = value;

            await RefreshEstimates();
        }

        /// <summary>
        /// Builds the request from the model and addresses, with SiteName falling back to
        /// _siteName. It passes when the five location strings are non-empty, height is at least 0,
        /// length and width are at least 0.01, a container type is set and weight is above 0. Null
        /// dimensions compare false, so they fail. Example: a SOFT_PACK with height 0, length 10,
        /// width 8 and weight 12 passes, while length 0 fails.
        /// </summary>
        private async Task<bool> CanSubmitRateShoppingRequest()
        {
            var currentUser = await _authenticationManager.CurrentUser();

            singleRateEstimateRequest = new SingleRateEstimateRequest
            {
                ClientConsolidationFacility = PackageAttributes.ClientConsolidationFacility,
                SiteName = PackageAttributes.SiteName ?? _siteName,
                FromState = FromAddress.FromState,
                FromZip5 = FromAddress.FromZip5,
                ToZip5 = ToAddress.ToZip5,
                Height = PackageAttributes.HeightMeasurement,
                Width = PackageAttributes.WidthMeasurement,
                Length = PackageAttributes.LengthMeasurement,
                PackageContainerType = PackageAttributes.PackageContainerType,
                WeightInOunces = PackageAttributes.Weight,
                UseOriginBin = true,
                IsOrmd = PackageAttributes.IsOrmd,
                SignatureRequired = PackageAttributes.SignatureRequired,
                ToIsResidential = PackageAttributes.ToIsResidential,
                ToIsPoBox = PackageAttributes.ToIsPoBox,
                UserAssignedSubClient = currentUser.Claims.GetCurrentUserSubClientName()
            };


            return
                singleRateEstimateRequest.ClientConsolidationFacility.HasValue() &&
                singleRateEstimateRequest.SiteName.HasValue() &&
                singleRateEstimateRequest.FromState.HasValue() &&
                singleRateEstimateRequest.FromZip5.HasValue() &&
                singleRateEstimateRequest.ToZip5.HasValue() &&

                PackageAttributes.HeightMeasurement >= 0 &&
                PackageAttributes.LengthMeasurement >= 0.01m &&
                PackageAttributes.WidthMeasurement >= 0.01m &&
                PackageAttributes.PackageContainerType.HasValue() &&
                PackageAttributes.Weight > 0;
        }

        private EditContext formContext;

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (Active)
            {
                if (Valid != null && _forceReRender)
                {
                    _editContext.Validate();
                    _forceReRender = false;
                }
            }

            if (Active && _shouldSetFocus)
            {
                // When the select has no rendered element, focus is skipped, but the flag is still
                // cleared, so focus is attempted once per expand.
                if (_inputSelect.Element != null)
                {
                    await _inputSelect.Element.Value.FocusAsync();
                }

                _shouldSetFocus = false;
            }
        }

        /// <summary>
        /// async void, so Collapse's await finishes after the framework has moved on. The
        /// EditContext and its handler are created once; after ClearEditContext the next parameter
        /// update builds and subscribes a fresh one.
        /// </summary>
        protected override async void OnParametersSet()
        {
            if (_editContext == null)
            {
                _editContext = new EditContext(PackageAttributes);
                _editContext.OnFieldChanged += editContext_OnFieldChanged;
            }

            if (Active)
            {
                Expand();
            }
            else
            {
                await Collapse();
            }
        }

       
        /// <summary>
        /// The selection is cleared first, so any refresh requires the user to choose a service
        /// again. An incomplete request empties the list without calling the service.
        /// </summary>
        public async Task RefreshEstimates()
        {
            PackageAttributes.SelectedRateEstimate = null;

            if (await CanSubmitRateShoppingRequest())
            {
                loadingService = true;
                var result = await _rateEstimateClient.SingleRateRequest(singleRateEstimateRequest);
                if (result.Succeeded)
                {
                    // On success the list is replaced; if the call does not succeed, the previous
                    // estimates remain.
                    rateEstimateResponse = result?.Data.RateEstimates;
                }

                loadingService = false;
            }
            else
            {
                rateEstimateResponse = new List<RateEstimateResponse>();
            }

            StateHasChanged();
        }

        private async Task HandleValidSubmit()
        {
            PackageAttributes.ClientConsolidationFacility = _clientConsolidationFacility;
        }

        /// <summary>
        /// With subclient selection enabled, sites are loaded for the client, and the site either
        /// comes from the cached SITENAME (when site selection is enabled as well) or is fixed to
        /// the user's own site. A cached SUBCLIENT is then restored. Without subclient selection,
        /// site and subclient come from the claims.
        /// </summary>
        public async Task LoadSubclientAndSite()
        {
            var user = await _authenticationManager.CurrentUser();
            IEnumerable<System.Security.Claims.Claim> claims = user.Claims;
            var currentSubClient = user.Claims.GetCurrentUserSubClientName();
            var currentSite = user.Claims.GetCurrentUserSiteName();

            showSubClientSelection = claims.ShowSubClientSelection();
            showSiteSelection = claims.ShowSiteSelection();

            if (showSubClientSelection)
            {
                _sites = await _coreClient.GetSites(user.Claims.GetCurrentUserClientName());

                if (showSiteSelection)
                {
                    // With no cached site, the subclient list stays empty and SiteName is not set
                    // here.
                    var cachedSite = await _sessionStorageAccessor.GetValueAsync<string>("SITENAME");
                    if (!String.IsNullOrEmpty(cachedSite))
                    {
                        _subClients = await _coreClient.GetSubclients(cachedSite);
                        _siteName = cachedSite;
                        PackageAttributes.SiteName = cachedSite;
                    }
                }
                else
                {
                    PackageAttributes.SiteDescription = _sites.GetDisplayValueForDropDown(currentSite);
                    PackageAttributes.SiteName = currentSite;
                    _subClients = await _coreClient.GetSubclients(currentSite);
                }

                var cachedSubClient = await _sessionStorageAccessor.GetValueAsync<string>("SUBCLIENT");
                if (!String.IsNullOrEmpty(cachedSubClient))
                {
                    PackageAttributes.ClientConsolidationFacility = cachedSubClient;
                    _clientConsolidationFacility = cachedSubClient;

                    // The description is looked up with the cached value assigned just above.
                    PackageAttributes.SubClientDescription = _subClients.GetDisplayValueForDropDown(cachedSubClient);
                }
            }
            else
            {
                // Both descriptions are resolved from the freshly loaded lists before the matching
                // codes are stored in the model.
                _sites = await _coreClient.GetSites(user.Claims.GetCurrentUserClientName());
                _subClients = await _coreClient.GetSubclients(currentSite);
                _clientConsolidationFacility = currentSubClient;
                _siteName = currentSite;

                PackageAttributes.SiteDescription = _sites.GetDisplayValueForDropDown(currentSite);
                PackageAttributes.SubClientDescription = _subClients.GetDisplayValueForDropDown(currentSubClient);
                PackageAttributes.ClientConsolidationFacility = currentSubClient;
                PackageAttributes.SiteName = currentSite;
            }
        }

        public void ClearFooterDisplay()
        {
            _footerDisplay = string.Empty;
        }

        public async Task SetFooterDisplay()
        {
            _footerDisplay = await GetFooterDisplay();
        }

        public Domain.Models.PackageAttributes GetCurrentModel()
        {
            return PackageAttributes;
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
        /// Focus is requested only when the body was hidden, so repeated parameter updates while
        /// open do not steal focus.
        /// </summary>
        private async void Expand()
        {
            // Focus goes to the first field when the card opens, not on each parameter update
            // while it is open.
            _shouldSetFocus |= !_showCardBody;
            _showCardHeader = true;
            _showCardBody = true;
            _showCardFooter = true;

            _footerDisplay = await GetFooterDisplay();
        }

        /// <summary>
        /// The footer stays visible while collapsed, so the carrier, service and container summary
        /// still shows.
        /// </summary>
        private async Task Collapse()
        {
            _showCardHeader = false;
            _showCardBody = false;
            _showCardFooter = true;

            _footerDisplay = await GetFooterDisplay();
        }

        /// <summary>
        /// An empty value removes the cached site and clears the subclient list; any site change
        /// then resets the subclient to empty through OnSubclientChanged, which also removes the
        /// cached SUBCLIENT.
        /// </summary>
        private async Task OnSiteChanged(string value)
        {
            _siteName = value;
            PackageAttributes.SiteName = _siteName;

            if (_siteName.HasNoValue())
            {
                await _sessionStorageAccessor.RemoveAsync("SITENAME");
                _subClients = new List<SelectItemVM>();
            }
            else
            {
                await _sessionStorageAccessor.SetValueAsync("SITENAME", _siteName);

                _subClients = await _coreClient.GetSubclients(value);
            }

            await OnSubclientChanged(string.Empty);
        }

        /// <summary>
        /// A non-empty value is cached in session storage under SUBCLIENT so LoadSubclientAndSite
        /// can restore it; an empty value removes it.
        /// </summary>
        private async Task OnSubclientChanged(string value)
        {
            PackageAttributes.ClientConsolidationFacility = value;

            if (PackageAttributes.ClientConsolidationFacility.HasNoValue())
            {
                await _sessionStorageAccessor.RemoveAsync("SUBCLIENT");
            }
            else
            {
                await _sessionStorageAccessor.SetValueAsync("SUBCLIENT", PackageAttributes.ClientConsolidationFacility);
            }

            _clientConsolidationFacility = PackageAttributes.ClientConsolidationFacility;
        }

        /// <summary>
        /// Writes go straight to the model, not through the EditContext. Flat-rate types get 1 by 1
        /// by 1 dimensions, and leaving a flat-rate type resets them to null so the user must enter
        /// real sizes.
        /// </summary>
        private async Task OnPackageContainerTypeChange(string value)
        {
            const int flatRateDimension = 1;
            var previousValue = PackageAttributes.PackageContainerType;
            PackageAttributes.PackageContainerType = value;
            _isFlatRatePackage = PackageContainerTypeConstants.IsPackageContainerTypeFlatRate(value);

            if (_isFlatRatePackage)
            {
                PackageAttributes.HeightMeasurement = flatRateDimension;
                PackageAttributes.WidthMeasurement = flatRateDimension;
                PackageAttributes.LengthMeasurement = flatRateDimension;
            }
            else if (PackageContainerTypeConstants.IsPackageContainerTypeFlatRate(previousValue))
            {
                //they changed from flat rate to something else so tehir sizse might have been 1,1,1 before
                //so we need to reset them
                PackageAttributes.HeightMeasurement = null;
                PackageAttributes.WidthMeasurement = null;
                PackageAttributes.LengthMeasurement = null;
            }


            // SOFT_PACK hides height and sets it to 0, which satisfies the height check. For any
            // other type a 0 height becomes null: switching from SOFT_PACK to a box leaves height
            // null, so the rate request fails until a height is entered.
            if (value == "SOFT_PACK")
            {
                _showHeight = false;
                PackageAttributes.HeightMeasurement = 0;
            }
            else
            {
                PackageAttributes.HeightMeasurement = PackageAttributes.HeightMeasurement == 0 ? null : PackageAttributes.HeightMeasurement;
                _showHeight = true;
            }
        }

        /// <summary>
        /// Produces an empty string when no carrier is set; otherwise the container type's display
        /// value is fetched from the service. The result is stored in _footerDisplay as well as
        /// returned.
        /// </summary>
        private async Task<string> GetFooterDisplay()
        {
            var sb = new StringBuilder();

            if (PackageAttributes.Carrier.HasValue())
            {
                var packageDiplay = await _packageContainerTypeClient.GetPackageContainerTypeValue(PackageAttributes.PackageContainerType);
                sb.Append($"{PackageAttributes.Carrier}, {PackageAttributes.ServiceTypeDisplay}, {packageDiplay}");
            }

            _footerDisplay = sb.ToString();
            return _footerDisplay;
        }
    }
}

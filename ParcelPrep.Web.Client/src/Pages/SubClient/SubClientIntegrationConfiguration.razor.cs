/*
 * Lets a user view and edit one sub-client's integration configuration: two field mappings,
 * filters by customer account, job method, production location and look-back days, and one
 * shipping-cost setting. The UI is built in code through BuildRenderTree rather than markup. On
 * the first parameter set, OnParametersSetAsync loads the base URL, the "Psv" connections and the
 * configuration view model, then fills the pick lists and preselects values from the stored
 * filters. Most controls write straight into integrationConfigurationVM through change handlers.
 * The look-back spin edit and the customer grid only update fields, and OnValidSubmit copies those
 * into filters before sending the whole view model back. Every handler dereferences
 * integrationConfigurationVM, so the configuration must be loaded before any of them runs.
 */
using DevExpress.Blazor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using ParcelPrep.Web.Client.Internal;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.IntegrationConfiguration;
using ParcelPrep.Web.Domain.Models.OrderIntegrations;
using ParcelPrep.Web.Shared;
using System.Data;
using System.Linq.Expressions;
using System.Net.Http.Json;
using System.Security.Claims;
using System.Text.Json;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Common.Utilities;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

namespace ParcelPrep.Web.Client.Pages.SubClient;

/// <summary>
/// Dialog body component whose state lives in private fields and in the loaded configuration view
/// model, which is edited in place and saved as a whole.
/// </summary>
public class SubClientIntegrationConfiguration : ComponentBase
{
    /// <summary>
    /// Lower bound passed to the look-back spin edit as MinValue.
    /// </summary>
    private const int minLookBackDays = 1;
    /// <summary>
    /// Upper bound for the spin edit, and also the default used when the stored LookBackDays filter
    /// is missing or does not parse as an integer.
    /// </summary>
    private const int maxLookBackDays = 30;
    
    #region Injected services

    /// <summary>
    /// Supplies the base URL, loads the configuration, and saves it on submit.
    /// </summary>
    [Inject]
    private IntegrationConfigurationClient integrationConfigurationClient { get; set; } = null!;

    /// <summary>
    /// Source of the sub-client's integration connections, which are reduced to the "Psv" ones.
    /// </summary>
    [Inject]
    private Internal.IntegrationManager integrationManager { get; set; } = null!;
    
    /// <summary>
    /// Fetches account names for the customer grid and production locations for the locations
    /// drop-down.
    /// </summary>
    [Inject]
    private OrderIntegrationsClient orderIntegrationsClient { get; set; } = null!;

    /// <summary>
    /// Reports the outcome of a save to the user.
    /// </summary>
    [Inject]
    private ToastService toastService { get; set; } = null!;

    [Inject]
    private SessionStorageAccessor _sessionStorageAccessor { get; set; } = null!;

    [Inject]
    private IAuthorizationService _authorizationService { get; set; } = null!;

    [Inject]
    private IAuthenticationManager _authenticationManager { get; set; } = null!;

    #endregion

    #region Dialog

    /// <summary>
    /// Optional host dialog. Cancel closes it through SubmitModal when it is present, and nothing
    /// happens to it when it is absent.
    /// </summary>
    [CascadingParameter]
    private Core.DialogBase? Dialog { get; set; }

    #endregion

    #region Props

    /// <summary>
    /// Key for every service call on this page: base URL, connections, configuration and account
    /// names.
    /// </summary>
    [Parameter]
    public string SubClientName { get; set; } = null!;
    
    /// <summary>
    /// Selects which integration is loaded and saved. Account names and production locations are
    /// only fetched for PrintSmithVisionIntegration, and any other type leaves both lists empty.
    /// </summary>
    [Parameter]
    public DaldeZoCore.ParcelPrepExtensions.Models.Integration.IntegrationType IntegrationType { get; set; }

    /// <summary>
    /// Raised after the dialog has been closed by Cancel.
    /// </summary>
    [Parameter]
    public EventCallback OnCancel { get; set; }

    /// <summary>
    /// Raised only after a successful save, before the success toast is shown.
    /// </summary>
    [Parameter]
    public EventCallback OnSave { get; set; }

    #endregion

    #region Private properties

    /// <summary>
    /// Null means the base URL has not been fetched yet. It is fetched once and later passed to the
    /// production-location lookup.
    /// </summary>
    private string? baseUrl { get; set; }
    
    private string customerReferenceNumber1 { get; set; } = string.Empty;
    
    private string customerReferenceNumber2 { get; set; } = string.Empty;

    /// <summary>
    /// Shown in red at the top of the form.
    /// </summary>
    private string ErrorMessage { get; set; } = string.Empty;

    /// <summary>
    /// Options for both customer-reference selects. An item's Value is what ends up in a field
    /// mapping's SourceProperty, and its Text is what the user sees.
    /// </summary>
    private List<SelectItemVM> PsvSourceFieldMappingSelections { get; set; } = new();

    /// <summary>
    /// Rows of the customer grid. While it is empty, the first parameter set fetches it.
    /// </summary>
    private List<PsvAccountSyncVM> accountNames { get; set; } = new();

    /// <summary>
    /// Form model validated by the outer EditForm. It holds the two selected source fields shown in
    /// the reference selects.
    /// </summary>
    private IntegrationConfigurationEntryVM model { get; set; }  = new();

    /// <summary>
    /// Stays null until the first load, and OnParametersSetAsync relies on that null to run its
    /// one-time setup. Handlers mutate it in place, and it is the object sent on save.
    /// </summary>
    private IntegrationConfigurationVM integrationConfigurationVM { get; set; } = null!;
    
    /// <summary>
    /// Connections of type "Psv" only. The first of them supplies the OAuth credentials for the
    /// production-location lookup.
    /// </summary>
    private List<IntegrationConnectionVM> integrationConnections = new();

    /// <summary>
    /// True while the configuration request is in flight, so a second parameter set does not start
    /// another load.
    /// </summary>
    private bool retrievingIntegrationConfiguration { get; set; }

    /// <summary>
    /// Grid selection, holding PsvAccountSyncVM objects. It is preselected from the Customer filter
    /// as new objects carrying only AccountName, and the grid's KeyFieldName is AccountName. It
    /// stays null until preselected or changed, and a null value leaves the Customer filter
    /// untouched at save.
    /// </summary>
    private IReadOnlyList<object> SelectedAccountNames { get; set; } = null!;

    /// <summary>
    /// Model for the inner EditForm that wraps the customer grid, so that form has its own edit
    /// context.
    /// </summary>
    private object stub { get; set; } = new();

    private object customerValue { get; set; } = null!;

    private IEnumerable<string> customerListBoxData { get; set; } = null!;

    private List<string> customerNames { get; set; } = new();

    private DxDropDownBox customerDropDownBox { get; set; } = new();

    /// <summary>
    /// Drives the loading panel that blocks the customer grid while account names are being
    /// fetched.
    /// </summary>
    private bool retrievingCustomerNames { get; set; }

    /// <summary>
    /// Bound two-way to the job-method drop-down's Value. JobMethodListBoxValuesChanged also sets
    /// Value on the component directly.
    /// </summary>
    private object jobMethodValue { get; set; } = null!;

    private IEnumerable<string> jobMethodListBoxData { get; set; } = null!;

    /// <summary>
    /// Items offered in the job-method list box. They come from the fixed GetJobMethods list.
    /// </summary>
    private List<string> jobMethods { get; set; } = new();

    /// <summary>
    /// Starts as a new instance and is replaced by the component reference captured during render.
    /// </summary>
    private DxDropDownBox jobMethodDropDownBox { get; set; } = new();

    private object productionLocationValue { get; set; } = null!;

    /// <summary>
    /// Bound two-way to the locations drop-down's Value.
    /// </summary>
    private IEnumerable<string> productionLocationListBoxData { get; set; } = null!;

    /// <summary>
    /// Items offered in the locations list box, fetched once per component for the "Psv"
    /// connection.
    /// </summary>
    private List<string> productionLocations { get; set; } = new();

    /// <summary>
    /// Starts as a new instance and is replaced by the component reference captured during render.
    /// </summary>
    private DxDropDownBox productionLocationDropDownBox { get; set; } = new();

    /// <summary>
    /// Prevents a second production-location fetch while one is awaiting.
    /// </summary>
    private bool retrievingProductionLocations { get; set; }

    /// <summary>
    /// Source of the value that SetOrderModifiedDateTime writes into the OrderModifiedDate filter.
    /// </summary>
    private DateTime? orderModifiedDateTimeValue { get; set; }

    private DateTime? orderCreatedDateTimeValue { get; set; }

    /// <summary>
    /// Checkbox state. It is re-read from the stored setting on every parameter set.
    /// </summary>
    private bool populateShippingCostWithPostage { get; set; }

    /// <summary>
    /// Spin-edit value. It is written to the LookBackDays filter only at submit.
    /// </summary>
    private int lookBackDays { get; set; }

    /// <summary>
    /// Open flags for the help flyouts. Each one is toggled by its info button and reset through
    /// the flyout's IsOpenChanged callback.
    /// </summary>
    private bool IsCustomerReferenceNumber1FlyoutOpen { get; set; }

    private bool IsCustomerReferenceNumber2FlyoutOpen { get; set; }

    private bool IsCustomerNamesFlyoutOpen { get; set; }

    private bool IsJobMethodsFlyoutOpen { get; set; }

    private bool IsProductionLocationsFlyoutOpen { get; set; }

    private bool IsOrderModifiedDateFlyoutOpen { get; set; }

    private bool IsLookBackDaysFlyoutOpen { get; set; }

    private bool IsPopulateShippingCostWithPostageFlyoutOpen { get; set; }

    #endregion

    /// <summary>
    /// Fills the reference-select options before the first parameter set and render.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        PsvSourceFieldMappingSelections = new()
        {
            new() {Value = "PONumber", Text = "PO Number"},
            new() {Value = "InvoiceNumber", Text = "Invoice Number"},
            new() {Value = "ResaleNumber", Text = "Resale Number"},
            new() {Value = "SpecialInstructions", Text = "Special Instructions"}
        };

        await base.OnInitializedAsync();
    }

    /// <summary>
    /// Runs on every parameter set. Everything inside the integrationConfigurationVM null check
    /// happens only on the first successful pass, but the shipping-cost flag at the end is
    /// refreshed every time.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        // The base URL is fetched once. The local variable shadows the field and is copied into
        // it.
        if (baseUrl == null)
        {
            string baseUrl = await integrationConfigurationClient.GetIntegrationBaseUrlForSubClient(SubClientName, IntegrationType);
            this.baseUrl = baseUrl;
        }

        // Gate for one-time setup. After GetIntegrationConfiguration, the view model is never null
        // again, even when the request failed.
        if (integrationConfigurationVM == null && !retrievingIntegrationConfiguration)
        {
            // Connections must be loaded before GetProductionLocations below, because that method
            // reads the first "Psv" connection.
            if (!integrationConnections.Any())
            {
                // GetIntegrationConnections also assigns the field itself, so this assignment
                // stores the same list again.
                List<IntegrationConnectionVM> integrationConnections = await GetIntegrationConnections();
                this.integrationConnections = integrationConnections;
            }
            
            // The configuration must be in place before SetFields and before the filter reads
            // below.
            await GetIntegrationConfiguration();
            SetFields();
            
            if (!accountNames.Any() && !retrievingCustomerNames)
            {
                // The flag is raised and a render requested before the await, so the loading panel
                // is visible while names are fetched.
                retrievingCustomerNames = true;
                StateHasChanged();
                
                List<PsvAccountSyncVM> accountNames = await GetCustomerNames(IntegrationType);
                this.accountNames = accountNames;
                
                // Values of the first Customer filter. The result is null when there is no such
                // filter, and then nothing is preselected.
                List<string>? accountNameStrings = integrationConfigurationVM?.Filters.Where(x => x.Filter == "Customer")?.FirstOrDefault()?.IntegrationFilterValues.Select(x => x.Value).ToList();
                if (accountNameStrings != null && accountNameStrings.Any())
                {
                    // For example, filter values "A" and "B" become two PsvAccountSyncVM objects
                    // whose AccountName is "A" and "B", boxed as objects for the grid's
                    // SelectedDataItems.
                    IEnumerable<PsvAccountSyncVM> customerNameVMs = accountNameStrings.Select(v => new PsvAccountSyncVM { AccountName = v });
                    List<object> selectedAccountNames = new();
                    selectedAccountNames.AddRange(customerNameVMs.Select(x => (object)x));
                    SelectedAccountNames = selectedAccountNames;
                }

                // Lowers the flag and re-renders so the loading panel hides and the grid shows the
                // names.
                retrievingCustomerNames = false;
                StateHasChanged();
            }

            if (!jobMethods.Any())
            {
                // The list is static, so it is not empty after this call and the block runs once.
                jobMethods = GetJobMethods();
                
                // Stored JobMethod filter values, or null when the filter is absent.
                List<string>? selectedJobMethods = integrationConfigurationVM?.Filters
                    .Where(x => x.Filter == "JobMethod")?
                    .FirstOrDefault()?
                    .IntegrationFilterValues
                    .Select(x => x.Value)
                    .ToList();

                if (selectedJobMethods != null && selectedJobMethods.Any())
                {
                    Console.WriteLine("Handle Job Methods Assignment");

                    // Routed through the list-box handler, which writes the same values back to
                    // the filter and sets them as the drop-down's displayed value.
                    JobMethodListBoxValuesChanged(selectedJobMethods, jobMethodDropDownBox);
                }
            }

            // Same once-only pattern as account names. This block does not request a render
            // itself.
            if (!productionLocations.Any() && !retrievingProductionLocations)
            {
                retrievingProductionLocations = true;
                
                List<string> productionLocations = await GetProductionLocations(IntegrationType);
                this.productionLocations = productionLocations;

                List<string>? selectedProductionLocations = integrationConfigurationVM?.Filters
                    .Where(x => x.Filter == "ProductionLocation")?
                    .FirstOrDefault()?
                    .IntegrationFilterValues
                    .Select(x => x.Value)
                    .ToList();

                if (selectedProductionLocations != null && selectedProductionLocations.Any())
                {
                    // Preselection goes through the same handler the list box uses, keeping the
                    // filter and the drop-down in step.
                    ProductionLocationListBoxValuesChanged(selectedProductionLocations, productionLocationDropDownBox);
                }

                retrievingProductionLocations = false;
            }

            // Only the first value of the LookBackDays filter is read.
            string? lookBackDaysString = integrationConfigurationVM?.Filters
                .Where(x => x.Filter == "LookBackDays")?
                .FirstOrDefault()?
                .IntegrationFilterValues?
                .FirstOrDefault()?
                .Value;
            
            // For example, "7" gives 7 days, while a missing filter, an empty string or "abc"
            // gives maxLookBackDays, which is 30.
            if (StringUtility.HasValue(lookBackDaysString) && int.TryParse(lookBackDaysString, out int lookBackDays))
            {
                this.lookBackDays = lookBackDays;
            }

            else
            {
                this.lookBackDays = maxLookBackDays;
            }
        }

        // Runs on every parameter set, outside the one-time block.
        SetPopulateShippingCostWithPostage();
    }

    #region Methods

    /// <summary>
    /// Loads the configuration and guarantees a non-null view model: a failed call, or a response
    /// marked unsuccessful, yields a fresh empty IntegrationConfigurationVM.
    /// </summary>
    private async Task GetIntegrationConfiguration()
    {
        retrievingIntegrationConfiguration = true;
        
        Result<GetIntegrationConfigurationResponse> result = await integrationConfigurationClient.GetIntegrationConfigurationForSubClient(SubClientName, IntegrationType);
        
        integrationConfigurationVM = result.Succeeded && result.Data.IsSuccessful ? result.Data.IntegrationConfiguration : new IntegrationConfigurationVM();

        var integrationSettings = integrationConfigurationVM.Settings;
        // The base URL comes from its own call, so the first "BaseUrl" entry is taken out of the
        // editable settings. Because the whole view model is saved later, that entry is not part
        // of the saved settings. Only the first match is removed.
        var BaseUrlSetting = integrationSettings.Where(s => s.Setting == "BaseUrl").FirstOrDefault();

        if(BaseUrlSetting != null)
        {
            integrationSettings.Remove(BaseUrlSetting);
        }

        retrievingIntegrationConfiguration = false;
    }
    
    /// <summary>
    /// Copies the two mapping sources into the form model. For example, a mapping with
    /// DestinationProperty "CustomerReferenceNumber1" and SourceProperty "PONumber" puts "PONumber"
    /// in the first select, and a missing mapping gives an empty string.
    /// </summary>
    private void SetFields()
    {
        model.CustomerReferenceNumber1Source = integrationConfigurationVM.FieldMappings.Where(fm => fm.DestinationProperty == "CustomerReferenceNumber1")?.FirstOrDefault()?.SourceProperty ?? string.Empty;
        model.CustomerReferenceNumber2Source = integrationConfigurationVM.FieldMappings.Where(fm => fm.DestinationProperty == "CustomerReferenceNumber2")?.FirstOrDefault()?.SourceProperty ?? string.Empty;
    }

    /// <summary>
    /// Updates both the form model and the matching field mapping. When the loaded configuration
    /// has no CustomerReferenceNumber1 mapping, only the model changes and nothing reaches the
    /// saved view model.
    /// </summary>
    private async void OnCustomerReference1Changed(string value)
    {
        model.CustomerReferenceNumber1Source = value;

        var mapping = integrationConfigurationVM.FieldMappings.Where(fm => fm.DestinationProperty == "CustomerReferenceNumber1").FirstOrDefault();
        if (mapping != null)
        {
            mapping.SourceProperty = model.CustomerReferenceNumber1Source;
        }
    }

    /// <summary>
    /// Same as the first reference handler, but for the CustomerReferenceNumber2 mapping.
    /// </summary>
    private async void OnCustomerReference2Changed(string value)
    {
        model.CustomerReferenceNumber2Source = value;

        var mapping = integrationConfigurationVM.FieldMappings.Where(fm => fm.DestinationProperty == "CustomerReferenceNumber2").FirstOrDefault();
        if (mapping != null)
        {
            mapping.SourceProperty = model.CustomerReferenceNumber2Source;
        }
    }

    /// <summary>
    /// Closes the host dialog first, then notifies the parent.
    /// </summary>
    private async Task Cancel()
    {
        Dialog?.SubmitModal();
        await OnCancel.InvokeAsync();
    }

    /// <summary>
    /// Runs only after the outer form passes validation. The spin edit and the grid write only to
    /// fields, so their values are copied into the filters before the save. All other controls have
    /// already written into the view model.
    /// </summary>
    private async Task OnValidSubmit()
    {
        SetLookBackDays();
        SetAccountNamesOnFilter(SelectedAccountNames);

        Result result = await integrationConfigurationClient.SetIntegrationConfigurationForSubClient(integrationConfigurationVM);

        // The parent is notified before the toast. On failure only an error toast appears, and
        // OnSave is not raised.
        if (result.Succeeded)
        {
            await OnSave.InvokeAsync();
            toastService.ShowSuccess("Saved integration configuration");
        }

        else
        {
            toastService.ShowError("Unable to save integration configuration");
        }
    }

    /// <summary>
    /// Returns account names only for PrintSmithVisionIntegration. Other types, and failed calls,
    /// give an empty list.
    /// </summary>
    private async Task<List<PsvAccountSyncVM>> GetCustomerNames(DaldeZoCore.ParcelPrepExtensions.Models.Integration.IntegrationType? type)
    {
        List<PsvAccountSyncVM> accountNames = new();

        if (type == DaldeZoCore.ParcelPrepExtensions.Models.Integration.IntegrationType.PrintSmithVisionIntegration)
        {
            Result<List<PsvAccountSyncVM>> result = await orderIntegrationsClient.GetAccountNames(DaldeZoCore.ParcelPrepExtensions.Models.Integration.IntegrationType.PrintSmithVisionIntegration, SubClientName);

            accountNames = result.Succeeded ? result.Data! : new();
        }

        return accountNames;
    }

    /// <summary>
    /// Needs the base URL and the OAuth client id and secret of the first "Psv" connection. Without
    /// such a connection, or when the call fails, the result is an empty list.
    /// </summary>
    private async Task<List<string>> GetProductionLocations(DaldeZoCore.ParcelPrepExtensions.Models.Integration.IntegrationType? type)
    {
        List<string> productionLocations = new();

        if (type == DaldeZoCore.ParcelPrepExtensions.Models.Integration.IntegrationType.PrintSmithVisionIntegration)
        {
            IntegrationConnectionVM? integrationConnection = integrationConnections
                .Where(i => i.Type == "Psv")
                .FirstOrDefault()
            ;

            if (integrationConnection == null)
            {
                return productionLocations;
            }

            Result<List<string>> result = await orderIntegrationsClient.GetProductionLocations(
                DaldeZoCore.ParcelPrepExtensions.Models.Integration.IntegrationType.PrintSmithVisionIntegration,
                baseUrl,
                integrationConnection!.OAuthClientId,
                integrationConnection!.OAuthSecret
            );
            
            productionLocations = result.Succeeded ? result.Data! : new();
        }
        
        return productionLocations;
    }
    
    /// <summary>
    /// Keeps only connections of type "Psv". A null result or a failed call gives an empty list. It
    /// sets the field and also returns it.
    /// </summary>
    private async Task<List<IntegrationConnectionVM>> GetIntegrationConnections()
    {
        IResult<List<IntegrationConnectionVM>> result = await integrationManager.GetConnections(SubClientName);

        integrationConnections = result != null && result.Succeeded
            ? result.Data!.Where(i => new List<string> { "Psv" }.Contains(i.Type)).ToList()
            : new()
        ;

        return integrationConnections;
    }

    /// <summary>
    /// Display text for a multi-value drop-down. For example, values "A" and "B" show as "A,B", and
    /// a value that is not a string sequence shows as an empty string.
    /// </summary>
    private string CustomerNamesQueryText(DropDownBoxQueryDisplayTextContext arg) {
        IEnumerable<string>? values = arg.Value as IEnumerable<string>;
        IEnumerable<string>? values_str = values?.Select(x => x);
        return values_str == null ? string.Empty : string.Join(",", values_str);
    }

    /// <summary>
    /// Replaces the Customer filter's values with the chosen strings, or with null when values is
    /// null. The drop-down value is set between BeginUpdate and EndUpdate so the component applies
    /// the change as one update.
    /// </summary>
    private void CustomerNameListBoxValuesChanged(IEnumerable<string>? values, IDropDownBox dropDownBox) {
        var filter = integrationConfigurationVM.Filters.Where(f => f.Filter == "Customer").FirstOrDefault();

        if (filter != default)
        {
            filter.IntegrationFilterValues = values?.Select(v => new IntegrationFilterValueVM { Value = v }).ToList();
        }

        dropDownBox.BeginUpdate();
        dropDownBox.Value = values;
        dropDownBox.EndUpdate();
    }

    /// <summary>
    /// Converts grid selections into Customer filter values. Every item must be a PsvAccountSyncVM,
    /// or the cast throws. A null selection leaves the filter as loaded, while an empty selection
    /// clears its values. Nothing happens when there is no Customer filter.
    /// </summary>
    private void SetAccountNamesOnFilter(IReadOnlyList<object>? selectedAccountNames) 
    {
        if (selectedAccountNames == null)
        {
            return;
        }

        IntegrationFilterVM? filter = integrationConfigurationVM.Filters.Where(f => f.Filter == "Customer")?.FirstOrDefault();

        if (filter != default)
        {
            filter.IntegrationFilterValues = selectedAccountNames.Select(v => new IntegrationFilterValueVM { Value = ((PsvAccountSyncVM)v).AccountName }).ToList();
        }
    }

    /// <summary>
    /// Feeds the list box its checked items from the drop-down's current value, or null when that
    /// value is not a string sequence.
    /// </summary>
    private IEnumerable<string> GetListBoxCustomerNameValues(IDropDownBox dropDownBox) => dropDownBox.Value as IEnumerable<string>;

    /// <summary>
    /// Display text for the job-method drop-down, joined the same way as customer names, for
    /// example "Printing,Color".
    /// </summary>
    private string JobMethodQueryText(DropDownBoxQueryDisplayTextContext arg) {
        IEnumerable<string>? values = arg.Value as IEnumerable<string>;
        IEnumerable<string>? values_str = values?.Select(x => x);
        return values_str == null ? string.Empty : string.Join(",", values_str);
    }

    /// <summary>
    /// Writes the checked job methods into the JobMethod filter, as in the customer-name handler,
    /// and mirrors them on the drop-down. Nothing is written when there is no JobMethod filter.
    /// </summary>
    private void JobMethodListBoxValuesChanged(IEnumerable<string>? values, IDropDownBox dropDownBox) {
        var filter = integrationConfigurationVM.Filters.Where(f => f.Filter == "JobMethod").FirstOrDefault();

        if (filter != default)
        {
            filter.IntegrationFilterValues = values?.Select(v => new IntegrationFilterValueVM { Value = v }).ToList();
        }

        dropDownBox.BeginUpdate();
        dropDownBox.Value = values;
        dropDownBox.EndUpdate();
    }

    /// <summary>
    /// Checked job methods for the list box, read back from the drop-down's value.
    /// </summary>
    private IEnumerable<string> GetListBoxJobMethodValues(IDropDownBox dropDownBox) => dropDownBox.Value as IEnumerable<string>;

    /// <summary>
    /// Display text for the locations drop-down, comma-joined like the others.
    /// </summary>
    private string ProductionLocationQueryText(DropDownBoxQueryDisplayTextContext arg) {
        IEnumerable<string>? values = arg.Value as IEnumerable<string>;
        IEnumerable<string>? values_str = values?.Select(x => x);
        return values_str == null ? string.Empty : string.Join(",", values_str);
    }

    /// <summary>
    /// Writes the checked locations into the ProductionLocation filter and mirrors them on the
    /// drop-down. Nothing is written when there is no ProductionLocation filter.
    /// </summary>
    private void ProductionLocationListBoxValuesChanged(IEnumerable<string>? values, IDropDownBox dropDownBox) {
        var filter = integrationConfigurationVM.Filters.Where(f => f.Filter == "ProductionLocation").FirstOrDefault();

        if (filter != default)
        {
            filter.IntegrationFilterValues = values?.Select(v => new IntegrationFilterValueVM { Value = v }).ToList();
        }

        dropDownBox.BeginUpdate();
        dropDownBox.Value = values;
        dropDownBox.EndUpdate();
    }

    /// <summary>
    /// Checked locations for the list box, read back from the drop-down's value.
    /// </summary>
    private IEnumerable<string> GetListBoxProductionLocationValues(IDropDownBox dropDownBox) => dropDownBox.Value as IEnumerable<string>;

    /// <summary>
    /// Fixed job-method choices. A new list is built on each call, and each entry is stored
    /// verbatim as a filter value when checked.
    /// </summary>
    private List<string> GetJobMethods()
    {
        return new()
        {
            "Multi-part Job",
            "Printing",
            "B&W",
            "Color",
            "Blank",
            "List",
            "Outside Services",
            "Merchandise",
            "Lines & Inches",
            "Merch.",
            "Mailing",
            "Roll Fed",
            "Large Format",
            "Charges Only",
            "FreeStyle"
        };
    }

    /// <summary>
    /// Writes the selected date into the OrderModifiedDate filter. A null date gives an empty
    /// string, since Nullable ToString returns "" when there is no value. The first existing value
    /// is overwritten, otherwise a value is appended. Without the filter, nothing is written.
    /// </summary>
    private void SetOrderModifiedDateTime()
    {
        var orderModifiedDateTime = orderModifiedDateTimeValue.ToString() ?? string.Empty;
        var filter = integrationConfigurationVM?.Filters.Where(x => x.Filter == "OrderModifiedDate")?.FirstOrDefault();

        var filterValue = filter?.IntegrationFilterValues.FirstOrDefault();

        if (filterValue != default)
        {
            filterValue.Value = orderModifiedDateTime;
        }
        
        else
        {
            filter?.IntegrationFilterValues.Add(new IntegrationFilterValueVM { Value = orderModifiedDateTime });
        }
    }

    /// <summary>
    /// Stores the spin-edit value as text, for example 7 becomes "7". The first existing value is
    /// overwritten, otherwise a value is added. When there is no LookBackDays filter, nothing is
    /// saved for it.
    /// </summary>
    private void SetLookBackDays()
    {
        var filter = integrationConfigurationVM?.Filters.Where(x => x.Filter == "LookBackDays")?.FirstOrDefault();
        
        var filterValue = filter?.IntegrationFilterValues.FirstOrDefault();

        if (filterValue != default)
        {
            filterValue.Value = lookBackDays.ToString();
        }

        else
        {
            filter?.IntegrationFilterValues.Add(new IntegrationFilterValueVM { Value = lookBackDays.ToString() });
        }
    }

    /// <summary>
    /// Reads the first value of the PopulateShippingCostWithPostage setting. bool.TryParse accepts
    /// "true" or "false" in any letter case, and a missing setting or any other text gives false.
    /// </summary>
    private void SetPopulateShippingCostWithPostage()
    {
        var populateShippingCostWithPostage = integrationConfigurationVM?.Settings?.Where(s => s.Setting == "PopulateShippingCostWithPostage")?.FirstOrDefault()?.IntegrationSettingValues?.FirstOrDefault()?.Value;
        
        if (bool.TryParse(populateShippingCostWithPostage, out var boolResult))
        {
            this.populateShippingCostWithPostage = boolResult;
        }
        
        else
        {
            this.populateShippingCostWithPostage = false;
        }
    }
    
    /// <summary>
    /// Updates the checkbox field, then the first value of the matching setting, writing "True" or
    /// "False". When the setting is absent, only the field changes and the choice is not saved.
    /// </summary>
    private void PopulateShippingCostWithPostageCheckedChanged(bool value)
    {
        this.populateShippingCostWithPostage = value;

        var setting = integrationConfigurationVM?.Settings.Where(s => s.Setting == "PopulateShippingCostWithPostage")?.FirstOrDefault();

        if (setting == null)
        {
            return;
        }

        var settingValue = setting.IntegrationSettingValues.FirstOrDefault();

        if (settingValue != default)
        {
            settingValue.Value = populateShippingCostWithPostage.ToString();
        }

        else
        {
            setting.IntegrationSettingValues.Add(new IntegrationSettingValueVM { Value = populateShippingCostWithPostage.ToString() });
        }
    }

    private void AccountNameSearch() {
        
    }

    /// <summary>
    /// Stretches grid detail rows to full width. All other elements keep their default style.
    /// </summary>
    private void Grid_CustomizeElements(GridCustomizeElementEventArgs e) {
        if(e.ElementType == GridElementType.DetailRow) {
            e.Style = "Width: 100%";
        }
    }

    /// <summary>
    /// Help texts for the info flyouts. Each getter is paired with one RenderFlyout call in
    /// BuildRenderTree.
    /// </summary>
    private string GetCustomerReferenceNumber1FlyoutText()
    {
        return "Field mapping from a PrintSmith Vision invoice to Customer Reference Number 1 on all Packages within a given Order.";
    }

    private string GetCustomerReferenceNumber2FlyoutText()
    {
        return "Field mapping from a PrintSmith Vision invoice to Customer Reference Number 2 on all Packages within a given Order.";
    }

    private string GetCustomerNamesFlyoutText()
    {
        return "Filter Order syncing by PrintSmith Vision customer account. Only invoices associated to selected customers will be available for import on the selected Subclient. If no customers are selected, all invoices will be synced to ParcelPrep.";
    }

    private string GetJobMethodsFlyoutText()
    {
        return "Filter Order syncing by PrintSmith Vision job method. Only invoices containing a job with a selected job type will be available to import. If no job types are selected, all invoices will be synced to ParcelPrep.";
    }

    private string GetProductionLocationsFlyoutText()
    {
        return "Filter Order syncing by PrintSmith Vision production locations. Only invoices containing a job with a selected location will be available to import. If no locations are selected, all invoices will be synced to ParcelPrep.";
    }

    private string GetOrderModifiedDateFlyoutText()
    {
        return "Filter Order syncing by invoice modified date. Only invoices on or after the selected modified date will be available to import. If no modified date is selected, invoices from the past year will be synced by default.";
    }

    private string GetLookBackDaysFlyoutText()
    {
        return "Filter Order syncing by invoice created a selected number of days back. Only invoices on or after the selected days back will be available to import.";
    }

    private string GetPopulateShippingCostWithPostageFlyoutText()
    {
        return "When selected, package charges from ParcelPrep will populate the Shipping Cost field in PrintSmith Vision and will not have tax applied. When unselected, package charges from ParcelPrep will populate Price on PrintSmith Vision line item charges.";
    }
    
    #endregion

    #region Layout

    /// <summary>
    /// Renders the outer form, then one flyout per info button. The flyouts sit outside the form
    /// and anchor to the buttons through the ids written by RenderFlyoutButton, for example
    /// "#flyout-lookbackdays-filtering-information".
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<EditForm>(0);
        builder.AddAttribute(1, "Model", model);
        builder.AddAttribute(2, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmit));
        // The edit context is not used. The same form body is rendered regardless.
        builder.AddAttribute(3, "ChildContent", (RenderFragment<EditContext>)(context => RenderConfigurationForm));
        builder.CloseComponent();

        // The setter lambdas let each flyout clear its own open flag when it closes.
        RenderFlyout(builder, 4, "#flyout-customer-reference-number-1-mapping-information", GetCustomerReferenceNumber1FlyoutText(), IsCustomerReferenceNumber1FlyoutOpen, value => IsCustomerReferenceNumber1FlyoutOpen = value);
        RenderFlyout(builder, 5, "#flyout-customer-reference-number-2-mapping-information", GetCustomerReferenceNumber2FlyoutText(), IsCustomerReferenceNumber2FlyoutOpen, value => IsCustomerReferenceNumber2FlyoutOpen = value);
        RenderFlyout(builder, 6, "#flyout-customer-names-filtering-information", GetCustomerNamesFlyoutText(), IsCustomerNamesFlyoutOpen, value => IsCustomerNamesFlyoutOpen = value);
        RenderFlyout(builder, 7, "#flyout-job-methods-filtering-information", GetJobMethodsFlyoutText(), IsJobMethodsFlyoutOpen, value => IsJobMethodsFlyoutOpen = value);
        RenderFlyout(builder, 8, "#flyout-production-locations-filtering-information", GetProductionLocationsFlyoutText(), IsProductionLocationsFlyoutOpen, value => IsProductionLocationsFlyoutOpen = value);
        RenderFlyout(builder, 9, "#flyout-modified-date-filtering-information", GetOrderModifiedDateFlyoutText(), IsOrderModifiedDateFlyoutOpen, value => IsOrderModifiedDateFlyoutOpen = value);
        RenderFlyout(builder, 10, "#flyout-populate-shipping-cost-with-postage-filtering-information", GetPopulateShippingCostWithPostageFlyoutText(), IsPopulateShippingCostWithPostageFlyoutOpen, value => IsPopulateShippingCostWithPostageFlyoutOpen = value);
        RenderFlyout(builder, 11, "#flyout-lookbackdays-filtering-information", GetLookBackDaysFlyoutText(), IsLookBackDaysFlyoutOpen, value => IsLookBackDaysFlyoutOpen = value);
    }

    /// <summary>
    /// Builds the form body as rows: an error line, the two reference selects, the job-method and
    /// location drop-downs, the checkbox and spin edit, the customer grid, and the buttons.
    /// </summary>
    private void RenderConfigurationForm(RenderTreeBuilder builder)
    {
        // Validates the form model with its data annotations before OnValidSubmit can run.
        builder.OpenComponent<DataAnnotationsValidator>(0);
        builder.CloseComponent();

        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "row mb-3");
        builder.OpenElement(3, "span");
        builder.AddAttribute(4, "class", "text-danger");
        builder.AddContent(5, ErrorMessage);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "row mb-3");

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "col-sm-6");
        RenderFlyoutButton(builder, 10, "flyout-customer-reference-number-1-mapping-information", () => IsCustomerReferenceNumber1FlyoutOpen = !IsCustomerReferenceNumber1FlyoutOpen);
        builder.AddMarkupContent(11, "<label class=\"form-label\">Customer Reference 1</label>");
        // The expression identifies the bound model field to the edit context, while the value and
        // handler carry the current selection and its changes.
        RenderSourceFieldSelect(builder, 12, () => model.CustomerReferenceNumber1Source, model.CustomerReferenceNumber1Source, OnCustomerReference1Changed);
        builder.CloseElement();

        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "col-sm-6");
        RenderFlyoutButton(builder, 15, "flyout-customer-reference-number-2-mapping-information", () => IsCustomerReferenceNumber2FlyoutOpen = !IsCustomerReferenceNumber2FlyoutOpen);
        builder.AddMarkupContent(16, "<label class=\"form-label\">Customer Reference 2</label>");
        RenderSourceFieldSelect(builder, 17, () => model.CustomerReferenceNumber2Source, model.CustomerReferenceNumber2Source, OnCustomerReference2Changed);
        builder.CloseElement();

        builder.CloseElement();

        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", "row mb-3");

        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "col-sm-6");
        RenderFlyoutButton(builder, 22, "flyout-job-methods-filtering-information", () => IsJobMethodsFlyoutOpen = !IsJobMethodsFlyoutOpen);
        builder.AddMarkupContent(23, "<label for=\"jobMethodsListBox\" class=\"form-label\">Job Methods</label>");
        // Drop-down whose body is a multi-select list box. The box reads its checked items back
        // from the drop-down's value, and changes go through JobMethodListBoxValuesChanged.
        builder.OpenComponent<DxDropDownBox>(24);
        builder.AddAttribute(25, "QueryDisplayText", (Func<DropDownBoxQueryDisplayTextContext, string>)JobMethodQueryText);
        builder.AddAttribute(26, "DropDownWidthMode", DropDownWidthMode.EditorWidth);
        builder.AddAttribute(27, "InputId", "jobMethodsListBox");
        builder.AddAttribute(28, "Value", jobMethodValue);
        builder.AddAttribute(29, "ValueChanged", EventCallback.Factory.Create<object>(this, value => jobMethodValue = value));
        builder.AddAttribute(30, "ValueExpression", (Expression<Func<object>>)(() => jobMethodValue));
        builder.AddAttribute(31, "DropDownBodyTemplate", (RenderFragment<DropDownBoxTemplateContext>)(selectionContext => listBox =>
        {
            listBox.OpenComponent<DxListBox<string, string>>(0);
            listBox.AddAttribute(1, "Data", jobMethods);
            listBox.AddAttribute(2, "Values", GetListBoxJobMethodValues(selectionContext.DropDownBox));
            listBox.AddAttribute(3, "ValuesChanged", EventCallback.Factory.Create<IEnumerable<string>>(this, values => JobMethodListBoxValuesChanged(values, selectionContext.DropDownBox)));
            // The expression points at the item list. Checked values are passed in separately
            // through "Values".
            listBox.AddAttribute(4, "ValuesExpression", (Expression<Func<IEnumerable<string>>>)(() => jobMethods));
            listBox.AddAttribute(5, "TextFieldName", "Job Methods");
            listBox.AddAttribute(6, "SelectionMode", ListBoxSelectionMode.Multiple);
            listBox.AddAttribute(7, "ShowCheckboxes", true);
            listBox.CloseComponent();
        }));
        // Captures the live component so the handler and preselection can set its value directly.
        builder.AddComponentReferenceCapture(32, reference => jobMethodDropDownBox = (DxDropDownBox)reference);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(33, "div");
        builder.AddAttribute(34, "class", "col-sm-6");
        RenderFlyoutButton(builder, 35, "flyout-production-locations-filtering-information", () => IsProductionLocationsFlyoutOpen = !IsProductionLocationsFlyoutOpen);
        builder.AddMarkupContent(36, "<label for=\"productionLocationsListBox\" class=\"form-label\">Locations</label>");
        // Same structure as the job-method drop-down, fed by productionLocations.
        builder.OpenComponent<DxDropDownBox>(37);
        builder.AddAttribute(38, "QueryDisplayText", (Func<DropDownBoxQueryDisplayTextContext, string>)ProductionLocationQueryText);
        builder.AddAttribute(39, "DropDownWidthMode", DropDownWidthMode.EditorWidth);
        builder.AddAttribute(40, "InputId", "productionLocationsListBox");
        builder.AddAttribute(41, "Value", productionLocationValue);
        builder.AddAttribute(42, "ValueChanged", EventCallback.Factory.Create<object>(this, value => productionLocationValue = value));
        builder.AddAttribute(43, "ValueExpression", (Expression<Func<object>>)(() => productionLocationValue));
        builder.AddAttribute(44, "DropDownBodyTemplate", (RenderFragment<DropDownBoxTemplateContext>)(selectionContext => listBox =>
        {
            listBox.OpenComponent<DxListBox<string, string>>(0);
            listBox.AddAttribute(1, "Data", productionLocations);
            listBox.AddAttribute(2, "Values", GetListBoxProductionLocationValues(selectionContext.DropDownBox));
            listBox.AddAttribute(3, "ValuesChanged", EventCallback.Factory.Create<IEnumerable<string>>(this, values => ProductionLocationListBoxValuesChanged(values, selectionContext.DropDownBox)));
            listBox.AddAttribute(4, "ValuesExpression", (Expression<Func<IEnumerable<string>>>)(() => productionLocations));
            listBox.AddAttribute(5, "TextFieldName", "Locations");
            listBox.AddAttribute(6, "SelectionMode", ListBoxSelectionMode.Multiple);
            listBox.AddAttribute(7, "ShowCheckboxes", true);
            listBox.CloseComponent();
        }));
        // Captures the live locations component for ProductionLocationListBoxValuesChanged.
        builder.AddComponentReferenceCapture(45, reference => productionLocationDropDownBox = (DxDropDownBox)reference);
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();

        builder.OpenElement(46, "div");
        builder.AddAttribute(47, "class", "row mb-3");

        builder.OpenElement(48, "div");
        builder.AddAttribute(49, "class", "col-sm-6");
        RenderFlyoutButton(builder, 50, "flyout-populate-shipping-cost-with-postage-filtering-information", () => IsPopulateShippingCostWithPostageFlyoutOpen = !IsPopulateShippingCostWithPostageFlyoutOpen);
        // Changes go through PopulateShippingCostWithPostageCheckedChanged, which also updates the
        // stored setting immediately.
        builder.OpenComponent<DxCheckBox<bool>>(51);
        builder.AddAttribute(52, "Checked", populateShippingCostWithPostage);
        builder.AddAttribute(53, "CheckedChanged", EventCallback.Factory.Create<bool>(this, PopulateShippingCostWithPostageCheckedChanged));
        builder.AddAttribute(54, "CheckedExpression", (Expression<Func<bool>>)(() => populateShippingCostWithPostage));
        builder.AddAttribute(55, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Populate PSV Shipping Cost field with package shipping costs")));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(56, "div");
        builder.AddAttribute(57, "class", "col-sm-6");
        RenderFlyoutButton(builder, 58, "flyout-lookbackdays-filtering-information", () => IsLookBackDaysFlyoutOpen = !IsLookBackDaysFlyoutOpen);
        builder.AddMarkupContent(59, "<label for=\"lookBackDaySpinEdit\" class=\"form-label\">Lookback Days</label>");
        // Spin edit bounded by minLookBackDays and maxLookBackDays.
        builder.OpenComponent<DxSpinEdit<int>>(60);
        builder.AddAttribute(61, "SizeMode", SizeMode.Medium);
        builder.AddAttribute(62, "ShowValidationIcon", true);
        builder.AddAttribute(63, "MinValue", minLookBackDays);
        builder.AddAttribute(64, "MaxValue", maxLookBackDays);
        builder.AddAttribute(65, "InputId", "lookBackDaysSpinEdit");
        builder.AddAttribute(66, "Value", lookBackDays);
        // Only the field changes here. The filter is updated at submit by SetLookBackDays.
        builder.AddAttribute(67, "ValueChanged", EventCallback.Factory.Create<int>(this, value => lookBackDays = value));
        builder.AddAttribute(68, "ValueExpression", (Expression<Func<int>>)(() => lookBackDays));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();

        builder.OpenElement(69, "div");
        builder.AddAttribute(70, "class", "row mb-3");
        builder.AddAttribute(71, "style", "min-height: 400px;");
        // Inner form with its own stub model, holding the customer grid apart from the outer
        // model's validation.
        builder.OpenComponent<EditForm>(72);
        builder.AddAttribute(73, "Model", stub);
        builder.AddAttribute(74, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, AccountNameSearch));
        builder.AddAttribute(75, "ChildContent", (RenderFragment<EditContext>)(accountNamesContext => RenderCustomerNames));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(76, "div");
        builder.AddAttribute(77, "class", "row");
        builder.OpenElement(78, "div");
        builder.AddAttribute(79, "class", "col");
        builder.OpenElement(80, "div");
        builder.AddAttribute(81, "class", "d-flex justify-content-end");
        builder.OpenElement(82, "button");
        builder.AddAttribute(83, "class", "m-2 btn btn-secondary text-white text-nowrap");
        // A plain button that runs Cancel and does not submit the form.
        builder.AddAttribute(84, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
        builder.AddContent(85, "Cancel");
        builder.CloseElement();
        // Submits the outer EditForm, which validates the model and then calls OnValidSubmit.
        builder.AddMarkupContent(86, "<button type=\"submit\" class=\"m-2 btn btn-primary text-white text-nowrap\">Save</button>");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Customer grid inside a loading panel that blocks it while retrievingCustomerNames is true.
    /// Grid selection is bound two-way to SelectedAccountNames and is applied to the Customer
    /// filter only at save.
    /// </summary>
    private void RenderCustomerNames(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "col-sm-6");
        RenderFlyoutButton(builder, 2, "flyout-customer-names-filtering-information", () => IsCustomerNamesFlyoutOpen = !IsCustomerNamesFlyoutOpen);
        builder.AddMarkupContent(3, "<label for=\"customersListBox\" class=\"form-label\">Customer Names</label>");
        builder.OpenComponent<DxLoadingPanel>(4);
        builder.AddAttribute(5, "IsContentBlocked", true);
        builder.AddAttribute(6, "ApplyBackgroundShading", true);
        builder.AddAttribute(7, "IndicatorAreaVisible", false);
        builder.AddAttribute(8, "Visible", retrievingCustomerNames);
        builder.AddAttribute(9, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => retrievingCustomerNames = value));
        builder.AddAttribute(10, "ChildContent", (RenderFragment)(panel =>
        {
            panel.OpenElement(0, "div");
            panel.AddAttribute(1, "class", "grid-container");
            panel.OpenComponent<DxGrid>(2);
            panel.AddAttribute(3, "Data", accountNames);
            panel.AddAttribute(4, "ShowSearchBox", true);
            panel.AddAttribute(5, "SearchTextParseMode", GridSearchTextParseMode.GroupWordsByAnd);
            panel.AddAttribute(6, "KeyFieldName", "AccountName");
            panel.AddAttribute(7, "TextWrapEnabled", false);
            panel.AddAttribute(8, "PageSize", 10);
            // Select-all covers every page of the grid, not just the ten rows shown.
            panel.AddAttribute(9, "SelectAllCheckboxMode", GridSelectAllCheckboxMode.AllPages);
            panel.AddAttribute(10, "CustomizeElement", (Action<GridCustomizeElementEventArgs>)Grid_CustomizeElements);
            panel.AddAttribute(11, "SelectedDataItems", SelectedAccountNames);
            panel.AddAttribute(12, "SelectedDataItemsChanged", EventCallback.Factory.Create<IReadOnlyList<object>>(this, items => SelectedAccountNames = items));
            panel.AddAttribute(13, "Columns", (RenderFragment)(columns =>
            {
                columns.OpenComponent<DxGridSelectionColumn>(0);
                columns.AddAttribute(1, "AllowSelectAll", true);
                columns.AddAttribute(2, "Width", "15");
                columns.CloseComponent();

                columns.OpenComponent<DxGridDataColumn>(3);
                columns.AddAttribute(4, "FieldName", "AccountName");
                columns.AddAttribute(5, "Caption", "Account Name");
                columns.CloseComponent();
            }));
            panel.CloseComponent();
            panel.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// Info button that toggles one flyout. The region gives its inner sequence numbers their own
    /// scope, so each call can start at 0. type=button keeps it from submitting the form, and
    /// tabindex -1 keeps it out of keyboard tab order.
    /// </summary>
    private void RenderFlyoutButton(RenderTreeBuilder builder, int sequence, string id, Action toggle)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "class", "btn shadow-none");
        builder.AddAttribute(2, "type", "button");
        builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, toggle));
        builder.AddAttribute(4, "tabindex", "-1");
        // The id written here, without the leading '#', is what the matching flyout targets.
        builder.AddMarkupContent(5, $"<div class=\"d-flex align-items-center\" id=\"{id}\"><span class=\"badge rounded-pill bg-primary\"><span class aria-hidden=\"true\"><span class=\"oi oi-info top-0 start-0\"></span></span>\r\n                        <span class=\"visually-hidden\">unread messages</span></span></div>");
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Select bound to one reference source. The "None" option's value is the four-character text
    /// "null", so choosing it passes that string, not a null reference, to the change handler.
    /// </summary>
    private void RenderSourceFieldSelect(RenderTreeBuilder builder, int sequence, Expression<Func<string>> valueExpression, string value, Action<string> valueChanged)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<InputSelect<string>>(0);
        builder.AddAttribute(1, "class", "form-select");
        builder.AddAttribute(2, "ValueExpression", valueExpression);
        builder.AddAttribute(3, "Value", value);
        builder.AddAttribute(4, "ValueChanged", EventCallback.Factory.Create<string>(this, valueChanged));
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(options =>
        {
            options.AddMarkupContent(0, "<option value=\"null\">None</option>");

            // Each option reuses sequence numbers 1 to 3 across loop iterations.
            foreach (SelectItemVM selection in PsvSourceFieldMappingSelections)
            {
                options.OpenElement(1, "option");
                options.AddAttribute(2, "value", selection.Value);
                options.AddContent(3, selection.Text);
                options.CloseElement();
            }
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Help flyout anchored to a CSS selector. Its open state is passed in, and changes are
    /// reported back through isOpenChanged. Clicks on the anchor button are left to the button's
    /// toggle instead of also closing the flyout.
    /// </summary>
    private void RenderFlyout(RenderTreeBuilder builder, int sequence, string positionTarget, string bodyText, bool isOpen, Action<bool> isOpenChanged)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<DxFlyout>(0);
        builder.AddAttribute(1, "PositionTarget", positionTarget);
        builder.AddAttribute(2, "CloseMode", FlyoutCloseMode.Close);
        builder.AddAttribute(3, "BodyText", bodyText);
        builder.AddAttribute(4, "Width", "max(20vw, 200px)");
        builder.AddAttribute(5, "PreventCloseOnPositionTargetClick", true);
        builder.AddAttribute(6, "IsOpen", isOpen);
        builder.AddAttribute(7, "IsOpenChanged", EventCallback.Factory.Create<bool>(this, isOpenChanged));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    #endregion
}

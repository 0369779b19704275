/*
 * Edits one markup rule in a dialog and hands the edited copy back to the parent through OnSave or
 * OnCancel. On the first parameter set, OnParametersSetAsync maps the Markup parameter into a
 * separate working MarkupVM and loads the lookup lists in dependency order. Change handlers then
 * cascade the choices: carrier resets service type and packaging, service type reloads packaging,
 * and markup type can force the carrier. The form is built by hand in BuildRenderTree around an
 * EditForm, with an account drop-down holding a grid. OnValidSubmit asks the server to validate
 * the rule before raising OnSave.
 */
using System.Linq.Expressions;
using AutoMapper;
using DevExpress.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using ParcelPrep.Web.Client.Internal;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.Markup;
using ParcelPrep.Web.Domain.Models.OrderIntegrations;
using ParcelPrep.Web.Shared;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Common.Utilities;
using DaldeZoCore.ParcelPrepExtensions;
using static DaldeZoCore.ParcelPrepExtensions.Constants;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;
using DaldeZoCore.ParcelPrepExtensions.Models.Markup;

namespace ParcelPrep.Web.Client.Pages.Markups
{
    public class EditMarkup : ComponentBase
    {
        /// <summary>
        /// Configured in the constructor to map MarkupVM onto MarkupVM, so it produces a separate
        /// working object and the Markup parameter is left alone while the user edits.
        /// </summary>
        private AutoMapper.IMapper mapper;

        /// <summary>
        /// Holds the message returned by server-side validation, shown in the red span at the top
        /// of the form. Each submit resets it to empty before validating.
        /// </summary>
        private string? ErrorMessage { get; set; }

        /// <summary>
        /// Holds the account chosen in the drop-down as a plain object: either a PsvAccountSyncVM
        /// or null. OnValidSubmit copies its AccountName into markupVM when saving.
        /// </summary>
        private object AccountNameValue { get; set; }

        /// <summary>
        /// Filled once at construction. The carrier select places it after a fixed ALL option, so
        /// this list does not need its own ALL entry.
        /// </summary>
        private List<ParcelPrep.Web.Shared.SelectItemVM> carriers = DisplayModelUtility.GetCarriers(false);

        /// <summary>
        /// Rebuilt by GetServiceTypes, always with ALL as the first entry, followed by the
        /// carrier's service types when a specific carrier is chosen.
        /// </summary>
        private List<ParcelPrep.Web.Shared.SelectItemVM> serviceTypes = new List<ParcelPrep.Web.Shared.SelectItemVM>();

        /// <summary>
        /// Rebuilt by GetPackageContainerTypes, always with ALL first, followed by the types for
        /// the chosen carrier and service pair.
        /// </summary>
        private List<ParcelPrep.Web.Shared.SelectItemVM> packageContainerTypes = new List<ParcelPrep.Web.Shared.SelectItemVM>();

        private List<ParcelPrep.Web.Shared.SelectItemVM> markupComparisonDisplaySelections = new List<ParcelPrep.Web.Shared.SelectItemVM>();

        private List<ParcelPrep.Web.Shared.SelectItemVM> markupTypeDisplaySelections = new List<ParcelPrep.Web.Shared.SelectItemVM>();

        private List<ParcelPrep.Web.Shared.SelectItemVM> integrationTypeDisplaySelections = new List<ParcelPrep.Web.Shared.SelectItemVM>();



        /// <summary>
        /// Rows shown in the account grid. SetAccountNames points it at psvAccounts, and clearing
        /// the integration type replaces it with an empty list.
        /// </summary>
        private List<ParcelPrep.Web.Domain.Models.OrderIntegrations.PsvAccountSyncVM> accounts = new List<ParcelPrep.Web.Domain.Models.OrderIntegrations.PsvAccountSyncVM>();

        /// <summary>
        /// Per-component cache of account names for the Psv integration. SetAccountNames fetches
        /// the names only while this list is empty, so an empty or failed fetch is retried on the
        /// next call.
        /// </summary>
        private List<ParcelPrep.Web.Domain.Models.OrderIntegrations.PsvAccountSyncVM> psvAccounts = new List<ParcelPrep.Web.Domain.Models.OrderIntegrations.PsvAccountSyncVM>();



        /// <summary>
        /// Holds only connections whose Type string equals the Psv enum name. The filtering is done
        /// in GetIntegrationConnections.
        /// </summary>
        private List<ParcelPrep.Web.Domain.Models.IntegrationConnectionVM> integrationConnections = new List<ParcelPrep.Web.Domain.Models.IntegrationConnectionVM>();

        /// <summary>
        /// Starts as a standalone instance so GridSelectedAccountNameChanged can set a value during
        /// OnParametersSetAsync, which runs before the first render. The component reference
        /// captured in RenderAccountDropDown replaces it.
        /// </summary>
        private DevExpress.Blazor.IDropDownBox DropDownBox { get; set; } = new DevExpress.Blazor.DxDropDownBox();

        /// <summary>
        /// Placeholder until the grid inside the drop-down body renders and its reference capture
        /// assigns the real grid.
        /// </summary>
        private DevExpress.Blazor.IGrid Grid { get; set; } = new DevExpress.Blazor.DxGrid();

        /// <summary>
        /// Builds the self-mapping AutoMapper instance used to make the working copy of Markup.
        /// </summary>
        public EditMarkup()
        {
            this.mapper = new AutoMapper.MapperConfiguration((AutoMapper.IMapperConfigurationExpression mapperConfig) =>
            {
                mapperConfig.CreateMap<ParcelPrep.Web.Domain.Models.Markup.MarkupVM, ParcelPrep.Web.Domain.Models.Markup.MarkupVM>();
            }).CreateMapper();
        }

        [Microsoft.AspNetCore.Components.Inject]
        private ParcelPrep.Web.Client.Internal.IntegrationConfigurationClient integrationConfigurationClient { get; set; }

        [Microsoft.AspNetCore.Components.Inject]
        private ParcelPrep.Web.Client.Internal.IntegrationManager integrationManager { get; set; }

        [Microsoft.AspNetCore.Components.Inject]
        private ParcelPrep.Web.Client.Internal.MarkupClient markupClient { get; set; }

        [Microsoft.AspNetCore.Components.Inject]
        private ParcelPrep.Web.Client.OrderIntegrationsClient orderIntegrationsClient { get; set; }

        [Microsoft.AspNetCore.Components.Inject]
        private ParcelPrep.Web.Client.Internal.PackageContainerTypeClient packageContainerTypeClient { get; set; }

        [Microsoft.AspNetCore.Components.Inject]
        private ParcelPrep.Web.Client.ServiceTypesClient serviceTypesClient { get; set; }

        [Microsoft.AspNetCore.Components.Inject]
        private ParcelPrep.Web.Client.Managers.SessionStorageAccessor _sessionStorageAccessor { get; set; }

        [Microsoft.AspNetCore.Components.Inject]
        private Microsoft.AspNetCore.Authorization.IAuthorizationService _authorizationService { get; set; }

        [Microsoft.AspNetCore.Components.Inject]
        private ParcelPrep.Web.Client.Managers.IAuthenticationManager _authenticationManager { get; set; }

        /// <summary>
        /// Cascaded from an enclosing dialog and possibly absent, so calls to it use the
        /// null-conditional operator. Both save and cancel call SubmitModal on it before raising
        /// their callback.
        /// </summary>
        [Microsoft.AspNetCore.Components.CascadingParameter]
        private ParcelPrep.Web.Client.Pages.Core.DialogBase Dialog { get; set; }

        /// <summary>
        /// Input rule. It is read only on the first parameter set; later updates from the parent
        /// are ignored because markupVM is already set.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter]
        public MarkupVM Markup { get; set; }

        /// <summary>
        /// Receives the working copy once server validation has not rejected it.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter]
        public Microsoft.AspNetCore.Components.EventCallback<MarkupVM> OnSave { get; set; }

        /// <summary>
        /// Receives the working copy, including any unsaved edits, when the user cancels.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter]
        public Microsoft.AspNetCore.Components.EventCallback<MarkupVM> OnCancel { get; set; }

        /// <summary>
        /// Working copy that every handler and the render tree read and write. Being non-null also
        /// marks that initialization has run.
        /// </summary>
        private MarkupVM markupVM;

        /// <summary>
        /// Bound to the Save button's disabled attribute. It is true while OnValidSubmit is waiting
        /// on the server, which blocks repeated submits.
        /// </summary>
        private bool disableSave = false;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Runs on every parameter update, but it initializes only once. Later runs return early so
        /// a parent re-render neither replaces the user's edits nor reloads the lists.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            if (this.markupVM != null)
            {
                await base.OnParametersSetAsync();
                return;
            }

            // Later edits go to this new object, so the parent's Markup is not changed unless the
            // parent applies what OnSave passes back.
            this.markupVM = this.mapper.Map<ParcelPrep.Web.Domain.Models.Markup.MarkupVM>(this.Markup);

            // A MarkupId of 0 means a new rule, which starts out matching every carrier, service
            // type and packaging.
            if (this.markupVM.MarkupId == 0)
            {
                this.markupVM.Carrier = "ALL";
                this.markupVM.ServiceType = "ALL";
                this.markupVM.PackageContainerType = "ALL";
            }

            // Order matters here. GetServiceTypes reads Carrier and forces ServiceType to ALL when
            // Carrier is ALL, and GetPackageContainerTypes then reads that ServiceType.
            this.serviceTypes = await this.GetServiceTypes();
            this.packageContainerTypes = await this.GetPackageContainerTypes();
            this.markupComparisonDisplaySelections = this.GetComparisonDisplaySelections();
            this.markupTypeDisplaySelections = this.GetMarkupTypeDisplaySelections();
            this.integrationTypeDisplaySelections = this.GetIntegrationTypeDisplaySelections();
            this.integrationConnections = await this.GetIntegrationConnections();
            // Loads the account rows for the rule's stored integration type. Nothing is loaded
            // when the type is null or not Psv.
            await this.SetAccountNames(this.markupVM.IntegrationType);

            // Rebuilds the selection from the stored name as an object that carries only
            // AccountName, which is also the grid's key field. With no stored name, the selection
            // is null.
            this.AccountNameValue = StringUtility.HasValue(this.markupVM.AccountName) ? new PsvAccountSyncVM { AccountName = this.markupVM.AccountName } : null;
            // Pushes that selection into the drop-down and writes the matching name (or empty)
            // back to markupVM.AccountName.
            this.GridSelectedAccountNameChanged(this.AccountNameValue);

            await base.OnParametersSetAsync();
        }

        /// <summary>
        /// After the first render, focuses the grid on the account already held by the drop-down
        /// and scrolls it into view. Later renders do nothing here.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                object? obj = DropDownBox.Value;
                if (obj is PsvAccountSyncVM item)
                {
                    await this.Grid.SetFocusedDataItemAsync(item);
                    await this.Grid.MakeDataItemVisibleAsync(item);
                }
            }
        }

        /// <summary>
        /// EditForm calls this only after the data-annotation validator passes. The server check
        /// below then adds rule-level validation.
        /// </summary>
        private async Task OnValidSubmit()
        {
            this.disableSave = true;
            this.ErrorMessage = string.Empty;

            // With no comparison chosen, the rule is saved as "greater than or equal to 0", so it
            // applies at any price. Any Price already entered is replaced by 0 in this case.
            if (!this.markupVM.MarkupComparison.HasValue)
            {
                this.markupVM.MarkupComparison = MarkupComparison.GreaterThanOrEqual;
                this.markupVM.Price = 0;
            }

            // The drop-down value decides the saved account. No selection saves an empty name
            // rather than null.
            if (this.AccountNameValue is PsvAccountSyncVM acct)
            {
                this.markupVM.AccountName = acct.AccountName;
            }
            else
            {
                this.markupVM.AccountName = string.Empty;
            }

            IResult<ValidateMarkupResponse> markupResponse = await this.markupClient.ValidateMarkup(this.markupVM);

            // Only a call that succeeds and returns IsSuccessful false blocks the save. The server
            // message is shown and Save is re-enabled. If the call itself does not succeed,
            // execution falls through to saving.
            if (markupResponse.Succeeded && !markupResponse.Data.IsSuccessful)
            {
                this.ErrorMessage = markupResponse.Data.Message;
                this.disableSave = false;
                return;
            }

            // The dialog is submitted before OnSave runs, and OnSave gets the working copy, not
            // the original parameter.
            this.Dialog?.SubmitModal();
            await this.OnSave.InvokeAsync(this.markupVM);
            this.disableSave = false;
        }

        /// <summary>
        /// Raises OnCancel with the working copy. The Markup parameter itself was never modified.
        /// </summary>
        private async Task Cancel()
        {
            this.Dialog?.SubmitModal();
            await this.OnCancel.InvokeAsync(this.markupVM);
        }

        /// <summary>
        /// Carrier drives the other two filters. For example, choosing USPS sets service and
        /// packaging to ALL and reloads the service list for USPS.
        /// </summary>
        private async Task OnCarrierChanged(string value)
        {
            this.markupVM.Carrier = value;
            this.markupVM.ServiceType = "ALL";
            this.markupVM.PackageContainerType = "ALL";
            this.serviceTypes = await this.GetServiceTypes();

            // A carrier change resets service and packaging to ALL, so packaging is reloaded here
            // to match the ALL service.
            if (this.markupVM.ServiceType == "ALL")
            {
                this.packageContainerTypes = await this.GetPackageContainerTypes();
            }
        }

        /// <summary>
        /// Reloads packaging for the new carrier and service pair. The current PackageContainerType
        /// value is kept as it is.
        /// </summary>
        private async Task OnServiceTypeChanged(string value)
        {
            this.markupVM.ServiceType = value;
            this.packageContainerTypes = await this.GetPackageContainerTypes();
        }

        /// <summary>
        /// Assigns the list to the serviceTypes field and also returns it. When the carrier is ALL,
        /// it skips the server call and forces ServiceType to ALL, leaving the list as just the ALL
        /// entry. Otherwise it calls the server with RateType.Unknown and isContainerType set to
        /// false, then appends the results after ALL.
        /// </summary>
        private async Task<List<ParcelPrep.Web.Shared.SelectItemVM>> GetServiceTypes()
        {
            this.serviceTypes = new List<ParcelPrep.Web.Shared.SelectItemVM> { new ParcelPrep.Web.Shared.SelectItemVM { Value = "ALL", Text = "ALL" } };

            if (this.markupVM.Carrier == "ALL")
            {
                this.markupVM.ServiceType = "ALL";
                return this.serviceTypes;
            }

            List<ParcelPrep.Web.Shared.SelectItemVM>? types = await this.serviceTypesClient.GetServiceTypes(
                this.markupVM?.Carrier ?? string.Empty,
                RateType.Unknown,
                isContainerType: false,
                true
                );

            this.serviceTypes.AddRange(types);
            return this.serviceTypes;
        }

        /// <summary>
        /// Same pattern as GetServiceTypes. A service type of ALL yields just the ALL entry without
        /// a server call. Otherwise the list holds the types fetched for the current carrier and
        /// service after ALL.
        /// </summary>
        private async Task<List<ParcelPrep.Web.Shared.SelectItemVM>> GetPackageContainerTypes()
        {
            this.packageContainerTypes = new List<ParcelPrep.Web.Shared.SelectItemVM> { new ParcelPrep.Web.Shared.SelectItemVM { Value = "ALL", Text = "ALL" } };

            if (this.markupVM.ServiceType == "ALL")
            {
                return this.packageContainerTypes;
            }

            List<ParcelPrep.Web.Shared.SelectItemVM>? types = await this.packageContainerTypeClient.GetPackageContainerTypes(
               this.markupVM.Carrier ?? string.Empty,
               this.markupVM.ServiceType ?? string.Empty);

            this.packageContainerTypes.AddRange(types);
            return this.packageContainerTypes;
        }

        /// <summary>
        /// One option per MarkupComparison value. The option value is the enum name, which
        /// OnComparisonDisplayChanged parses back, and the text is the label from
        /// GetMarkupComparisonDisplay.
        /// </summary>
        private List<ParcelPrep.Web.Shared.SelectItemVM> GetComparisonDisplaySelections()
        {
            List<ParcelPrep.Web.Shared.SelectItemVM> markupSelectionList = new List<ParcelPrep.Web.Shared.SelectItemVM>();
            foreach (var type in Enum.GetValues(typeof(MarkupComparison)))
            {
                markupSelectionList.Add(new ParcelPrep.Web.Shared.SelectItemVM { Value = type.ToString(), Text = this.GetMarkupComparisonDisplay((MarkupComparison)type) });
            }

            return markupSelectionList;
        }

        /// <summary>
        /// Enum values without a case here get an empty label.
        /// </summary>
        private string GetMarkupComparisonDisplay(MarkupComparison comparison)
        {
            return comparison switch
            {
                MarkupComparison.Between => "Between",
                MarkupComparison.LessThan => "< Less Than",
                MarkupComparison.LessThanOrEqual => "< or = Less Than or Equal",
                MarkupComparison.GreaterThan => "> Greater Than",
                MarkupComparison.GreaterThanOrEqual => "> or = Greater Than or Equal",
                _ => string.Empty
            };
        }

        /// <summary>
        /// Declared async void, so the select's callback does not await the server call below. That
        /// is why StateHasChanged is called once the price arrives.
        /// </summary>
        private async void OnComparisonDisplayChanged(string value)
        {
            // Stores the enum name taken from the option value, such as "Between".
            // GetPriceLabelDisplay and the render tree compare against that name.
            this.markupVM.MarkupComparisonDisplay = value;

            // The placeholder option has an empty value, so parsing fails and the previous
            // MarkupComparison stays in place.
            bool isMarkupComparison = Enum.TryParse(value, out MarkupComparison comparison);
            if (isMarkupComparison)
            {
                this.markupVM.MarkupComparison = comparison;
            }

            // Only new rules that switch to Between ask the server for a suggested start price.
            // Integration type and account are sent only when an account is chosen, and are null
            // otherwise.
            if (isMarkupComparison && this.markupVM.MarkupId == 0 && this.markupVM.MarkupComparison == MarkupComparison.Between)
            {
                var nextBetweenPriceResponse = await this.markupClient.NextBetweenPrice(new NextBetweenPriceRequest
                {
                    ActiveGroupId = this.markupVM.ActiveGroupId,
                    Carrier = this.markupVM.Carrier,
                    ServiceType = this.markupVM.ServiceType,
                    PackageContainerType = this.markupVM.PackageContainerType,
                    IntegrationType = StringUtility.HasValue(this.markupVM.AccountName) ? this.markupVM.IntegrationType : null,
                    AccountName = StringUtility.HasValue(this.markupVM.AccountName) ? this.markupVM.AccountName : null,
                });

                // A suggestion of 0 or less, or a failed call, clears Price to null. For example,
                // a result of 0 leaves Price empty, while a result of 25.00 sets Price to 25.00.
                this.markupVM.Price = nextBetweenPriceResponse.Succeeded && nextBetweenPriceResponse.Data > 0 ? nextBetweenPriceResponse.Data : null;
                this.StateHasChanged();
            }
        }

        /// <summary>
        /// One option per MarkupType value, with the enum name as the option value and the label
        /// from GetMarkupTypeDisplay as the text.
        /// </summary>
        private List<ParcelPrep.Web.Shared.SelectItemVM> GetMarkupTypeDisplaySelections()
        {
            List<ParcelPrep.Web.Shared.SelectItemVM> markupTypeList = new List<ParcelPrep.Web.Shared.SelectItemVM>();
            foreach (var type in Enum.GetValues(typeof(MarkupType)))
            {
                markupTypeList.Add(new ParcelPrep.Web.Shared.SelectItemVM { Value = type.ToString(), Text = this.GetMarkupTypeDisplay((MarkupType)type) });
            }

            return markupTypeList;
        }

        private string GetMarkupTypeDisplay(MarkupType type)
        {
            return type switch
            {
                MarkupType.Flat => "Flat Fee",
                MarkupType.Percentage => "Percentage Fee",
                MarkupType.UspsCommercial => "USPS Commercial",
                _ => string.Empty
            };
        }

        /// <summary>
        /// Async void like OnComparisonDisplayChanged, so the cascade below ends with an explicit
        /// StateHasChanged. The amount is cleared on every change because flat amounts use a
        /// currency mask and percentages use P2.
        /// </summary>
        private async void OnMarkupTypeDisplayChanged(string value)
        {
            this.markupVM.MarkupTypeDisplay = value;

            if (Enum.TryParse(value, out MarkupType markupType))
            {
                this.markupVM.MarkupType = markupType;
            }

            this.markupVM.MarkupAmount = null;

            // USPS Commercial only applies to the USPS carrier. Choosing it forces the carrier to
            // USPS, which reloads the service list. The packaging list is then reloaded for
            // service ALL, and packaging is set to ALL.
            if (this.markupVM.MarkupType == MarkupType.UspsCommercial && this.markupVM.Carrier != "USPS")
            {
                await this.OnCarrierChanged("USPS");
                await this.OnServiceTypeChanged("ALL");
                this.markupVM.PackageContainerType = "ALL";
                this.StateHasChanged();
            }
        }

        /// <summary>
        /// Only Psv has a label; every other value maps to an empty string.
        /// </summary>
        public string GetIntegrationTypeDisplay(IntegrationType integrationType)
        {
            return integrationType switch
            {
                IntegrationType.Psv => "PrintSmith Vision",
                _ => string.Empty
            };
        }

        /// <summary>
        /// The options come from a one-item list containing Psv, so the select shows "None" plus
        /// that single entry.
        /// </summary>
        private List<ParcelPrep.Web.Shared.SelectItemVM> GetIntegrationTypeDisplaySelections()
        {
            List<ParcelPrep.Web.Shared.SelectItemVM> displaySelections = new List<ParcelPrep.Web.Shared.SelectItemVM>();
            foreach (var type in new List<IntegrationType> { IntegrationType.Psv })
            {
                displaySelections.Add(new ParcelPrep.Web.Shared.SelectItemVM { Value = type.ToString(), Text = this.GetIntegrationTypeDisplay(type) });
            }

            return displaySelections;
        }

        /// <summary>
        /// Returns Task, so the select's callback awaits it. The "None" option has an empty value
        /// and fails the parse, which clears the type, the saved account name and the drop-down
        /// selection.
        /// </summary>
        private async Task OnIntegrationTypeDisplayChanged(string value)
        {
            this.markupVM.IntegrationTypeDisplay = value;

            if (Enum.TryParse(value, out IntegrationType integrationType))
            {
                this.markupVM.IntegrationType = integrationType;
            }
            else
            {
                this.markupVM.IntegrationType = null;
                this.markupVM.AccountName = string.Empty;
                this.AccountNameValue = null;
            }

            // A parseable type loads its account rows. Anything else empties the grid so accounts
            // from the previous type cannot be picked.
            if (StringUtility.HasValue(value) && Enum.TryParse(value, out IntegrationType type))
            {
                await this.SetAccountNames(type);
            }
            else
            {
                this.accounts = new List<PsvAccountSyncVM>();
            }
        }

        /// <summary>
        /// Assigns the field and also returns it. Connections are kept only when their Type string
        /// equals nameof(IntegrationType.Psv). A null or failed result yields an empty list.
        /// </summary>
        private async Task<List<IntegrationConnectionVM>> GetIntegrationConnections()
        {
            IResult<List<IntegrationConnectionVM>> connectionsResult = await this.integrationManager.GetConnections(subClientName: this.markupVM.SubClientName);
            this.integrationConnections = (connectionsResult != null && connectionsResult.Succeeded)
                ? connectionsResult.Data
                    .Where(i => new List<string> { nameof(IntegrationType.Psv) }
                    .Contains(i.Type))
                    .ToList()
                : new List<IntegrationConnectionVM>();
            return this.integrationConnections;
        }

        /// <summary>
        /// Only Psv is handled. A null or other type leaves accounts as it was. The first call with
        /// Psv fetches names for the rule's sub-client and caches them in psvAccounts for later
        /// calls.
        /// </summary>
        private async Task SetAccountNames(IntegrationType? type)
        {

            if (type == IntegrationType.Psv)
            {
                if (!this.psvAccounts.Any())
                {
                    var names = await this.orderIntegrationsClient.GetAccountNames(IntegrationType.Psv, this.markupVM.SubClientName);
                    List<PsvAccountSyncVM> accounts = names.Succeeded ? names.Data : new List<PsvAccountSyncVM>();
                    this.psvAccounts = accounts;
                }

                this.accounts = this.psvAccounts!;
            }
        }

        /// <summary>
        /// "Between" is the enum name stored as the display value, so this check follows the
        /// comparison select directly.
        /// </summary>
        private string GetPriceLabelDisplay()
        {
            return this.markupVM.MarkupComparisonDisplay == "Between" ? "Start Price" : "Price";
        }

        /// <summary>
        /// Decides whether the amount input is rendered. Only Flat and Percentage take an amount;
        /// USPS Commercial and any other type show none.
        /// </summary>
        private bool ShowMarkupAmountBasedOnMarkupType(MarkupType markupType)
        {
            return (markupType == MarkupType.Flat || markupType == MarkupType.Percentage);
        }

        /// <summary>
        /// Text shown in the drop-down's input box: the selected account's name, or empty when
        /// nothing is selected.
        /// </summary>
        private string AccountNameQueryText(DevExpress.Blazor.DropDownBoxQueryDisplayTextContext arg)
        {
            return arg.Value is PsvAccountSyncVM acct ? acct.AccountName : string.Empty;
        }

        /// <summary>
        /// Called when a grid row is selected and once from OnParametersSetAsync. It writes the
        /// chosen name (or empty for anything that is not an account) to markupVM, then sets the
        /// drop-down value and closes it inside one BeginUpdate/EndUpdate pair.
        /// </summary>
        private void GridSelectedAccountNameChanged(object item)
        {
            this.markupVM.AccountName = item is PsvAccountSyncVM account
                ? account.AccountName
                : string.Empty;

            DropDownBox.BeginUpdate();
            DropDownBox.Value = item;
            DropDownBox.HideDropDown();
            DropDownBox.EndUpdate();
        }

        /// <summary>
        /// The render tree is built by hand instead of from markup. Each call site uses fixed
        /// sequence numbers so Blazor's diff can match elements between renders. The form content
        /// ignores the EditContext argument and reads markupVM directly.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<EditForm>(0);
            builder.AddAttribute(1, "Model", this.markupVM);
            builder.AddAttribute(2, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, this.OnValidSubmit));
            builder.AddAttribute(3, "ChildContent", (RenderFragment<EditContext>)(context => this.BuildFormContent));
            builder.CloseComponent();
        }

        /// <summary>
        /// The validator comes first so MarkupVM's data annotations decide whether OnValidSubmit
        /// runs.
        /// </summary>
        private void BuildFormContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();

            // The error row is always rendered; its span is simply empty when there is no message.
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "row mb-3");
            builder.OpenElement(3, "span");
            builder.AddAttribute(4, "class", "text-danger");
            builder.AddContent(5, this.ErrorMessage);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "row mb-3");

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "col-sm-6");
            builder.AddMarkupContent(14, "<label class=\"form-label\">Carrier</label>");
            // Carriers get a fixed ALL option in front. The service and packaging lists already
            // start with ALL, so they pass no leading option.
            this.RenderSelect(
                builder,
                15,
                () => this.markupVM.Carrier,
                this.markupVM.Carrier,
                EventCallback.Factory.Create<string>(this, this.OnCarrierChanged),
                "<option value=\"ALL\">ALL</option>",
                this.carriers);
            this.RenderValidationMessage(builder, 16, () => this.markupVM.Carrier);
            builder.CloseElement();

            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "col-sm-6");
            builder.AddMarkupContent(19, "<label class=\"form-label\">Service Type</label>");
            this.RenderSelect(
                builder,
                20,
                () => this.markupVM.ServiceType,
                this.markupVM.ServiceType,
                EventCallback.Factory.Create<string>(this, this.OnServiceTypeChanged),
                null,
                this.serviceTypes);
            this.RenderValidationMessage(builder, 21, () => this.markupVM.ServiceType);
            builder.CloseElement();

            builder.CloseElement();

            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "row mb-3");

            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "col-sm-6");
            builder.AddMarkupContent(34, "<label class=\"form-label\">Type of Packaging</label>");
            this.RenderSelect(
                builder,
                35,
                () => this.markupVM.PackageContainerType,
                this.markupVM.PackageContainerType,
                EventCallback.Factory.Create<string>(this, (string value) => { this.markupVM.PackageContainerType = value; }),
                null,
                this.packageContainerTypes);
            this.RenderValidationMessage(builder, 36, () => this.markupVM.PackageContainerType);
            builder.CloseElement();

            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "col-sm-3");
            builder.AddMarkupContent(39, "<label class=\"form-label\">Integration Type</label>");
            // The "None" option has an empty value, which takes the clearing branch of
            // OnIntegrationTypeDisplayChanged.
            this.RenderSelect(
                builder,
                40,
                () => this.markupVM.IntegrationTypeDisplay,
                this.markupVM.IntegrationTypeDisplay,
                EventCallback.Factory.Create<string>(this, this.OnIntegrationTypeDisplayChanged),
                "<option value>None</option>",
                this.integrationTypeDisplaySelections);
            this.RenderValidationMessage(builder, 41, () => this.markupVM.PackageContainerType);
            builder.CloseElement();

            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "col-sm-3");
            builder.AddMarkupContent(44, "<label for=\"ddbAccountNameSearchLookup\" class=\"form-label\">Account</label>");
            this.RenderAccountDropDown(builder, 45);
            this.RenderValidationMessage(builder, 46, () => this.markupVM.AccountName);
            builder.CloseElement();

            builder.CloseElement();

            builder.OpenElement(50, "div");
            builder.AddAttribute(51, "class", "row mb-3");

            builder.OpenElement(52, "div");
            builder.AddAttribute(53, "class", "col-sm-4");
            builder.AddMarkupContent(54, "<label class=\"form-label\">Comparison</label>");
            this.RenderSelect(
                builder,
                55,
                () => this.markupVM.MarkupComparisonDisplay,
                this.markupVM.MarkupComparisonDisplay,
                EventCallback.Factory.Create<string>(this, this.OnComparisonDisplayChanged),
                "<option value>--- Select Option ---</option>",
                this.markupComparisonDisplaySelections);
            // Validation is bound to the MarkupComparison enum property, while the select writes
            // the display string.
            this.RenderValidationMessage(builder, 56, () => this.markupVM.MarkupComparison);
            builder.CloseElement();

            builder.OpenElement(57, "div");
            builder.AddAttribute(58, "class", "col-sm-2");
            builder.OpenElement(59, "label");
            builder.AddAttribute(60, "class", "form-label");
            // The label reads "Start Price" when the comparison is Between and "Price" otherwise.
            builder.AddContent(61, this.GetPriceLabelDisplay());
            builder.CloseElement();
            this.RenderAmountInput(
                builder,
                62,
                "Enter Price",
                NumericMask.Currency,
                this.markupVM.Price,
                (decimal? value) => { this.markupVM.Price = value; },
                () => this.markupVM.Price);
            builder.CloseElement();

            // Between adds an End Price input to this row. The markup type fields then move to a
            // row of their own, rendered further down.
            if (this.markupVM.MarkupComparisonDisplay == "Between")
            {
                builder.OpenElement(63, "div");
                builder.AddAttribute(64, "class", "col-sm-2");
                builder.AddMarkupContent(65, "<label class=\"form-label\">End Price</label>");
                this.RenderAmountInput(
                    builder,
                    66,
                    "Enter Price",
                    NumericMask.Currency,
                    this.markupVM.EndPrice,
                    (decimal? value) => { this.markupVM.EndPrice = value; },
                    () => this.markupVM.EndPrice);
                builder.CloseElement();
            }

            if (this.markupVM.MarkupComparisonDisplay != "Between")
            {
                // Without Between, the markup type fields share this row. Sequence 67 here and 72
                // below mark two distinct positions for the same helper.
                this.RenderMarkupTypeFields(builder, 67);
            }

            builder.CloseElement();

            if (this.markupVM.MarkupComparisonDisplay == "Between")
            {
                builder.OpenElement(70, "div");
                builder.AddAttribute(71, "class", "row mb-3");
                this.RenderMarkupTypeFields(builder, 72);
                builder.CloseElement();
            }

            builder.OpenElement(80, "div");
            builder.AddAttribute(81, "class", "row");
            builder.OpenElement(82, "div");
            builder.AddAttribute(83, "class", "col");
            builder.OpenElement(84, "div");
            builder.AddAttribute(85, "class", "d-flex justify-content-end");

            builder.OpenElement(86, "button");
            builder.AddAttribute(87, "class", "m-2 btn btn-secondary text-white text-nowrap");
            // Cancel does not go through form validation. It calls Cancel directly.
            builder.AddAttribute(88, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, this.Cancel));
            // A button in a form submits it unless told otherwise, which would save the rule.
            builder.AddAttribute(96, "type", "button");
            builder.AddContent(89, "Cancel");
            builder.CloseElement();

            builder.AddMarkupContent(90, " ");

            builder.OpenElement(91, "button");
            builder.AddAttribute(92, "type", "submit");
            builder.AddAttribute(93, "class", "m-2 btn btn-primary text-white text-nowrap");
            // Disabled while OnValidSubmit is waiting on the server.
            builder.AddAttribute(94, "disabled", this.disableSave);
            builder.AddContent(95, "Save");
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Wrapped in a region so its inner sequence numbers restart at 0 in each of the two places
        /// it is called from. The amount input appears only for Flat and Percentage: Flat uses the
        /// currency mask and "Enter Amount", and Percentage uses the P2 mask and "Enter Percent".
        /// </summary>
        private void RenderMarkupTypeFields(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-sm-4");
            builder.AddMarkupContent(2, "<label class=\"form-label\">Markup Type</label>");
            this.RenderSelect(
                builder,
                3,
                () => this.markupVM.MarkupTypeDisplay,
                this.markupVM.MarkupTypeDisplay,
                EventCallback.Factory.Create<string>(this, this.OnMarkupTypeDisplayChanged),
                "<option value>--- Select Option ---</option>",
                this.markupTypeDisplaySelections);
            this.RenderValidationMessage(builder, 4, () => this.markupVM.MarkupType);
            builder.CloseElement();

            if (this.ShowMarkupAmountBasedOnMarkupType(this.markupVM.MarkupType))
            {
                bool isFlat = this.markupVM.MarkupType == MarkupType.Flat;

                builder.OpenElement(5, "div");
                builder.AddAttribute(6, "class", "col-sm-2");
                builder.AddMarkupContent(7, "<label class=\"form-label\">Markup</label>");
                this.RenderAmountInput(
                    builder,
                    8,
                    isFlat ? "Enter Amount" : "Enter Percent",
                    isFlat ? NumericMask.Currency : "P2",
                    this.markupVM.MarkupAmount,
                    (decimal? value) => { this.markupVM.MarkupAmount = value; },
                    () => this.markupVM.MarkupAmount);
                this.RenderValidationMessage(builder, 9, () => this.markupVM.MarkupAmount);
                builder.CloseElement();
            }

            builder.CloseRegion();
        }

        /// <summary>
        /// A DevExpress drop-down box whose body is a searchable single-select grid of the accounts
        /// rows. Its Value is bound to AccountNameValue, and selecting a row goes through
        /// GridSelectedAccountNameChanged. The captured references replace the placeholder Grid and
        /// DropDownBox instances.
        /// </summary>
        private void RenderAccountDropDown(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);

            builder.OpenComponent<DxDropDownBox>(0);
            builder.AddAttribute(1, "QueryDisplayText", (Func<DropDownBoxQueryDisplayTextContext, string>)this.AccountNameQueryText);
            builder.AddAttribute(2, "DropDownWidthMode", DropDownWidthMode.ContentWidth);
            builder.AddAttribute(3, "ClearButtonDisplayMode", DataEditorClearButtonDisplayMode.Auto);
            builder.AddAttribute(4, "NullText", "Select an account...");
            builder.AddAttribute(5, "InputId", "ddbAccountNameSearchLookup");
            builder.AddAttribute(6, "SizeMode", SizeMode.Medium);
            builder.AddAttribute(7, "Value", this.AccountNameValue);
            builder.AddAttribute(8, "ValueChanged", EventCallback.Factory.Create<object>(this, (object value) => { this.AccountNameValue = value; }));
            builder.AddAttribute(9, "ValueExpression", (Expression<Func<object>>)(() => this.AccountNameValue));
            builder.AddAttribute(10, "DropDownBodyTemplate", (RenderFragment<DropDownBoxTemplateContext>)(accountNameContext => grid =>
            {
                grid.OpenComponent<DxGrid>(11);
                grid.AddAttribute(12, "Data", this.accounts);
                // Rows are keyed by AccountName, the only field the selection object built from a
                // saved name carries.
                grid.AddAttribute(13, "KeyFieldName", "AccountName");
                grid.AddAttribute(14, "ShowSearchBox", true);
                grid.AddAttribute(15, "AllowSelectRowByClick", true);
                grid.AddAttribute(16, "SearchTextParseMode", GridSearchTextParseMode.GroupWordsByAnd);
                grid.AddAttribute(17, "SelectionMode", GridSelectionMode.Single);
                // Anything other than a PsvAccountSyncVM becomes null, so the grid shows no
                // selected row.
                grid.AddAttribute(18, "SelectedDataItem", this.AccountNameValue as PsvAccountSyncVM);
                grid.AddAttribute(19, "SelectedDataItemChanged", EventCallback.Factory.Create<object>(this, this.GridSelectedAccountNameChanged));
                grid.AddAttribute(20, "FocusedRowEnabled", true);
                grid.AddAttribute(21, "TextWrapEnabled", false);
                grid.AddAttribute(22, "Columns", (RenderFragment)(columns =>
                {
                    columns.OpenComponent<DxGridDataColumn>(23);
                    columns.AddAttribute(24, "FieldName", "AccountName");
                    columns.CloseComponent();
                }));
                grid.AddComponentReferenceCapture(25, reference => this.Grid = (DxGrid)reference);
                grid.CloseComponent();
            }));
            builder.AddComponentReferenceCapture(26, reference => this.DropDownBox = (DxDropDownBox)reference);
            builder.CloseComponent();

            builder.CloseRegion();
        }

        /// <summary>
        /// Renders an InputSelect bound through Value, ValueChanged and ValueExpression. The
        /// expression ties the select to its field in the EditForm's validation state. Optional raw
        /// markup for a leading option comes first, followed by one option per item, using the
        /// item's Value and Text.
        /// </summary>
        private void RenderSelect(
            RenderTreeBuilder builder,
            int sequence,
            Expression<Func<string>> valueExpression,
            string value,
            EventCallback<string> valueChanged,
            string? leadingOption,
            List<ParcelPrep.Web.Shared.SelectItemVM> items)
        {
            builder.OpenRegion(sequence);

            builder.OpenComponent<InputSelect<string>>(0);
            builder.AddAttribute(1, "class", "form-select");
            builder.AddAttribute(2, "ValueExpression", valueExpression);
            builder.AddAttribute(3, "Value", value);
            builder.AddAttribute(4, "ValueChanged", valueChanged);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(options =>
            {
                if (leadingOption != null)
                {
                    options.AddMarkupContent(6, leadingOption);
                }

                foreach (ParcelPrep.Web.Shared.SelectItemVM item in items)
                {
                    options.OpenElement(7, "option");
                    options.AddAttribute(8, "value", item.Value);
                    options.AddContent(9, item.Text);
                    options.CloseElement();
                }
            }));
            builder.CloseComponent();

            builder.CloseRegion();
        }

        /// <summary>
        /// Shows the validation messages recorded for the field named by the expression. Its own
        /// region keeps its sequence numbers independent of the caller's.
        /// </summary>
        private void RenderValidationMessage<TValue>(RenderTreeBuilder builder, int sequence, Expression<Func<TValue>> field)
        {
            builder.OpenRegion(sequence);

            builder.OpenComponent<ValidationMessage<TValue>>(0);
            builder.AddAttribute(1, "For", field);
            builder.CloseComponent();

            builder.CloseRegion();
        }

        /// <summary>
        /// Renders a DevExpress masked decimal input. setValue is wrapped in an EventCallback owned
        /// by this component so each change re-renders the form, which lets dependent labels and
        /// fields follow the new value.
        /// </summary>
        private void RenderAmountInput(
            RenderTreeBuilder builder,
            int sequence,
            string nullText,
            string mask,
            decimal? value,
            Action<decimal?> setValue,
            Expression<Func<decimal?>> valueExpression)
        {
            builder.OpenRegion(sequence);

            builder.OpenComponent<DxMaskedInput<decimal?>>(0);
            builder.AddAttribute(1, "CssClass", "h-50 fs-6");
            builder.AddAttribute(2, "NullText", nullText);
            builder.AddAttribute(3, "Mask", mask);
            builder.AddAttribute(4, "Value", value);
            builder.AddAttribute(5, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, setValue));
            builder.AddAttribute(6, "ValueExpression", valueExpression);
            builder.CloseComponent();

            builder.CloseRegion();
        }
    }
}

/*
 * Renders a Blazor page that lists the markup rules of one active group, picked by the route Id,
 * and lets the user add, edit and delete rules and publish the group. OnInitializedAsync loads
 * code-to-text lookups for package container types and for the USPS, UPS and FEDEX service types.
 * OnParametersSetAsync reloads the active group and the grid rows whenever the parameters are set.
 * The grid's cell templates turn raw rule fields into display text through those lookups. Three
 * DialogBase components handle editing, publish confirmation and delete confirmation; the last two
 * report back through OnModalSubmit handlers that are attached after the first render and detached
 * on disposal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using AutoMapper;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using DaldeZoCore.Common.Models;
using DaldeZoCore.ParcelPrepExtensions;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;
using DaldeZoCore.ParcelPrepExtensions.Models.Markup;

using ParcelPrep.Web.Client.Internal;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Pages.ActiveGroup;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.Markup;
using ParcelPrep.Web.Shared;
using ParcelPrep.Web.Shared.Models;

using DevExpress.Blazor;

namespace ParcelPrep.Web.Client.Pages.Markups
{
    /// <summary>
    /// The int constraint lets only numeric segments match, so a path such as
    /// /markup/management/abc never reaches this page; the value binds to Id.
    /// </summary>
    [Route("/markup/management/{Id:int}")]
    public class MarkupManagement : ComponentBase, IAsyncDisposable
    {
        /// <summary>
        /// Maps package container type codes to display text for the Package Type column; it starts
        /// empty and is replaced in OnInitializedAsync, so lookups made before then find nothing
        /// and show empty text.
        /// </summary>
        private Dictionary<string, string> packageContainerTypeLookup = new();
        /// <summary>
        /// Per-carrier service type code-to-text maps; GetServiceTypeDisplay picks one by the
        /// rule's Carrier, and each also holds the "ALL" entry that GetServiceTypeLookup adds.
        /// </summary>
        private Dictionary<string, string> uspsServiceTypeDisplayLookup = new();
        private Dictionary<string, string> upsServiceTypeDisplayLookup = new();
        private Dictionary<string, string> fedexServiceTypeDisplayLookup = new();

        /// <summary>
        /// Built once in the constructor and shared by AddRow and EditRow to fill the rule handed
        /// to the edit dialog.
        /// </summary>
        private IMapper mapper;

        [Inject]
        private ActiveGroupClient activeGroupClient { get; set; }
        [Inject]
        private MarkupClient markupClient { get; set; }
        [Inject]
        private NavigationManager navigationManager { get; set; }
        [Inject]
        private PackageContainerTypeClient packageContainerTypeClient { get; set; }
        [Inject]
        private ServiceTypesClient serviceTypesClient { get; set; }
        /// <summary>
        /// Filled from the route; used both to fetch the active group and to fetch its markup rows,
        /// and passed on to the publish form.
        /// </summary>
        [Parameter]
        public int Id { get; set; }
        [Inject]
        private SessionStorageAccessor _sessionStorageAccessor { get; set; }
        [Inject]
        private IAuthorizationService _authorizationService { get; set; }
        [Inject]
        private IAuthenticationManager _authenticationManager { get; set; }
        [Inject]
        private ToastService toastService { get; set; }

        /// <summary>
        /// Handed unchanged to the grid's Data attribute; every cell template casts each row to
        /// MarkupVM, so the rows must be MarkupVM instances.
        /// </summary>
        private object Data { get; set; }
        /// <summary>
        /// Null until the first OnParametersSetAsync finishes; BuildRenderTree and BuildColumns
        /// both test for null before reading IsPublished.
        /// </summary>
        private ActiveGroupVM currentActiveGroupVM { get; set; }
        /// <summary>
        /// Overwritten with the grid instance captured during rendering.
        /// </summary>
        private IGrid Grid { get; set; } = new DxGrid();
        /// <summary>
        /// Overwritten by the reference captured in BuildRenderTree; OnAfterRender subscribes to
        /// its OnModalSubmit only after the first render, when the captured instance is in place.
        /// </summary>
        private DialogBase activeGroupDialog { get; set; } = new DialogBase();
        /// <summary>
        /// Overwritten by the captured edit dialog; AddRow and EditRow open it, and OnSaveMarkup,
        /// OnCancelMarkup and OnMarkupDeleted close it.
        /// </summary>
        private DialogBase editMarkupDialog { get; set; } = new DialogBase();
        /// <summary>
        /// The rule currently loaded in the edit dialog; its MarkupId sets the dialog title (0
        /// gives "Add") and the object itself is the key of the EditMarkup form.
        /// </summary>
        private MarkupVM editMarkupVM { get; set; } = new MarkupVM();
        /// <summary>
        /// Written by DeleteMarkupRule before the confirmation dialog opens and read by
        /// OnMarkupDeleted once the user confirms, since the dialog's submit event carries no row.
        /// </summary>
        private int deleteMarkupId;
        /// <summary>
        /// Overwritten by the captured delete confirmation dialog, whose OnModalSubmit is wired to
        /// OnMarkupDeleted.
        /// </summary>
        DialogBase confirmMarkupRuleDeletion = new DialogBase();

        /// <summary>
        /// Builds the AutoMapper configuration in the constructor, before any injected service is
        /// set, so it depends on none of them.
        /// </summary>
        public MarkupManagement()
        {
            var config = new MapperConfiguration(mapperConfig =>
            {
                // Copies the group's identity onto a rule: Id becomes ActiveGroupId, SubclientName
                // becomes SubClientName and FkSubClientId becomes SubClientId; other members
                // follow AutoMapper's same-name matching.
                mapperConfig.CreateMap<ActiveGroupVM, MarkupVM>()
                .ForMember(dst => dst.ActiveGroupId, opt => opt.MapFrom(src => src.Id))
                .ForMember(dst => dst.SubClientName, opt => opt.MapFrom(src => src.SubclientName))
                .ForMember(dst => dst.SubClientId, opt => opt.MapFrom(src => src.FkSubClientId));

                // The self map lets EditRow copy a grid row into a new MarkupVM, so the form edits
                // a separate object rather than the row the grid is showing.
                mapperConfig.CreateMap<MarkupVM, MarkupVM>();
            });
            mapper = config.CreateMapper();
        }

        /// <summary>
        /// Runs once per component instance; the four lookups load one after another, each awaited
        /// before the next request starts.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            packageContainerTypeLookup = await GetPackageContainerTypeLookup();
            uspsServiceTypeDisplayLookup = await GetServiceTypeLookup("USPS");
            upsServiceTypeDisplayLookup = await GetServiceTypeLookup("UPS");
            fedexServiceTypeDisplayLookup = await GetServiceTypeLookup("FEDEX");

            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Runs after initialization and again whenever the route parameter changes; going from
        /// /markup/management/3 to /markup/management/4 reuses this instance and reloads both the
        /// group and the rows for 4.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            var activeGroupResults = await activeGroupClient.GetActiveGroupById(Id);
            // On a failed fetch an empty ActiveGroupVM is kept instead of null, so rendering still
            // enters the group-header branch.
            currentActiveGroupVM = activeGroupResults.Succeeded ? activeGroupResults.Data : new();

            RefreshGrid();

            await base.OnParametersSetAsync();
        }

        /// <summary>
        /// Reloads the rows for the current Id and asks Blazor to re-render so the grid receives
        /// the new Data; called after parameters are set, after a save and after a delete.
        /// </summary>
        private void RefreshGrid()
        {
            Data = markupClient.GetMarkups(Id);
            StateHasChanged();
        }

        /// <summary>
        /// Subscribes only on the first render so each handler is attached once; by then the
        /// reference captures have replaced the dialogs created by the field initializers.
        /// </summary>
        protected override async void OnAfterRender(bool firstRender)
        {
            if (firstRender)
            {
                confirmMarkupRuleDeletion.OnModalSubmit += OnMarkupDeleted;
                activeGroupDialog.OnModalSubmit += CompleteModalPublish;
            }

            await base.OnAfterRenderAsync(firstRender);
        }

        /// <summary>
        /// Handles the publish dialog's submit; this page makes no publish call of its own, it
        /// leaves for the history page and shows a success toast.
        /// </summary>
        private async void CompleteModalPublish()
        {
            navigationManager.NavigateTo($"/markup/history", false, false);
            toastService.ShowSuccess($"Markup group successfully published.");
        }

        /// <summary>
        /// Deletes the rule whose id DeleteMarkupRule stored; on success it closes the edit dialog
        /// and reloads the grid, otherwise it shows the first error message and leaves the grid as
        /// it is.
        /// </summary>
        private async void OnMarkupDeleted()
        {
            var results = await markupClient.DeleteMarkup(deleteMarkupId);
            if (results.Succeeded)
            {
                toastService.ShowSuccess("Markup deleted");
                await editMarkupDialog.CloseModal();
                RefreshGrid();
            }
            else
            {
                toastService.ShowError(results.Messages.First());
            }
        }

        /// <summary>
        /// Detaches both handlers so the dialogs stop calling into this page once it is disposed.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            confirmMarkupRuleDeletion.OnModalSubmit -= OnMarkupDeleted;
            activeGroupDialog.OnModalSubmit -= CompleteModalPublish;
        }

        #region Delete

        /// <summary>
        /// First half of a two-step delete: the id is kept and the confirmation opens; nothing is
        /// deleted until the dialog submits and OnMarkupDeleted runs, so cancelling leaves the rule
        /// in place.
        /// </summary>
        private async Task DeleteMarkupRule(MarkupVM markupVM)
        {
            deleteMarkupId = markupVM.MarkupId;
            await confirmMarkupRuleDeletion.ShowModal();
        }

        #endregion Delete

        #region Lookups

        /// <summary>
        /// Keys by each item's Value and shows its Text; ToDictionary throws on a repeated Value,
        /// and adding "ALL" throws if the service already returned that key.
        /// </summary>
        private async Task<Dictionary<string, string>> GetServiceTypeLookup(string carrier)
        {
            var dictionary = (await serviceTypesClient.GetServiceTypes(carrier, Constants.RateType.NONE, false, true)).ToDictionary(s => s.Value, s => s.Text);
            // The extra "ALL" entry lets rules stored with ServiceType "ALL" display as ALL in the
            // grid.
            dictionary.Add("ALL", "ALL");

            return dictionary;
        }

        /// <summary>
        /// Adds "ALL" to the dictionary the client returns, so a rule for every package type
        /// displays as ALL; Add throws if the client already supplied that key.
        /// </summary>
        private async Task<Dictionary<string, string>> GetPackageContainerTypeLookup()
        {
            var dictionary = await packageContainerTypeClient.GetPackageContainerTypeLookup();
            dictionary.Add("ALL", "ALL");

            return dictionary;
        }

        /// <summary>
        /// An unknown package code finds no entry, output stays null and the cell shows an empty
        /// string.
        /// </summary>
        private string GetPackageContainerTypeDisplay(MarkupVM markup)
        {
            packageContainerTypeLookup.TryGetValue(markup.PackageContainerType, out var output);
            return output ?? string.Empty;
        }

        /// <summary>
        /// Maps each comparison to its grid label; any value outside the five listed cases shows as
        /// empty text.
        /// </summary>
        private string GetMarkupComparisonDisplay(MarkupVM markup)
        {
            switch (markup.MarkupComparison)
            {
                case MarkupComparison.Between:
                    return "Between";
                case MarkupComparison.LessThan:
                    return "< Less Than";
                case MarkupComparison.LessThanEqualTo:
                    return "< or = Less Than or Equal";
                case MarkupComparison.GreaterThan:
                    return "> Greater Than";
                case MarkupComparison.GreaterThanEqualTo:
                    return "> or = Greater Than or Equal";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// OtherRate is labelled "USPS Commercial"; any other unlisted value shows as empty text.
        /// </summary>
        private string GetMarkupTypeDisplay(MarkupVM markup)
        {
            switch (markup.MarkupType)
            {
                case MarkupType.Flat:
                    return "Flat Fee";
                case MarkupType.Percentage:
                    return "Percentage Fee";
                case MarkupType.OtherRate:
                    return "USPS Commercial";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The carrier picks the lookup; a null ServiceType is looked up as the empty string. For
        /// example Carrier "UPS" with ServiceType "ALL" shows ALL from the added entry, while any
        /// other carrier, a null one included, falls to the default and shows ALL without a lookup.
        /// </summary>
        private string GetServiceTypeDisplay(MarkupVM markup)
        {
            switch (markup.Carrier)
            {
                case "USPS":
                    return GetServiceTypeDisplayFromLookup(uspsServiceTypeDisplayLookup, markup.ServiceType ?? string.Empty);
                case "UPS":
                    return GetServiceTypeDisplayFromLookup(upsServiceTypeDisplayLookup, markup.ServiceType ?? string.Empty);
                case "FEDEX":
                    return GetServiceTypeDisplayFromLookup(fedexServiceTypeDisplayLookup, markup.ServiceType ?? string.Empty);
                default:
                    return "ALL";
            }
        }

        /// <summary>
        /// Shared by the three carrier branches; a missing code leaves output null and returns an
        /// empty string.
        /// </summary>
        private string GetServiceTypeDisplayFromLookup(Dictionary<string, string> lookup, string value)
        {
            lookup.TryGetValue(value, out var output);
            return output ?? string.Empty;
        }

        private string GetEndPriceDisplay(MarkupVM markup)
        {
            // The End Price only applies to a Between comparison
            if (markup.MarkupComparison != MarkupComparison.Between || markup.EndPrice == null)
            {
                return string.Empty;
            }

            // Formats with two decimals in the current culture, so an EndPrice of 12.5 shows as
            // 12.50.
            return markup.EndPrice.Value.ToString("N2");
        }

        /// <summary>
        /// OtherRate rules show no amount; every other type shows MarkupAmount with two decimals,
        /// so 3 becomes 3.00.
        /// </summary>
        private string GetMarkupAmountDisplay(MarkupVM markup)
        {
            if (markup.MarkupType == MarkupType.OtherRate)
            {
                return string.Empty;
            }

            return markup.MarkupAmount.Value.ToString("N2");
        }

        #endregion Lookups

        #region Handle Events

        /// <summary>
        /// Starts a new rule from the group's identity fields; a MarkupId of 0 on the result gives
        /// the dialog an Add title and makes OnSaveMarkup insert rather than update.
        /// </summary>
        private async Task AddRow()
        {
            editMarkupVM = mapper.Map<MarkupVM>(currentActiveGroupVM);
            await editMarkupDialog.ShowModal();
        }

        /// <summary>
        /// Copies the row, then overwrites its group fields with the current group's, so the saved
        /// rule carries this page's ActiveGroupId and subclient.
        /// </summary>
        private async Task EditRow(MarkupVM markup)
        {
            editMarkupVM = mapper.Map<MarkupVM>(markup);
            mapper.Map(currentActiveGroupVM, editMarkupVM);

            // These display strings use the enum member names, not the friendlier grid labels; a
            // null IntegrationType becomes an empty string.
            editMarkupVM.IntegrationTypeDisplay = editMarkupVM.IntegrationType?.ToString() ?? string.Empty;
            editMarkupVM.MarkupComparisonDisplay = editMarkupVM.MarkupComparison.ToString();
            editMarkupVM.MarkupTypeDisplay = editMarkupVM.MarkupType.ToString();

            await editMarkupDialog.ShowModal();
        }

        /// <summary>
        /// Only opens the confirmation; the publish form inside it takes over, and its submit
        /// reaches CompleteModalPublish.
        /// </summary>
        private async Task Publish()
        {
            await activeGroupDialog.ShowModal();
        }

        /// <summary>
        /// A MarkupId of 0 means a new rule and calls InsertMarkup; any other id, such as 17, calls
        /// UpdateMarkup. On failure the dialog stays open with the first message shown, so the
        /// user's input is kept.
        /// </summary>
        private async Task OnSaveMarkup(MarkupVM markup)
        {
            var results = markup.MarkupId == 0
                ? await markupClient.InsertMarkup(markup)
                : await markupClient.UpdateMarkup(markup);

            if (results.Succeeded)
            {
                toastService.ShowSuccess("Markup saved");
                await editMarkupDialog.CloseModal();
                RefreshGrid();
            }
            else
            {
                toastService.ShowError(results.Messages.First());
            }
        }

        /// <summary>
        /// Closes without saving; editMarkupVM keeps its values until the next AddRow or EditRow
        /// replaces it.
        /// </summary>
        private async Task OnCancelMarkup(MarkupVM markup)
        {
            await editMarkupDialog.CloseModal();
        }

        #endregion Handle Events

        /// <summary>
        /// Only PrintSmithVision has a label; a null IntegrationType and every other value show as
        /// empty text.
        /// </summary>
        public string GetIntegrationTypeDisplay(MarkupVM markup)
        {
            if (markup.IntegrationType == null)
            {
                return string.Empty;
            }

            return markup.IntegrationType == IntegrationType.PrintSmithVision
                ? "PrintSmith Vision"
                : string.Empty;
        }

        #region Layout

        /// <summary>
        /// Turns a MarkupVM-to-string function into a grid cell template that casts the row to
        /// MarkupVM and writes the result in a span; each display column above reuses it.
        /// </summary>
        private static RenderFragment<GridDataColumnCellDisplayTemplateContext> CellText(Func<MarkupVM, string> display)
        {
            return context => cell =>
            {
                cell.OpenElement(0, "span");
                cell.AddContent(1, display((MarkupVM)context.DataItem));
                cell.CloseElement();
            };
        }

        /// <summary>
        /// Builds the page by hand; each sequence number is a fixed constant tied to its code
        /// position, which Blazor's diffing relies on, so new content needs new unused numbers
        /// rather than renumbering existing ones.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h3>Add Markup Group</h3>\r\n\r\n");
            builder.AddMarkupContent(1, "<div class=\"row\"><div class=\"col\"><a class=\"btn btn-light border-dark mb-3\" href=\"/markup/history\"><span class=\"oi oi-arrow-left text-primary\"></span> Back</a></div></div>");

            // Null only before the first OnParametersSetAsync finishes, so that first render shows
            // the heading, back link, grid and dialogs without group buttons or details.
            if (currentActiveGroupVM != null)
            {
                // Unpublished groups get the Add and Publish buttons; published groups get a
                // read-only card with start date and description instead.
                if (!currentActiveGroupVM.IsPublished)
                {
                    builder.OpenElement(2, "div");

                    builder.OpenElement(3, "button");
                    builder.AddAttribute(4, "class", "btn btn-secondary mt-2 mb-2 me-2");
                    builder.AddAttribute(5, "title", "Add row");
                    builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddRow));
                    builder.AddMarkupContent(7, "<span class=\"oi oi-plus me-2\"></span> Add Markup Rule");
                    builder.CloseElement();

                    builder.OpenElement(8, "button");
                    builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Publish));
                    builder.AddAttribute(10, "class", "btn btn-primary m-2");
                    builder.AddMarkupContent(11, "<span class=\"oi oi-cloud-upload me-2\"></span> Publish");
                    builder.CloseElement();

                    builder.CloseElement();
                }
                else
                {
                    builder.OpenElement(12, "div");
                    builder.AddAttribute(13, "class", "card mb-2");
                    builder.AddAttribute(14, "style", "min-width: 450px; width: 500px;");

                    builder.OpenElement(15, "div");
                    builder.AddAttribute(16, "class", "card-body border-0 rounded bg-light");

                    builder.OpenElement(17, "div");
                    builder.AddAttribute(18, "class", "row p-2");
                    builder.OpenElement(19, "div");
                    builder.AddAttribute(20, "class", "col");
                    builder.AddMarkupContent(21, "<span class=\"fw-bold col-form-label\">Start Date:</span>&emsp;");
                    builder.OpenElement(22, "span");
                    builder.AddContent(23, currentActiveGroupVM.LocalStartDate);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.OpenElement(24, "div");
                    builder.AddAttribute(25, "class", "row p-2");
                    builder.OpenElement(26, "div");
                    builder.AddAttribute(27, "class", "col");
                    builder.AddMarkupContent(28, "<span class=\"fw-bold col-form-label\">Description:</span>&emsp;");
                    builder.OpenElement(29, "span");
                    builder.AddContent(30, currentActiveGroupVM.Description);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.CloseElement();
                    builder.CloseElement();
                }
            }

            builder.OpenElement(31, "div");
            // The grid shows Data with paging at the bottom and page sizes of 10, 20 or 100; its
            // columns come from BuildColumns.
            builder.OpenComponent<DxGrid>(32);
            builder.AddAttribute(33, "Data", Data);
            builder.AddAttribute(34, "PagerPosition", GridPagerPosition.Bottom);
            builder.AddAttribute(35, "PagerSwitchToInputBoxButtonCount", 10);
            builder.AddAttribute(36, "PagerVisibleNumericButtonCount", 10);
            builder.AddAttribute(37, "PageSizeSelectorVisible", true);
            builder.AddAttribute(38, "PageSizeSelectorItems", new[] { 10, 20, 100 });
            builder.AddAttribute(39, "TextWrapEnabled", false);
            builder.AddAttribute(40, "Columns", (RenderFragment)BuildColumns);
            builder.AddComponentReferenceCapture(41, value => Grid = (DxGrid)value);
            builder.CloseComponent();
            builder.CloseElement();

            builder.AddMarkupContent(42, "\r\n\r\n");

            builder.OpenComponent<DialogBase>(43);
            builder.AddAttribute(44, "DialogSize", DialogSize.Large);
            // The title follows editMarkupVM.MarkupId, so AddRow yields "Add Markup Rule" and
            // EditRow on a saved rule yields "Edit Markup Rule".
            builder.AddAttribute(45, "HeaderText", $"{(editMarkupVM.MarkupId == 0 ? "Add" : "Edit")} Markup Rule");
            builder.AddAttribute(46, "showFooterDefaultActions", false);
            builder.AddAttribute(47, "AllowDrag", true);
            builder.AddAttribute(48, "ChildContent", (RenderFragment)(dialog =>
            {
                // Cascades this dialog's captured reference to the form inside it.
                dialog.OpenComponent<CascadingValue<DialogBase>>(0);
                dialog.AddAttribute(1, "Value", editMarkupDialog);
                dialog.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<EditMarkup>(0);
                    // The dialog body stays rendered while hidden and EditMarkup copies its Markup
                    // only once, so each rule that AddRow or EditRow hands over gets a fresh form.
                    content.SetKey(editMarkupVM);
                    content.AddAttribute(1, "Markup", editMarkupVM);
                    // Save and cancel from the form come back through these callbacks rather than
                    // through OnModalSubmit.
                    content.AddAttribute(2, "OnSave", EventCallback.Factory.Create<MarkupVM>(this, OnSaveMarkup));
                    content.AddAttribute(3, "OnCancel", EventCallback.Factory.Create<MarkupVM>(this, OnCancelMarkup));
                    content.CloseComponent();
                }));
                dialog.CloseComponent();
            }));
            builder.AddComponentReferenceCapture(49, value => editMarkupDialog = (DialogBase)value);
            builder.CloseComponent();

            builder.AddMarkupContent(50, "\r\n\r\n");

            // Publish confirmation; its submit is handled by CompleteModalPublish, subscribed in
            // OnAfterRender.
            builder.OpenComponent<DialogBase>(51);
            builder.AddAttribute(52, "showFooterDefaultActions", false);
            builder.AddAttribute(53, "HeaderText", "Confirm Publish");
            builder.AddAttribute(54, "ConfirmButtonCss", "btn btn-primary");
            builder.AddAttribute(55, "ConfirmButtonText", "Publish");
            builder.AddAttribute(56, "DeclineButtonCss", "btn btn-secondary");
            builder.AddAttribute(57, "DeclineButtonText", "Cancel");
            builder.AddAttribute(58, "BodyText", "Please select a start date to confirm publish of markups. Once published edits to the selected markup group will be unavailable.");
            builder.AddAttribute(59, "ChildContent", (RenderFragment)(dialog =>
            {
                dialog.OpenComponent<CascadingValue<DialogBase>>(0);
                dialog.AddAttribute(1, "Value", activeGroupDialog);
                dialog.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<ActiveGroupPublish>(0);
                    // The publish form receives the same Id as this page, so it acts on the group
                    // being shown.
                    content.AddAttribute(1, "Id", Id);
                    content.CloseComponent();
                }));
                dialog.CloseComponent();
            }));
            builder.AddComponentReferenceCapture(60, value => activeGroupDialog = (DialogBase)value);
            builder.CloseComponent();

            builder.AddMarkupContent(61, "\r\n\r\n");

            // Delete confirmation with no child content; its submit runs OnMarkupDeleted on the id
            // stored by DeleteMarkupRule.
            builder.OpenComponent<DialogBase>(62);
            builder.AddAttribute(63, "HeaderText", "Confirm");
            builder.AddAttribute(64, "BodyText", "Are you sure you want to delete the selected markup rule?");
            builder.AddAttribute(65, "ConfirmButtonCss", "btn btn-danger");
            builder.AddAttribute(66, "ConfirmButtonText", "Yes");
            builder.AddAttribute(67, "DeclineButtonCss", "btn btn-secondary");
            builder.AddAttribute(68, "DeclineButtonText", "Cancel");
            builder.AddComponentReferenceCapture(69, value => confirmMarkupRuleDeletion = (DialogBase)value);
            builder.CloseComponent();
        }

        /// <summary>
        /// Sorting is switched off on every visible column; Carrier, AccountName and Price show raw
        /// field values, and the other display columns go through CellText and the lookup methods.
        /// </summary>
        private void BuildColumns(RenderTreeBuilder columns)
        {
            columns.OpenComponent<DxGridDataColumn>(0);
            columns.AddAttribute(1, "FieldName", "Carrier");
            columns.AddAttribute(2, "Caption", "Carrier");
            columns.AddAttribute(3, "AllowSort", (bool?)false);
            columns.AddAttribute(4, "MinWidth", 80);
            columns.CloseComponent();

            columns.OpenComponent<DxGridDataColumn>(5);
            columns.AddAttribute(6, "FieldName", "ServiceType");
            columns.AddAttribute(7, "Caption", "Service Type");
            columns.AddAttribute(8, "AllowSort", (bool?)false);
            columns.AddAttribute(9, "MinWidth", 160);
            columns.AddAttribute(10, "CellDisplayTemplate", CellText(GetServiceTypeDisplay));
            columns.CloseComponent();

            columns.OpenComponent<DxGridDataColumn>(11);
            columns.AddAttribute(12, "FieldName", "PackageContainerType");
            columns.AddAttribute(13, "Caption", "Package Type");
            columns.AddAttribute(14, "AllowSort", (bool?)false);
            columns.AddAttribute(15, "MinWidth", 200);
            columns.AddAttribute(16, "CellDisplayTemplate", CellText(GetPackageContainerTypeDisplay));
            columns.CloseComponent();

            columns.OpenComponent<DxGridDataColumn>(17);
            columns.AddAttribute(18, "FieldName", "IntegrationType");
            columns.AddAttribute(19, "Caption", "Integration");
            columns.AddAttribute(20, "AllowSort", (bool?)false);
            columns.AddAttribute(21, "MinWidth", 130);
            columns.AddAttribute(22, "CellDisplayTemplate", CellText(GetIntegrationTypeDisplay));
            columns.CloseComponent();

            columns.OpenComponent<DxGridDataColumn>(23);
            columns.AddAttribute(24, "FieldName", "AccountName");
            columns.AddAttribute(25, "Caption", "Account");
            columns.AddAttribute(26, "AllowSort", (bool?)false);
            columns.AddAttribute(27, "MinWidth", 200);
            columns.CloseComponent();

            columns.OpenComponent<DxGridDataColumn>(28);
            columns.AddAttribute(29, "FieldName", "MarkupComparison");
            columns.AddAttribute(30, "Caption", "Comparison");
            columns.AddAttribute(31, "AllowSort", (bool?)false);
            columns.AddAttribute(32, "MinWidth", 200);
            columns.AddAttribute(33, "CellDisplayTemplate", CellText(GetMarkupComparisonDisplay));
            columns.CloseComponent();

            columns.OpenComponent<DxGridDataColumn>(34);
            columns.AddAttribute(35, "FieldName", "Price");
            columns.AddAttribute(36, "Caption", "Price");
            columns.AddAttribute(37, "DisplayFormat", "N2");
            columns.AddAttribute(38, "AllowSort", (bool?)false);
            columns.AddAttribute(39, "MinWidth", 75);
            columns.CloseComponent();

            columns.OpenComponent<DxGridDataColumn>(40);
            columns.AddAttribute(41, "FieldName", "EndPrice");
            columns.AddAttribute(42, "Caption", "End Price");
            columns.AddAttribute(43, "DisplayFormat", "N2");
            columns.AddAttribute(44, "AllowSort", (bool?)false);
            columns.AddAttribute(45, "MinWidth", 100);
            columns.AddAttribute(46, "CellDisplayTemplate", CellText(GetEndPriceDisplay));
            columns.CloseComponent();

            columns.OpenComponent<DxGridDataColumn>(47);
            columns.AddAttribute(48, "FieldName", "MarkupType");
            columns.AddAttribute(49, "Caption", "Markup Type");
            columns.AddAttribute(50, "AllowSort", (bool?)false);
            columns.AddAttribute(51, "MinWidth", 130);
            columns.AddAttribute(52, "CellDisplayTemplate", CellText(GetMarkupTypeDisplay));
            columns.CloseComponent();

            columns.OpenComponent<DxGridDataColumn>(53);
            columns.AddAttribute(54, "FieldName", "SortOrder");
            columns.AddAttribute(55, "Visible", false);
            columns.CloseComponent();

            columns.OpenComponent<DxGridDataColumn>(56);
            columns.AddAttribute(57, "FieldName", "MarkupAmount");
            columns.AddAttribute(58, "Caption", "Markup");
            columns.AddAttribute(59, "DisplayFormat", "N2");
            columns.AddAttribute(60, "AllowSort", (bool?)false);
            columns.AddAttribute(61, "MinWidth", 125);
            columns.AddAttribute(62, "CellDisplayTemplate", CellText(GetMarkupAmountDisplay));
            columns.CloseComponent();

            // A null group counts as unpublished: null makes the null-coalescing give false, the
            // negation gives true, and the Action column is shown.
            if (!(currentActiveGroupVM?.IsPublished ?? false))
            {
                columns.OpenComponent<DxGridDataColumn>(63);
                columns.AddAttribute(64, "Caption", "Action");
                columns.AddAttribute(65, "AllowSort", (bool?)false);
                columns.AddAttribute(66, "MinWidth", 100);
                columns.AddAttribute(67, "Width", "100");
                columns.AddAttribute(68, "CellDisplayTemplate", (RenderFragment<GridDataColumnCellDisplayTemplateContext>)(context => cell =>
                {
                    // Each row's Edit and Delete lambdas capture this cast row, so the buttons act
                    // on the rule in their own row.
                    var markup = (MarkupVM)context.DataItem;

                    cell.OpenComponent<DxMenu>(0);
                    cell.AddAttribute(1, "DropDownActionMode", MenuDropDownActionMode.Click);
                    cell.AddAttribute(2, "ItemsPosition", ItemPosition.Center);
                    cell.AddAttribute(3, "CollapseItemsToHamburgerMenu", false);
                    cell.AddAttribute(4, "Target", "_blank");
                    cell.AddAttribute(5, "Items", (RenderFragment)(menuItems =>
                    {
                        menuItems.OpenComponent<DxMenuItem>(0);
                        menuItems.AddAttribute(1, "IconCssClass", "oi oi-ellipses text-primary");
                        menuItems.AddAttribute(2, "Items", (RenderFragment)(subItems =>
                        {
                            subItems.OpenComponent<DxMenuItem>(0);
                            subItems.AddAttribute(1, "Template", (RenderFragment<IMenuItemInfo>)(menu => actions =>
                            {
                                actions.OpenElement(0, "button");
                                // EditRow works on a copy, so the grid row stays unchanged until a
                                // save reloads the data.
                                actions.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditRow(markup)));
                                actions.AddAttribute(2, "class", "btn dropdown-item");
                                actions.AddAttribute(3, "type", "button");
                                actions.AddMarkupContent(4, "<span class=\"oi oi-clipboard text-primary me-2\"></span> Edit\r\n");
                                actions.CloseElement();

                                actions.OpenElement(5, "button");
                                // Deletion goes through the confirmation dialog rather than
                                // happening on this click.
                                actions.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteMarkupRule(markup)));
                                actions.AddAttribute(7, "class", "btn dropdown-item");
                                actions.AddAttribute(8, "type", "button");
                                actions.AddMarkupContent(9, "<span class=\"oi oi-delete text-primary me-2\"></span> Delete\r\n");
                                actions.CloseElement();
                            }));
                            subItems.CloseComponent();
                        }));
                        menuItems.CloseComponent();
                    }));
                    cell.CloseComponent();
                }));
                columns.CloseComponent();
            }
        }

        #endregion Layout
    }
}

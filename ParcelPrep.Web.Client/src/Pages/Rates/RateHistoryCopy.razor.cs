/*
 * Lists rate groups of one rate type for a system administrator. It lets the user switch type,
 * filter the client-scoped types by client, import a rate file, and open, copy or delete a group.
 * The chosen type and client are kept in session storage, so on load the page restores them and
 * runs the matching search. The client-scoped types (RATES and CLIENTZIPLISTRATES) fetch by client
 * through OnValidSubmit, and the other types fetch by type through OnRateSearchSubmit. Results
 * land in one of three list fields, and BuildRenderTree picks the list to show by the same type
 * test.
 */
using AutoMapper;
using BlazorTable;
using Blazored.Typeahead;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared;
using System.Linq.Expressions;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Client.Pages.Rates
{
    /// <summary>
    /// Only users in the System Administrator role can reach this route, and the markup comes from
    /// the BuildRenderTree override below, not from a template.
    /// </summary>
    [Authorize(Roles = "System Administrator")]
    [Route("/rate/global")]
    public class RateHistoryCopy : ComponentBase
    {
        /// <summary>
        /// Rate type codes sent to the server and stored in session storage. ClientRates and
        /// ClientZipListRates form the client-scoped pair that the branches below test together to
        /// choose by-client handling; the other three are searched by type alone.
        /// </summary>
        public const string SystemRates = "SYSTEMRATES";
        public const string ClientRates = "RATES";
        public const string CommercialRates = "COMMERCIALRATES";
        public const string ZipListRates = "ZIPLISTRATES";
        public const string ClientZipListRates = "CLIENTZIPLISTRATES";
        
        /// <summary>
        /// These services are supplied by dependency injection before OnInitializedAsync runs; the
        /// default! initializers only silence nullable warnings.
        /// </summary>
        [Inject] private SessionStorageAccessor _sessionStorageAccessor { get; set; } = default!;
        [Inject] private IAuthorizationService _authorizationService { get; set; } = default!;
        [Inject] public ToastService _toastService { get; set; } = default!;
        [Inject] public CoreClient _coreClient { get; set; } = default!;
        [Inject] private NavigationManager _navigationManager { get; set; } = default!;
        [Inject] private ActiveGroupClient _activeGroupClient { get; set; } = default!;
        [Inject] private IAuthenticationManager _authenticationManager { get; set; } = default!;

        /// <summary>
        /// The selected rate type decides which search runs, which forms show and which list field
        /// is rendered. It is SystemRates until session storage overrides it.
        /// </summary>
        public string CurrentRateType { get; set; } = SystemRates;
        /// <summary>
        /// One result list per search path. historicalInfo holds by-type results for every type
        /// except CommercialRates, historicalCommercialRates holds CommercialRates, and
        /// historicalInfoClient holds by-client results. Null means no successful fetch yet, and
        /// then no table is rendered for that list.
        /// </summary>
        IEnumerable<ActiveGroupGridItem>? historicalInfo;
        IEnumerable<ActiveGroupGridItem>? historicalCommercialRates;
        IEnumerable<ActiveGroupGridItem>? historicalInfoClient;
        /// <summary>
        /// Client filter for the client-scoped types. Its ClientName is bound to the client select,
        /// saved to session storage and handed to the upload component on import.
        /// </summary>
        public ActiveGroupGlobal Search { get; set; } = new ActiveGroupGlobal();
        private List<SelectItemVM> _subClients = new List<SelectItemVM>();
        private List<SelectItemVM> _sites = new List<SelectItemVM>();
        /// <summary>
        /// Feeds the client select; OnClientChanged reloads it along with _sites.
        /// </summary>
        private List<SelectItemVM> _clients = new List<SelectItemVM>();
        /// <summary>
        /// Placeholders keep these fields non-null; the reference captures in BuildRenderTree
        /// replace them with the rendered dialog and upload component after render.
        /// </summary>
        private DialogBase _rateUploadDialog = new DialogBase();
        private RateUploadComponent _rateUploadComponent = new RateUploadComponent();
        private DialogBase _confirmActiveGroupDeletion = new DialogBase();
        /// <summary>
        /// Id of the group awaiting delete confirmation, written by DeleteDraftedActiveGroup and
        /// read by OnActiveGroupDeleted; it starts at 0.
        /// </summary>
        private int _currentActiveGroupId = new int();

        /// <summary>
        /// Restores the previous selection and loads the matching list. For example, a stored
        /// RATEGROUPTYPE of CLIENTZIPLISTRATES runs the by-client fetch with the stored client,
        /// while a missing value falls back to SYSTEMRATES and fetches by type.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            _clients = await _coreClient.GetClients();

            var result = await _sessionStorageAccessor.GetValueAsync<string>("RATEGROUPTYPE");
            CurrentRateType = result ?? SystemRates;
                        
            // A missing client becomes an empty name, which is passed to the by-client query as
            // is.
            var _client = await _sessionStorageAccessor.GetValueAsync<string>("RATEGROUPCLIENT") ?? "";
            Search.ClientName = _client;
            
            // Client-scoped types need a client name, so they take the by-client search, which
            // also rewrites both session keys.
            if (CurrentRateType != null && (CurrentRateType == ClientRates || CurrentRateType == ClientZipListRates))
            {
                await OnValidSubmit();
            }
            else
            {
                await OnRateSearchSubmit();
            }
        }

        #region Actions
        /// <summary>
        /// Search for the client-scoped types. It saves the type and client before fetching, so a
        /// reload restores them even when the request does not succeed. On a failed response the
        /// previous list stays in place.
        /// </summary>
        public async Task OnValidSubmit()
        {
            await _sessionStorageAccessor.SetValueAsync<string>("RATEGROUPTYPE", CurrentRateType);
            await _sessionStorageAccessor.SetValueAsync<string>("RATEGROUPCLIENT", Search.ClientName);

            var response = await _activeGroupClient.GetActiveGroupsByClient(CurrentRateType, Search.ClientName);

            if (response.Succeeded)
            {
                // An empty result is stored as an empty list instead of keeping the old data, so
                // the old table disappears; the renderer skips this table when the list is empty.
                if (response.Data.Count() > 0)                
                    historicalInfoClient = response.Data;
                else
                    historicalInfoClient = new List<ActiveGroupGridItem>();

                StateHasChanged();
            }
        }

        /// <summary>
        /// Search for the type-only rate types. Only the type is saved, so the stored client name
        /// is left as it was.
        /// </summary>
        public async Task OnRateSearchSubmit()
        {
            await _sessionStorageAccessor.SetValueAsync<string>("RATEGROUPTYPE", CurrentRateType);

            var response = await _activeGroupClient.GetActiveGroupsByType(CurrentRateType);

            // There is no explicit StateHasChanged here. The form submit and initialization
            // re-render when they complete, and OnActiveGroupDeleted calls it itself.
            if (response.Succeeded)
            {
                // Commercial results get their own field, while SystemRates and ZipListRates share
                // historicalInfo. Switching between those two therefore shows the last fetched
                // list until the next search.
                if (CurrentRateType == CommercialRates)
                {
                    historicalCommercialRates = response.Data;
                }
                else
                {
                    historicalInfo = response.Data;
                }
            }
        }

        /// <summary>
        /// Opens the group's management page with forceLoad true, so the browser does a full page
        /// load instead of client-side navigation.
        /// </summary>
        void Edit(ActiveGroupGridItem vm)
        {
            _navigationManager.NavigateTo($"{"/rates/management/"}{vm.ActiveGroupId}", true);
        }

        /// <summary>
        /// Asks the server to duplicate the group and opens the copy; response.Data is the new
        /// group's id. A failed copy leaves the user on this page with no message.
        /// </summary>
        async Task CopyActiveGroup(int activeGroupId)
        {
            var response = await _activeGroupClient.CopyActiveGroup(activeGroupId);
            if (response.Succeeded)
            {
                _navigationManager.NavigateTo($"{"/rates/management/"}{response.Data}", true);
            }
        }

        /// <summary>
        /// Only stores the id and opens the confirmation dialog. The deletion itself happens in
        /// OnActiveGroupDeleted when the dialog's submit event fires.
        /// </summary>
        async Task DeleteDraftedActiveGroup(ActiveGroupGridItem vm)
        {
            _currentActiveGroupId = vm.ActiveGroupId;
            await _confirmActiveGroupDeletion.ShowModal();
        }

        /// <summary>
        /// Subscribing only on the first render keeps repeated renders from adding the handler
        /// again, which would run the delete more than once per confirmation.
        /// </summary>
        protected override void OnAfterRender(bool firstRender)
        {
            if (firstRender)
            {
                // By the first render the reference capture holds the dialog the user sees.
                _confirmActiveGroupDeletion.OnModalSubmit += OnActiveGroupDeleted;
            }
        }

        /// <summary>
        /// Runs when the delete dialog is confirmed, for the group DeleteDraftedActiveGroup stored,
        /// and reloads the list of the current rate type.
        /// </summary>
        private async void OnActiveGroupDeleted()
        {
            // Deletes the id captured when the menu's Delete was clicked. A failed delete shows
            // nothing and leaves the list unchanged.
            var result = await _activeGroupClient.DeleteActiveGroup(_currentActiveGroupId);
            if (result.Succeeded)
            {
                // Reloads through the same search path the current type uses, then shows the
                // toast. It re-renders explicitly because this handler runs from the dialog's
                // event and not from a Blazor UI callback.
                await (CurrentRateType == ClientRates || CurrentRateType == ClientZipListRates ? OnValidSubmit() : OnRateSearchSubmit());
                _toastService.ShowToast("Rate group has been deleted", ToastLevel.Success);
                StateHasChanged();
            }
        }

        /// <summary>
        /// Runs when the client select changes. It refreshes the client list, loads sites for the
        /// chosen client, then records the name. No search runs until the user presses Search,
        /// which calls OnValidSubmit.
        /// </summary>
        async Task OnClientChanged(string value)
        {
            _clients = await _coreClient.GetClients();
            _sites = await _coreClient.GetSites(value);
            Search.ClientName = value;
        }

        /// <summary>
        /// Only records the new type. The forms and the chosen table switch on the next render, but
        /// no fetch runs until a Search submit.
        /// </summary>
        private async Task OnRateTypeChanged(string value)
        {
            CurrentRateType = value;
        }
        #endregion
        #region Dialog
        /// <summary>
        /// Opens the upload dialog, then loads the upload component with a target. Client-scoped
        /// types use the client filter; other types use a group named GLOBAL at client, site and
        /// sub-client level. The header is set last, so CommercialRates gives "Commercial Rates
        /// File Upload".
        /// </summary>
        async Task OnImportClick()
        {
            await _rateUploadDialog.ShowModal();

            if (CurrentRateType == ClientRates || CurrentRateType == ClientZipListRates)
                _rateUploadComponent.Load(Search, CurrentRateType);
            else
                _rateUploadComponent.Load(new ActiveGroupGlobal { ClientName = "GLOBAL", SiteName = "GLOBAL", SubClientName = "GLOBAL" }, CurrentRateType);
                
            _rateUploadDialog.HeaderText = RateTypeDescription() + " File Upload";       
        }

        /// <summary>
        /// Maps the current type to the text used in the upload dialog header. Any other value,
        /// such as the empty placeholder, yields an empty string and so the header " File Upload".
        /// </summary>
        string RateTypeDescription()
        {
            string description = string.Empty;

            if (CurrentRateType == ClientRates)
                description = "Rates";
            else if (CurrentRateType == SystemRates)
                description = "System Rates";
            else if (CurrentRateType == CommercialRates)
                description = "Commercial Rates";
            else if (CurrentRateType == ZipListRates)
                description = "Zip List Rates";
            else if (CurrentRateType == ClientZipListRates)
                description = "Client Zip List Rates";

            return description;
        }       
        #endregion
        #region Rendering
        /// <summary>
        /// Builds the page by hand. Each sequence number must stay the same for the same spot in
        /// the code on every render so the diff can match frames. The numbers only need to rise
        /// within each builder, so gaps such as 37 to 54 are harmless. The helper methods open a
        /// region so their own numbering can restart at 0.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Upload dialog without the default footer buttons. Its content cascades
            // _rateUploadDialog as a DialogBase value down to RateUploadComponent.
            builder.OpenComponent<DialogBase>(0);
            builder.AddAttribute(1, "showFooterDefaultActions", false);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(dialogContent =>
            {
                dialogContent.OpenComponent<CascadingValue<DialogBase>>(3);
                dialogContent.AddAttribute(4, "Value", _rateUploadDialog);
                dialogContent.AddAttribute(5, "ChildContent", (RenderFragment)(cascadeContent =>
                {
                    cascadeContent.OpenComponent<RateUploadComponent>(6);
                    // After render this replaces the placeholder field with the live component, so
                    // the Load call in OnImportClick reaches the rendered instance.
                    cascadeContent.AddComponentReferenceCapture(7, value => _rateUploadComponent = (RateUploadComponent)value);
                    cascadeContent.CloseComponent();
                }));
                dialogContent.CloseComponent();
            }));
            // OnImportClick uses this captured reference to show the dialog and set its header.
            builder.AddComponentReferenceCapture(8, value => _rateUploadDialog = (DialogBase)value);
            builder.CloseComponent();

            // Delete confirmation dialog; OnAfterRender subscribes to its captured reference and
            // DeleteDraftedActiveGroup opens it.
            builder.OpenComponent<DialogBase>(10);
            builder.AddAttribute(11, "HeaderText", "Confirm");
            builder.AddAttribute(12, "BodyText", "Are you sure you want to delete the selected group?");
            builder.AddAttribute(13, "ConfirmButtonCss", "btn btn-danger");
            builder.AddAttribute(14, "ConfirmButtonText", "Yes");
            builder.AddAttribute(15, "DeclineButtonCss", "btn btn-secondary");
            builder.AddAttribute(16, "DeclineButtonText", "Cancel");
            builder.AddComponentReferenceCapture(17, value => _confirmActiveGroupDeletion = (DialogBase)value);
            builder.CloseComponent();

            // Rate type form. Its model is the type string itself, boxed to object, and submitting
            // it runs the type-only search.
            builder.OpenComponent<EditForm>(19);
            builder.AddAttribute(20, "Model", (object)CurrentRateType);
            builder.AddAttribute(21, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnRateSearchSubmit));
            builder.AddAttribute(22, "ChildContent", (RenderFragment<EditContext>)(context => formContent =>
            {
                formContent.OpenElement(23, "div");
                formContent.AddAttribute(24, "class", "row mb-3");
                formContent.AddMarkupContent(25, "<label class=\"col-sm-2 col-form-label\">Upload for:</label>");
                formContent.OpenElement(26, "div");
                formContent.AddAttribute(27, "class", "col-sm-3");
                formContent.OpenComponent<InputSelect<string>>(28);
                formContent.AddAttribute(29, "class", "form-select");
                // ValueExpression, Value and ValueChanged together are what @bind-Value expands
                // to. Here ValueChanged routes the pick through OnRateTypeChanged instead of
                // assigning the field directly.
                formContent.AddAttribute(30, "ValueExpression", (Expression<Func<string>>)(() => CurrentRateType));
                formContent.AddAttribute(31, "Value", CurrentRateType);
                formContent.AddAttribute(32, "ValueChanged", EventCallback.Factory.Create<string>(this, value => OnRateTypeChanged(value)));
                formContent.AddAttribute(33, "ChildContent", (RenderFragment)(options =>
                {
                    // Placeholder option with an empty value. Choosing it sets a type that no
                    // constant matches, which the renderer then treats like a type-only type.
                    options.AddMarkupContent(34, "<option value>Select Rate Type...</option>");

                    // The select values are the type constants. The texts differ from
                    // RateTypeDescription's: ClientRates shows as "Client Rates" here but as
                    // "Rates" in the upload header.
                    var rateTypes = new[]
                    {
                        (Value: SystemRates, Text: "System Rates"),
                        (Value: ClientRates, Text: "Client Rates"),
                        (Value: CommercialRates, Text: "Commercial Rates"),
                        (Value: ZipListRates, Text: "Zip List Rates"),
                        (Value: ClientZipListRates, Text: "Client Specific Zip List Rates")
                    };

                    // Every option reuses sequences 35 to 37, because a loop body must keep the
                    // same numbers for the same code position.
                    foreach (var rateType in rateTypes)
                    {
                        options.OpenElement(35, "option");
                        options.AddAttribute(36, "value", rateType.Value);
                        options.AddContent(37, rateType.Text);
                        options.CloseElement();
                    }
                }));
                formContent.CloseComponent();
                formContent.CloseElement();

                // Only type-only types get a Search button in this form; client-scoped types
                // search from the client form below.
                if (CurrentRateType != ClientRates && CurrentRateType != ClientZipListRates)
                {
                    formContent.AddMarkupContent(54, "<div class=\"col-sm-3\"><button class=\"btn btn-primary\" type=\"submit\"><span class=\"oi oi-magnifying-glass me-2 text-white\"></span> Search</button></div>");
                }
                formContent.CloseElement();
            }));
            builder.CloseComponent();

            // Client form, shown only for client-scoped types and bound to Search; its submit runs
            // the by-client search.
            if (CurrentRateType == ClientRates || CurrentRateType == ClientZipListRates)
            {
                builder.OpenComponent<EditForm>(55);
                builder.AddAttribute(56, "Model", (object)Search);
                builder.AddAttribute(57, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmit));
                builder.AddAttribute(58, "ChildContent", (RenderFragment<EditContext>)(context => formContent =>
                {
                    formContent.OpenElement(59, "div");
                    formContent.AddAttribute(60, "class", "row");
                    formContent.AddMarkupContent(61, "<div class=\"col-md-2\"><label class>Client</label></div>");
                    formContent.OpenElement(62, "div");
                    formContent.AddAttribute(63, "class", "col-md-2");
                    formContent.OpenComponent<InputSelect<string>>(64);
                    formContent.AddAttribute(65, "class", "form-select");
                    formContent.AddAttribute(66, "ValueExpression", (Expression<Func<string>>)(() => Search.ClientName));
                    formContent.AddAttribute(67, "Value", Search.ClientName);
                    formContent.AddAttribute(68, "ValueChanged", EventCallback.Factory.Create<string>(this, value => OnClientChanged(value)));
                    formContent.AddAttribute(69, "ChildContent", (RenderFragment)(options =>
                    {
                        options.AddMarkupContent(70, "<option value>Select Client ...</option>");
                        // The options come from _clients, as loaded at initialization or refreshed
                        // by OnClientChanged.
                        foreach (var c in _clients)
                        {
                            options.OpenElement(71, "option");
                            options.AddAttribute(72, "value", c.Value);
                            options.AddContent(73, c.Text);
                            options.CloseElement();
                        }
                    }));
                    formContent.CloseComponent();
                    formContent.CloseElement();

                    if (CurrentRateType == ClientRates || CurrentRateType == ClientZipListRates)
                    {
                        formContent.AddMarkupContent(74, "<div class=\"col-md-2\"><button type=\"submit\" class=\"btn btn-primary\"><span class=\"oi oi-magnifying-glass me-2 text-white\"></span> Search</button></div>");
                    }
                    formContent.CloseElement();
                }));
                builder.CloseComponent();
            }

            builder.OpenElement(75, "div");
            builder.AddAttribute(76, "class", "row my-3");
            builder.OpenElement(77, "div");
            builder.AddAttribute(78, "class", "col-3");
            builder.OpenElement(79, "button");
            // The Import button is available for every type; OnImportClick chooses the target
            // group.
            builder.AddAttribute(80, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnImportClick));
            builder.AddAttribute(81, "class", "btn btn-primary");
            builder.AddMarkupContent(82, "<span class=\"oi oi-plus me-2\"></span> Import");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Picks the list by the same type test used for searching. The client list is hidden
            // when empty, while the other two lists show a table even when empty, since only null
            // is checked. Each call gets its own sequence so the three tables never share a frame
            // position.
            if (CurrentRateType == ClientRates || CurrentRateType == ClientZipListRates)
            {
                if (historicalInfoClient != null && historicalInfoClient.Any())
                    RenderGroupTable(builder, 83, historicalInfoClient, true);
            }
            else if (CurrentRateType == CommercialRates)
            {
                if (historicalCommercialRates != null)
                    RenderGroupTable(builder, 84, historicalCommercialRates, false);
            }
            else if (historicalInfo != null)
            {
                RenderGroupTable(builder, 85, historicalInfo, false);
            }
        }

        /// <summary>
        /// Renders one BlazorTable grid inside a region that starts at the given sequence. With
        /// showClient true, the first column shows the client name plus the status badge and a
        /// plain Description follows. Otherwise Description carries the badge. The date, action and
        /// pager columns follow in both cases.
        /// </summary>
        private void RenderGroupTable(RenderTreeBuilder builder, int sequence, IEnumerable<ActiveGroupGridItem> items, bool showClient)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<BlazorTable.Table<ActiveGroupGridItem>>(0);
            builder.AddAttribute(1, "Items", items);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(columns =>
            {
                if (showClient)
                {
                    columns.OpenComponent<BlazorTable.Column<ActiveGroupGridItem>>(3);
                    // The Field expression names the property this column is bound to, and the
                    // Template replaces the cell's default display.
                    columns.AddAttribute(4, "Field", (Expression<Func<ActiveGroupGridItem, object>>)(x => x.ClientName));
                    columns.AddAttribute(5, "Title", "Client");
                    columns.AddAttribute(6, "Template", (RenderFragment<ActiveGroupGridItem>)(item => cell =>
                    {
                        cell.AddContent(0, item.ClientName);
                        RenderStatusBadge(cell, 1, item);
                    }));
                    columns.CloseComponent();

                    AddColumn(columns, 7, "Description", x => x.Description);
                }
                else
                {
                    columns.OpenComponent<BlazorTable.Column<ActiveGroupGridItem>>(8);
                    columns.AddAttribute(9, "Title", "Description");
                    columns.AddAttribute(10, "Field", (Expression<Func<ActiveGroupGridItem, object>>)(x => x.Description));
                    columns.AddAttribute(11, "Template", (RenderFragment<ActiveGroupGridItem>)(item => cell =>
                    {
                        cell.AddContent(0, item.Description);
                        RenderStatusBadge(cell, 1, item);
                    }));
                    columns.CloseComponent();
                }

                AddColumn(columns, 12, "Start Date", x => x.LocalStartDate);
                AddColumn(columns, 13, "Created Date", x => x.LocalCreatedDate);
                AddColumn(columns, 14, "Published Date", x => x.LocalPublishedDate);

                columns.OpenComponent<BlazorTable.Column<ActiveGroupGridItem>>(15);
                columns.AddAttribute(16, "Title", "Action");
                // The action column has no Field, and sorting is turned off for it.
                columns.AddAttribute(17, "Sortable", false);
                columns.AddAttribute(18, "Template", (RenderFragment<ActiveGroupGridItem>)(item => cell => RenderActionMenu(cell, item)));
                columns.CloseComponent();

                // Pager with page numbers and page-size choices, without a total count.
                columns.OpenComponent<BlazorTable.Pager>(19);
                columns.AddAttribute(20, "ShowPageNumber", true);
                columns.AddAttribute(21, "ShowTotalCount", false);
                columns.AddAttribute(22, "ShowPageSizes", true);
                columns.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Adds a plain column showing the property picked by field. The region lets each caller
        /// pass a single sequence per column.
        /// </summary>
        private static void AddColumn(RenderTreeBuilder builder, int sequence, string title, Expression<Func<ActiveGroupGridItem, object>> field)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<BlazorTable.Column<ActiveGroupGridItem>>(0);
            builder.AddAttribute(1, "Title", title);
            builder.AddAttribute(2, "Field", field);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// The badge checks flags in the order Active, Archive, Published, else Draft, and the
        /// class and the text use the same order so they agree. For example, IsActive false,
        /// IsArchive true and IsPublished true give a grey "Archive" pill.
        /// </summary>
        private static void RenderStatusBadge(RenderTreeBuilder builder, int sequence, ActiveGroupGridItem item)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "span");
            builder.AddAttribute(1, "data-bs-toggle", "tooltip");
            builder.AddAttribute(2, "data-bs-placement", "top");
            builder.AddAttribute(3, "title", "Tooltip on top");
            builder.AddAttribute(4, "class", "m-2 " + (item.IsActive ? "badge rounded-pill bg-primary" : item.IsArchive ? "badge rounded-pill bg-secondary text-white" : item.IsPublished ? "badge rounded-pill bg-success" : "badge rounded-pill bg-warning text-dark"));
            builder.AddContent(5, item.IsActive ? "Active" : item.IsArchive ? "Archive" : item.IsPublished ? "Published" : "Draft");
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Dropdown for one row, built in the cell's own template builder, so numbering starts at 0
        /// without a region. Rows with IsPublished true get View and Copy; others get Edit and
        /// Delete, so only unpublished groups can be deleted here. View and Edit both call Edit and
        /// open the same management page.
        /// </summary>
        private void RenderActionMenu(RenderTreeBuilder builder, ActiveGroupGridItem item)
        {
            builder.AddMarkupContent(0, "<a class=\"nav-link\" href=\"#\" id=\"navbarDropdown\" role=\"button\" data-bs-toggle=\"dropdown\" aria-expanded=\"false\"><span class=\"oi oi-ellipses\"></span></a>");
            builder.OpenElement(1, "ul");
            builder.AddAttribute(2, "class", "dropdown-menu");
            builder.AddAttribute(3, "aria-labelledby", "navbarDropdown");

            if (item.IsPublished)
            {
                RenderMenuButton(builder, 4, "oi oi-eye text-primary me-2", "View", EventCallback.Factory.Create<MouseEventArgs>(this, () => Edit(item)));
                RenderMenuButton(builder, 5, "oi oi-document text-primary me-2", "Copy", EventCallback.Factory.Create<MouseEventArgs>(this, () => CopyActiveGroup(item.ActiveGroupId)));
            }
            else
            {
                RenderMenuButton(builder, 6, "oi oi-pencil text-primary me-2", "Edit", EventCallback.Factory.Create<MouseEventArgs>(this, () => Edit(item)));
                builder.AddMarkupContent(7, "<li><hr class=\"dropdown-divider\"></li>");
                RenderMenuButton(builder, 8, "oi oi-trash text-danger me-2", "Delete", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteDraftedActiveGroup(item)));
            }

            builder.CloseElement();
        }

        /// <summary>
        /// Writes one dropdown item: a button carrying the click callback, with the icon span and
        /// text written as markup. The type attribute "button" keeps it from acting as a submit
        /// button.
        /// </summary>
        private static void RenderMenuButton(RenderTreeBuilder builder, int sequence, string iconCss, string text, EventCallback<MouseEventArgs> onClick)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "li");
            builder.OpenElement(1, "button");
            builder.AddAttribute(2, "onclick", onClick);
            builder.AddAttribute(3, "class", "btn dropdown-item");
            builder.AddAttribute(4, "type", "button");
            builder.AddMarkupContent(5, $"<span class=\"{iconCss}\"></span> {text}");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }
        #endregion

    }
}

/*
 * Renders the management page for one rate group, chosen by the route Id. It loads the group and
 * its rates through the clients, then draws a heading, a back link, four modal dialogs and a
 * DevExpress grid whose layout depends on whether the group is published. Toolbar buttons and row
 * actions open the dialogs. After the first render the page subscribes to the dialogs' submit
 * events and reacts by reloading rates or navigating away. The render tree is built by hand; its
 * helpers open regions so each can number its frames from zero.
 */
using System.Net.Http;
using System.Threading.Tasks;
using ParcelPrep.Web.Client;
using DevExpress.Blazor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Client.Pages.Core;
using System.Collections.Generic;
using System;
using System.Linq;
using DaldeZoCore.Common.Models;
using ParcelPrep.Web.Client.Pages.ActiveGroup;
using ParcelPrep.Web.Shared;
using ParcelPrep.Web.Client.Managers;

namespace ParcelPrep.Web.Client.Pages.Rates;


/// <summary>
/// The Authorize attribute limits this route to users in the named role.
/// </summary>
[Authorize(Roles = "System Administrator")]
[Route("/rates/management/{Id:int}")]
public class RateManagement : ComponentBase
{
    /// <summary>
    /// Route value identifying the group. It is used to fetch the group and its rates, to stamp new
    /// rates, and as the publish form's Id.
    /// </summary>
    [Parameter]
    public int Id { get; set; } = default!;
    [Inject] protected RatesClient _ratesClient { get; set; } = default!;
    [Inject] protected ActiveGroupClient _activeGroupClient { get; set; } = default!;
    [Inject] protected NavigationManager _navigationManager { get; set; }
    [Inject] protected ToastService _toastService { get; set; }

    /// <summary>
    /// Written by DeleteRate and read later by CompleteModalDelete, so it carries the chosen rate
    /// across the confirmation dialog.
    /// </summary>
    private int currentRateId;
    /// <summary>
    /// Stays null until the first successful load. While it is null the grid area is not rendered
    /// at all.
    /// </summary>
    private List<RateVM>? _rates;
    /// <summary>
    /// Starts with tomorrow's UTC date at midnight as StartDate.
    /// </summary>
    private ActiveGroupPublishVM editContext = new() { StartDate = DateTime.UtcNow.Date.AddDays(1) };
    private ActiveGroupVM? _currentActiveGroup;


    /// <summary>
    /// These start as plain instances and are replaced by the component reference captures in
    /// BuildRenderTree when the real components render.
    /// </summary>
    private DialogBase _rateViewDialog = new();
    private DialogBase _rateEditDialog = new();
    private RateAddOrUpdate _edit = new();
    private RateView _view = new();
    private DialogBase activeGroupDialog = new();
    private DialogBase _confirmRateDeletion = new();
    private ActiveGroupPublish _currentActiveGroupForm = new();
    private IReadOnlyList<object> SelectedDataItems { get; set; }
    /// <summary>
    /// Set from the group type during initialisation. It picks the heading word, the back and
    /// post-publish targets, and the container column field, and it is passed to the edit and view
    /// forms.
    /// </summary>
    private bool isContainerRates = false;

    [Inject]
    private SessionStorageAccessor _sessionStorageAccessor { get; set; }

    [Inject]
    IAuthorizationService _authorizationService { get; set; }
    [Inject]
    private IAuthenticationManager _authenticationManager { get; set; }
    
    protected override async Task OnInitializedAsync()
    {
        // If the lookup fails, _currentActiveGroup and _rates stay null, so only the heading, the
        // back link and the dialogs render.
        var activeGroup = await _activeGroupClient.GetActiveGroupById(Id);
        if (activeGroup.Succeeded)
        {
            isContainerRates = DisplayModelUtility.IsContainerRate(activeGroup.Data.Type);
            // Stores true only for type SYSTEMRATES, and false for any other type, under the
            // session storage key.
            await _sessionStorageAccessor.SetValueAsync<bool?>("ISSYSTEMRATE", activeGroup.Data.Type == "SYSTEMRATES");
            _currentActiveGroup = activeGroup.Data;
            // Rates load only after the group is known, so the grid never renders without a group.
            await LoadRatesAsync();
        }
    }

    protected override void OnAfterRender(bool firstRender)
    {
        // Subscribing waits for the first render because the reference captures have then swapped
        // in the rendered dialog instances. Handlers attached earlier would sit on the discarded
        // placeholders. Limiting this to the first render keeps each handler from being added more
        // than once.
        if (firstRender)
        {
            _rateEditDialog.OnModalSubmit += rateEditDialog_OnModalSubmit;
            _confirmRateDeletion.OnModalSubmit += CompleteModalDelete;
            activeGroupDialog.OnModalSubmit += CompleteModalPublish;
        }
    }

    private async Task EditRate(RateVM vm)
    {
        // The dialog is opened before the form is filled, so _edit must already be the captured
        // RateAddOrUpdate instance.
        await _rateEditDialog.ShowModal();
        await _edit.LoadRate(vm);
    }

    private async Task AddRow()
    {
        await _rateEditDialog.ShowModal();
        // The new RateVM carries only the group id, so the form starts empty but the rate belongs
        // to this group.
        await _edit.LoadRate(new RateVM() { FkActiveGroupId = this.Id });
    }

    private void Grid_CustomizeElement(GridCustomizeElementEventArgs e)
    {
        // Odd visible indexes get the alternate class: rows 1, 3 and 5 do, rows 0, 2 and 4 don't.
        if (e.ElementType == GridElementType.DataRow && e.VisibleIndex % 2 == 1)
        {
            e.CssClass = "alt-item";
        }

        if (e.ElementType == GridElementType.HeaderCell)
        {
            e.Style = "background-color: rgba(0, 0, 0, 0.08)";
            e.CssClass = "header-bold";
        }
    }

    private async Task DeleteRate(RateVM rateToDelete)
    {
        // Only the id is kept; the delete itself waits for the confirmation dialog's submit.
        currentRateId = (int)rateToDelete.Id;
        await _confirmRateDeletion.ShowModal();
        _confirmRateDeletion.SetDialogState(DialogType.PRIMARY, "Are you sure you want to delete the selected rate?");
    }

    /// <summary>
    /// Runs from the dialog's plain event rather than a Blazor event callback. It is therefore
    /// async void and has to call StateHasChanged itself to re-render.
    /// </summary>
    private async void CompleteModalDelete()
    {
        // Uses the id saved by DeleteRate.
        var result = await _ratesClient.DeleteRate(currentRateId);
        if (result != null)
        {
            // Only a successful delete reloads the list and shows the first server message as a
            // toast. A null or failed result just re-renders.
            if (result.Succeeded)
            {
                await LoadRatesAsync();
                _toastService.ShowToast(result.Messages.FirstOrDefault(), result.Succeeded ? ToastLevel.Success : ToastLevel.Error);
            }
        }
        StateHasChanged();
    }

    /// <summary>
    /// Raised when the add/edit dialog submits. Reloading picks up the added or changed rate, and
    /// the explicit StateHasChanged is needed because a plain event does not trigger a render.
    /// </summary>
    private async void rateEditDialog_OnModalSubmit()
    {
        await LoadRatesAsync();
        StateHasChanged();
    }

    private async Task LoadRatesAsync()
    {
        // Replaces the whole list with the response's Data. If Data is null, the grid area
        // disappears on the next render.
        _rates = (await _ratesClient.GetRates(Id)).Data;
    }

    private async Task ViewRate(RateVM vm)
    {
        await _rateViewDialog.ShowModal();
        // The container flag is passed along so the view can choose its fields.
        await _view.LoadRate(vm, isContainerRates);
    }

    private void CompleteModalPublish()
    {
        // After a publish is confirmed, leaves for the same list page the Back link points to.
        if (isContainerRates == true)
        {
            _navigationManager.NavigateTo($"/containerrates/history");
        }
        else
        {
            _navigationManager.NavigateTo($"/rate/global");
        }
    }

    private async Task Publish()
    {
        await activeGroupDialog.ShowModal();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container");

        builder.OpenElement(2, "h3");
        builder.AddContent(3, "Edit ");
        // Maps the group type to a label. For example, SYSTEMRATES on a container group gives
        // "Edit System Container Rates", and any other type gives an empty word.
        builder.AddContent(4, _currentActiveGroup?.Type == "SYSTEMRATES" ? "System" : _currentActiveGroup?.Type == "COMMERCIALRATES" ? "Commercial" : string.Empty);
        builder.AddContent(5, " ");
        builder.AddContent(6, isContainerRates ? "Container" : string.Empty);
        builder.AddContent(7, " Rates");
        builder.CloseElement();

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "row mb-3");
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "col-sm-12");
        builder.OpenElement(12, "a");
        builder.AddAttribute(13, "class", "btn btn-light border-dark mb-3");
        builder.AddAttribute(14, "href", isContainerRates ? "/containerrates/history" : "/rate/global");
        builder.AddMarkupContent(15, "<span class=\"oi oi-arrow-left text-primary\"></span> Back");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // The four dialogs render whatever the load state is, so their references exist before any
        // button can open them.
        builder.OpenComponent<DialogBase>(16);
        builder.AddAttribute(17, "showFooterDefaultActions", false);
        builder.AddAttribute(18, "HeaderText", "Rate Information");
        // The cascaded dialog is read from the field when the fragment runs, so the child form
        // receives the captured dialog.
        builder.AddAttribute(19, "ChildContent", (RenderFragment)(dialogBuilder => AddDialogContent(dialogBuilder, _rateViewDialog, viewBuilder =>
        {
            viewBuilder.OpenComponent<RateView>(0);
            viewBuilder.AddComponentReferenceCapture(1, value => _view = (RateView)value);
            viewBuilder.CloseComponent();
        })));
        builder.AddComponentReferenceCapture(20, value => _rateViewDialog = (DialogBase)value);
        builder.CloseComponent();

        builder.OpenComponent<DialogBase>(21);
        builder.AddAttribute(22, "showFooterDefaultActions", false);
        builder.AddAttribute(23, "ChildContent", (RenderFragment)(dialogBuilder => AddDialogContent(dialogBuilder, _rateEditDialog, editBuilder =>
        {
            editBuilder.OpenComponent<RateAddOrUpdate>(0);
            // The edit form receives the container flag as a parameter, while the view form
            // receives it through LoadRate.
            editBuilder.AddAttribute(1, "IsContainer", isContainerRates);
            editBuilder.AddComponentReferenceCapture(2, value => _edit = (RateAddOrUpdate)value);
            editBuilder.CloseComponent();
        })));
        builder.AddComponentReferenceCapture(24, value => _rateEditDialog = (DialogBase)value);
        builder.CloseComponent();

        builder.OpenComponent<DialogBase>(25);
        builder.AddAttribute(26, "HeaderText", "Confirm");
        builder.AddAttribute(27, "BodyText", "Are you sure you want to remove the selected rate information?");
        builder.AddAttribute(28, "ConfirmButtonCss", "btn btn-danger");
        builder.AddAttribute(29, "ConfirmButtonText", "Yes");
        builder.AddAttribute(30, "DeclineButtonCss", "btn btn-secondary");
        builder.AddAttribute(31, "DeclineButtonText", "Cancel");
        builder.AddComponentReferenceCapture(32, value => _confirmRateDeletion = (DialogBase)value);
        builder.CloseComponent();

        builder.OpenComponent<DialogBase>(33);
        builder.AddAttribute(34, "showFooterDefaultActions", false);
        builder.AddAttribute(35, "HeaderText", "Confirm Publish");
        builder.AddAttribute(36, "ConfirmButtonCss", "btn btn-primary");
        builder.AddAttribute(37, "ConfirmButtonText", "Publish");
        builder.AddAttribute(38, "DeclineButtonCss", "btn btn-secondary");
        builder.AddAttribute(39, "DeclineButtonText", "Cancel");
        builder.AddAttribute(40, "BodyText", "Please select a start date to confirm publish of rates. Once published edits to the selected rate group will be unavailable.");
        // The publish form gets the group Id, so it works on the same group this page shows.
        builder.AddAttribute(41, "ChildContent", (RenderFragment)(dialogBuilder => AddDialogContent(dialogBuilder, activeGroupDialog, publishBuilder =>
        {
            publishBuilder.OpenComponent<ActiveGroupPublish>(0);
            publishBuilder.AddAttribute(1, "Id", Id);
            publishBuilder.AddComponentReferenceCapture(2, value => _currentActiveGroupForm = (ActiveGroupPublish)value);
            publishBuilder.CloseComponent();
        })));
        builder.AddComponentReferenceCapture(42, value => activeGroupDialog = (DialogBase)value);
        builder.CloseComponent();

        builder.OpenElement(43, "div");
        builder.AddAttribute(44, "class", "row");
        builder.OpenElement(45, "div");
        builder.AddAttribute(46, "class", "col-sm-12");
        if (_rates != null)
        {
            // A published group is read-only: the grid shows its start date and description and
            // offers no Add or Publish buttons.
            if (_currentActiveGroup != null && _currentActiveGroup.IsPublished)
            {
                builder.OpenElement(47, "p");
                builder.AddContent(48, "Start Date: ");
                builder.AddContent(49, _currentActiveGroup.LocalStartDate);
                builder.CloseElement();
                builder.OpenElement(50, "p");
                builder.AddContent(51, "Description: ");
                builder.AddContent(52, _currentActiveGroup.Description);
                builder.CloseElement();

                builder.OpenComponent<DxGrid>(53);
                builder.AddAttribute(54, "PagerPosition", GridPagerPosition.Bottom);
                builder.AddAttribute(55, "style", "height: 480px;");
                builder.AddAttribute(56, "PageSizeSelectorVisible", true);
                builder.AddAttribute(57, "PageSizeSelectorItems", new int[] { 10, 20, 100 });
                builder.AddAttribute(58, "PagerSwitchToInputBoxButtonCount", 10);
                builder.AddAttribute(59, "PagerVisibleNumericButtonCount", 10);
                builder.AddAttribute(60, "PageSize", 10);
                builder.AddAttribute(61, "FocusedRowEnabled", false);
                builder.AddAttribute(62, "TextWrapEnabled", false);
                // Binding the list instance means a reload assigns a new list and the grid picks
                // it up on the next render.
                builder.AddAttribute(63, "Data", _rates);
                builder.AddAttribute(64, "SelectedDataItems", SelectedDataItems);
                // Two-way selection: the callback stores the grid's selection, which is passed
                // back on the next render.
                builder.AddAttribute(65, "SelectedDataItemsChanged", EventCallback.Factory.Create<IReadOnlyList<object>>(this, value => SelectedDataItems = value));
                // The published layout always uses ContainerTypeDisplay and a wider service
                // column. Its format "#0.00" prints 3.456 as "3.46", the same as "0.00".
                builder.AddAttribute(66, "Columns", (RenderFragment)(columnsBuilder => AddRateColumns(columnsBuilder, "250", "ContainerTypeDisplay", "{0:#0.00}")));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenElement(67, "div");
                builder.AddAttribute(68, "class", "card");
                builder.OpenElement(69, "div");
                builder.AddAttribute(70, "class", "card-header");
                builder.OpenElement(71, "button");
                builder.AddAttribute(72, "class", "btn btn-secondary me-2");
                builder.AddAttribute(73, "title", "Add row");
                // Created with this page as receiver, so the page re-renders after AddRow
                // completes.
                builder.AddAttribute(74, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddRow));
                builder.AddMarkupContent(75, "<span class=\"oi oi-plus me-2\"></span> Add Rate");
                builder.CloseElement();
                // Publish is offered only when at least one rate exists.
                if (_rates != null && _rates.Any())
                {
                    builder.OpenElement(76, "button");
                    builder.AddAttribute(77, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Publish));
                    builder.AddAttribute(78, "class", "btn btn-primary me-2");
                    builder.AddMarkupContent(79, "<span class=\"oi oi-cloud-upload me-2\"></span> Publish");
                    builder.CloseElement();
                }
                builder.CloseElement();

                builder.OpenElement(80, "div");
                builder.AddAttribute(81, "class", "card-body");
                builder.OpenComponent<DxGrid>(82);
                builder.AddAttribute(83, "PagerPosition", GridPagerPosition.Bottom);
                builder.AddAttribute(84, "PageSizeSelectorVisible", true);
                builder.AddAttribute(85, "PageSizeSelectorItems", new int[] { 10, 20 });
                builder.AddAttribute(86, "PagerSwitchToInputBoxButtonCount", 10);
                builder.AddAttribute(87, "PagerVisibleNumericButtonCount", 10);
                builder.AddAttribute(88, "PageSize", 10);
                builder.AddAttribute(89, "style", "height: 480px;");
                builder.AddAttribute(90, "TextWrapEnabled", false);
                builder.AddAttribute(91, "Data", _rates);
                // Container groups bind ContainerTypeDisplayMember instead of
                // ContainerTypeDisplay.
                builder.AddAttribute(92, "Columns", (RenderFragment)(columnsBuilder => AddRateColumns(columnsBuilder, "150", isContainerRates ? "ContainerTypeDisplayMember" : "ContainerTypeDisplay", "{0:0.00}")));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
            }
        }
        // These three closes end the col-sm-12 div, the row div and the outer container div, in
        // that order.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // This style element is not scoped, so its striping rules apply to every DevExpress grid
        // table in the document while the page is shown.
        builder.AddMarkupContent(93, "<style>\r\n    .dxbl-grid-table > tbody > tr:nth-child(odd){\r\n        background-color: #f8f9fa;\r\n        color: black;\r\n    }\r\n\r\n    .dxbl-grid .dxbl-grid-table > tbody > \r\n    tr:nth-child(even):not(.dxbl-grid-edit-row):not(.dxbl-grid-empty-row):not(.dxbl-grid-filter-row) > td:not(.dxbl-grid-indent-cell):not(.dxbl-grid-expand-button-cell):not(.dxbl-grid-empty-cell):not(.dxbl-grid-empty-data):not(.dxbl-grid-edit-form):not(.dxbl-grid-detail-cell) {\r\n        padding: var(--dxbl-grid-text-cell-padding-y) var(--dxbl-grid-text-cell-padding-x);\r\n        color: black;\r\n        background-color: #f8f9fa;\r\n    }\r\n\r\n    .dxbl-grid .dxbl-grid-table > tbody >\r\n    tr:nth-child(odd):not(.dxbl-grid-edit-row):not(.dxbl-grid-empty-row):not(.dxbl-grid-filter-row) > td:not(.dxbl-grid-indent-cell):not(.dxbl-grid-expand-button-cell):not(.dxbl-grid-empty-cell):not(.dxbl-grid-empty-data):not(.dxbl-grid-edit-form):not(.dxbl-grid-detail-cell) {\r\n        padding: var(--dxbl-grid-text-cell-padding-y) var(--dxbl-grid-text-cell-padding-x);\r\n        color: black;\r\n        background-color: white;\r\n    }\r\n\r\n\r\n</style>");
    }

    private static void AddDialogContent(RenderTreeBuilder builder, DialogBase dialog, RenderFragment content)
    {
        // Cascades the dialog to the content so the nested form can reach the dialog that hosts
        // it.
        builder.OpenComponent<CascadingValue<DialogBase>>(0);
        builder.AddAttribute(1, "Value", dialog);
        builder.AddAttribute(2, "ChildContent", content);
        builder.CloseComponent();
    }

    private void AddRateColumns(RenderTreeBuilder builder, string serviceTypeWidth, string containerTypeField, string measureFormat)
    {
        // Every column goes through AddColumn at its own sequence, so each sits in a separate
        // region and reuses sequences 0 to 6 inside it.
        AddColumn(builder, 0, "CarrierDisplay", "Carrier", "100", filterMenu: true, fixedLeft: true);
        AddColumn(builder, 1, "ServiceTypeDisplay", "Service Type", serviceTypeWidth, filterMenu: true, fixedLeft: true);
        AddColumn(builder, 2, containerTypeField, "Container Type", "200", filterMenu: true);
        AddColumn(builder, 3, "RateTypeDisplayValue", "Rate Type", "100", filterMenu: true, fixedLeft: true);
        AddColumn(builder, 4, "CubicFtNotOver", "Cubic Feet Not Over", "200", measureFormat);
        AddColumn(builder, 5, "WeightNotOverOz", "Weight Not Over Oz", "200", measureFormat);
        // Each call adds twelve columns: three named zones, then zones 1 through 9.
        AddZoneColumns(builder, 6, "Cost", "100");
        AddZoneColumns(builder, 7, "Charge", "130");
        AddActionColumn(builder, 8);
    }

    private static void AddZoneColumns(RenderTreeBuilder builder, int sequence, string kind, string zoneWidth)
    {
        // One region holds all zone columns. Inside it the loop reuses sequence 0 and then 1,
        // which Blazor matches by order.
        builder.OpenRegion(sequence);
        foreach (var zone in new[] { "Scf", "Ddu", "Ndc" })
        {
            // For kind "Cost" and zone "Scf" this binds CostZoneScf with caption "SCF Zone Cost".
            // The "c" format shows values as currency.
            AddColumn(builder, 0, $"{kind}Zone{zone}", $"{zone.ToUpperInvariant()} Zone {kind}", "200", "c");
        }
        for (var zone = 1; zone <= 9; zone++)
        {
            // For kind "Charge" and zone 3 this binds ChargeZone3 with caption "Zone 3 Charge" at
            // the given width.
            AddColumn(builder, 1, $"{kind}Zone{zone}", $"Zone {zone} {kind}", zoneWidth, "c");
        }
        builder.CloseRegion();
    }

    private static void AddColumn(RenderTreeBuilder builder, int sequence, string fieldName, string caption, string width, string? displayFormat = null, bool filterMenu = false, bool fixedLeft = false)
    {
        // The region lets each column use fixed inner sequence numbers however many columns the
        // caller adds.
        builder.OpenRegion(sequence);
        builder.OpenComponent<DxGridDataColumn>(0);
        // Optional attributes are added only when asked for, and each keeps its own sequence
        // number so the diff stays stable either way.
        if (filterMenu)
        {
            builder.AddAttribute(1, "FilterMenuButtonDisplayMode", GridFilterMenuButtonDisplayMode.Always);
        }
        if (fixedLeft)
        {
            builder.AddAttribute(2, "FixedPosition", GridColumnFixedPosition.Left);
        }
        if (displayFormat != null)
        {
            builder.AddAttribute(3, "DisplayFormat", displayFormat);
        }
        builder.AddAttribute(4, "FieldName", fieldName);
        builder.AddAttribute(5, "Caption", caption);
        builder.AddAttribute(6, "Width", width);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// The row menu offers View, and Edit and Delete while the group is unpublished. The row's data
    /// item is cast to RateVM, so the grid data must hold RateVM items.
    /// </summary>
    private void AddActionColumn(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<DxGridDataColumn>(0);
        // Pinned to the right so the actions stay visible while the wide zone columns scroll.
        builder.AddAttribute(1, "FixedPosition", GridColumnFixedPosition.Right);
        builder.AddAttribute(2, "Caption", "Action");
        builder.AddAttribute(3, "AllowSort", false);
        builder.AddAttribute(4, "MinWidth", 100);
        builder.AddAttribute(5, "Width", "100");
        // The template runs once per row. Context gives the row's data item, so every row's
        // actions are bound to its own rate.
        builder.AddAttribute(6, "CellDisplayTemplate", (RenderFragment<GridDataColumnCellDisplayTemplateContext>)(context => menuBuilder =>
        {
            menuBuilder.OpenComponent<DxMenu>(0);
            menuBuilder.AddAttribute(1, "DropDownActionMode", MenuDropDownActionMode.Click);
            menuBuilder.AddAttribute(2, "ItemsPosition", ItemPosition.Center);
            menuBuilder.AddAttribute(3, "CollapseItemsToHamburgerMenu", false);
            menuBuilder.AddAttribute(4, "Target", "_blank");
            // A single ellipsis item whose dropdown holds the action buttons.
            menuBuilder.AddAttribute(5, "Items", (RenderFragment)(itemsBuilder =>
            {
                itemsBuilder.OpenComponent<DxMenuItem>(0);
                itemsBuilder.AddAttribute(1, "IconCssClass", "oi oi-ellipses text-primary");
                itemsBuilder.AddAttribute(2, "Items", (RenderFragment)(subItemsBuilder =>
                {
                    var rate = (RateVM)context.DataItem;
                    // Edit and Delete are offered only while the group is unpublished.
                    var editable = _currentActiveGroup != null && !_currentActiveGroup.IsPublished;
                    if (editable)
                    {
                        // Edit, View and Delete keep sequences 0, 1 and 2, so View stays matched
                        // whether or not the other two are present.
                        AddActionItem(subItemsBuilder, 0, "oi-pencil text-primary", "Edit", () => EditRate(rate));
                    }
                    AddActionItem(subItemsBuilder, 1, "oi-eye text-primary", "View", () => ViewRate(rate));
                    if (editable)
                    {
                        AddActionItem(subItemsBuilder, 2, "oi-trash text-danger", "Delete", () => DeleteRate(rate));
                    }
                }));
                itemsBuilder.CloseComponent();
            }));
            menuBuilder.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Adds one button to a row's action menu; iconCss and text are literal values from this class.
    /// </summary>
    private void AddActionItem(RenderTreeBuilder builder, int sequence, string iconCss, string text, Func<Task> onClick)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<DxMenuItem>(0);
        builder.AddAttribute(1, "Template", (RenderFragment<IMenuItemInfo>)(menu => buttonBuilder =>
        {
            buttonBuilder.OpenElement(0, "button");
            // With this page as receiver, the page re-renders after the action's task completes.
            buttonBuilder.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
            buttonBuilder.AddAttribute(2, "class", "btn dropdown-item");
            buttonBuilder.AddAttribute(3, "type", "button");
            // Both values go in as raw markup: the icon classes are added after "oi", and the text
            // follows the icon.
            buttonBuilder.AddMarkupContent(4, $"<span class=\"oi {iconCss} me-2\"></span> {text}");
            buttonBuilder.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }
}

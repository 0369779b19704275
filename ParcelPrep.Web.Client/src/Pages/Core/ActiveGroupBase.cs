/*
 * Lists the groups of one configured type for a chosen site or subclient, and lets the user add,
 * open, copy or delete them. Its markup is drawn by hand in BuildRenderTree. A SubClientComponent
 * collects the site and subclient. When it submits, LoadGrid stores the search and
 * LoadActiveGroupGrid fetches the rows into historicalInfo, which the table and its columns
 * render. The dialog, selector and popup fields start as initial instances that rendering replaces
 * through reference captures. Deleting and copying share _currentActiveGroupId: a row action
 * stores the id first, and the confirm dialog or copy popup reads it later.
 */
using BlazorTable;
using DevExpress.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Security.Claims;
using System.Text.Json;
using System.Threading.Tasks;
using DaldeZoCore.Common.Models;
using Microsoft.AspNetCore.Authorization;
using ParcelPrep.Web.Client.Extensions;

namespace ParcelPrep.Web.Client.Pages.Core
{
    public class ActiveGroupBase : ComponentBase
    {
        #region Dependency Injections
        [Inject] private SessionStorageAccessor _sessionStorageAccessor { get; set; }
        [Inject] private ActiveGroupClient _activeGroupClient { get; set; }
        [Inject] private NavigationManager _navigationManager { get; set; }
        [Inject] private IAuthorizationService _authorizationService { get; set; }
        [Inject] private ToastService _toastService { get; set; }
        [Inject] private IAuthenticationManager _authenticationManager { get; set; }
        #endregion

        #region Params
        /// <summary>
        /// Route prefix for every navigation: a group is opened at this prefix followed by
        /// /management/ and the group id.
        /// </summary>
        [Parameter] public string ActiveGroupTypeRoute { get; set; }
        /// <summary>
        /// Type key sent to every client call and stored on new groups. The value "MARKUPS" makes
        /// copying go through a popup and adds Description and End Date columns.
        /// </summary>
        [Parameter] public string ActiveGroupType { get; set; }
        [Parameter] public string ActiveGroupTypeDisplay { get; set; }
        /// <summary>
        /// When true, groups are loaded and created per subclient, and the Add button needs both
        /// site and subclient. When false, only the site counts.
        /// </summary>
        [Parameter] public bool ShowSubclientOption { get; set; }
        /// <summary>
        /// Rendered after the Add button, inside the same column div.
        /// </summary>
        [Parameter] public RenderFragment? ChildContent { get; set; }
        #endregion
        #region Fields
        /// <summary>
        /// Starts as an initial instance and is replaced by the rendered dialog through the
        /// reference capture. OnAfterRender subscribes to that replacement.
        /// </summary>
        private DialogBase _confirmActiveGroupDeletion = new();
        /// <summary>
        /// Initial instance so BuildRenderTree and the loaders have an object to read Search from
        /// before the rendered selector is captured.
        /// </summary>
        private SubClientComponent subclientComponent = new();
        /// <summary>
        /// Replaced by the rendered popup through its reference capture, so ShowAsync and
        /// CloseAsync act on the instance on screen.
        /// </summary>
        private DxPopup copyActiveGroupPopup = new();
        /// <summary>
        /// Site name taken at the moment a copy starts and passed to the copy popup body.
        /// </summary>
        private string siteName = string.Empty;
        /// <summary>
        /// Rows shown in the table. While this is null the table is left out of the markup, but an
        /// empty sequence still renders it.
        /// </summary>
        private IEnumerable<ActiveGroupGridItem>? historicalInfo;
        private ClaimsPrincipal _user;
        /// <summary>
        /// Id of the group a pending delete or copy acts on. Each row action overwrites it, so the
        /// confirm dialog and the popup use the last id chosen.
        /// </summary>
        private int _currentActiveGroupId;
        #endregion

        #region Properties
        /// <summary>
        /// Last search passed in by the selector. The grid queries read subclientComponent.Search
        /// instead of this.
        /// </summary>
        public ActiveGroupSearch CurrentSearch { get; internal set; }
        #endregion

        protected async override Task OnInitializedAsync()
        {
            // Loaded once here; CreateActiveGroup reads the user id and client name from these
            // claims.
            _user = await _authenticationManager.CurrentUser();
        }

        protected override void OnAfterRender(bool firstRender)
        {
            // Subscribing on the first render alone attaches the handler once. By then the
            // reference capture has put the rendered dialog into the field, whereas an earlier
            // subscription would attach to the initial instance.
            if (firstRender)
            {
                _confirmActiveGroupDeletion.OnModalSubmit += OnActiveGroupDeleted;
            }
        }

        /// <summary>
        /// Declared async void because the selector takes it as a plain
        /// Action&lt;ActiveGroupSearch&gt;, so the caller cannot await the reload.
        /// </summary>
        private async void LoadGrid(ActiveGroupSearch search)
        {
            CurrentSearch = search;
            await LoadActiveGroupGrid();
        }

        private void Edit(ActiveGroupGridItem vm)
        {
            // Both View and Edit call this, so published and draft groups open the same management
            // page. For example, route "/markups" and id 42 give "/markups/management/42".
            _navigationManager.NavigateTo($"{ActiveGroupTypeRoute}/management/{vm.ActiveGroupId}");
        }

        private async Task CopyActiveGroup(int activeGroupId)
        {
            _currentActiveGroupId = activeGroupId;

            siteName = subclientComponent.Search.SiteName;
            // Markup groups are copied through the popup. Its CopyActiveGroup body uses the id and
            // site name stored above and reports back through CopyGroup. Other types are copied at
            // once, and the new id in result.Data is opened.
            if (ActiveGroupType == "MARKUPS")
            {
                await copyActiveGroupPopup.ShowAsync();
            }
            else
            {
                var result = await _activeGroupClient.CopyActiveGroup(activeGroupId);
                // On failure the user stays on the list and sees no message.
                if (result.Succeeded)
                {
                    _navigationManager.NavigateTo($"{ActiveGroupTypeRoute}/management/{result.Data}");
                }
            }
        }

        private async Task LoadActiveGroupGrid()
        {

            // Both branches query with the selector's current Search. StateHasChanged is needed
            // because this also runs from async void callbacks, outside a Blazor event handler.
            if (ShowSubclientOption)
            {
                var result = await _activeGroupClient.GetActiveGroupsBySubClient(ActiveGroupType, subclientComponent.Search.SubclientName);
                historicalInfo = result.Data;
                StateHasChanged();
            }
            else
            {
                var result = await _activeGroupClient.GetActiveGroupsBySite(ActiveGroupType, subclientComponent.Search.SiteName);
                historicalInfo = result.Data;
                StateHasChanged();
            }
        }

        private async Task CreateActiveGroup()
        {
            // Only the subclient branch adds SubclientName. Both stamp the creator and client from
            // the user's claims and the creation time in UTC.
            ActiveGroupVM vm = new();
            if (ShowSubclientOption)
            {
                vm = new()
                {
                    AddedBy = _user.Claims.GetCurrentUserId(),
                    ClientName = _user.Claims.GetCurrentUserClientName(),
                    SubclientName = subclientComponent.Search.SubclientName,
                    SiteName = subclientComponent.Search.SiteName,
                    CreateDateUtc = DateTime.UtcNow,
                    Type = ActiveGroupType
                };
            }
            else
            {
                vm = new()
                {
                    AddedBy = _user.Claims.GetCurrentUserId(),
                    ClientName = _user.Claims.GetCurrentUserClientName(),
                    SiteName = subclientComponent.Search.SiteName,
                    CreateDateUtc = DateTime.UtcNow,
                    Type = ActiveGroupType
                };
            }
           
            var result = await _activeGroupClient.AddActiveGroup(vm);

            // result.Data holds the new group's id, so success opens its management page directly.
            if (result.Succeeded)
            {
                _navigationManager.NavigateTo($"{ActiveGroupTypeRoute}/management/{result.Data}");
            }
        }

        /// <summary>
        /// Runs when the confirm dialog submits and deletes the id that DeleteDraftedActiveGroup
        /// stored. It reloads the grid before the toast, so the removed row is already gone when
        /// the message appears.
        /// </summary>
        private async void OnActiveGroupDeleted()
        {
            var result = await _activeGroupClient.DeleteActiveGroup(_currentActiveGroupId);
            if (result.Succeeded)
            {
                await LoadActiveGroupGrid();
                _toastService.ShowToast($"{ActiveGroupTypeDisplay} group has been deleted", ToastLevel.Success);
            }
        }
        private async Task DeleteDraftedActiveGroup(ActiveGroupGridItem vm)
        {

            // Delete is offered only on draft rows, so the id stored here belongs to an
            // unpublished group.
            _currentActiveGroupId = vm.ActiveGroupId;
            await _confirmActiveGroupDeletion.ShowModal();
        }

        private async Task CancelCopyGroup()
        {
            await copyActiveGroupPopup.CloseAsync();
        }

        /// <summary>
        /// Callback from the popup's copy body. The popup closes whether or not the copy worked,
        /// and only a success opens the new group's page.
        /// </summary>
        private async Task CopyGroup(Result<int> result)
        {
            await copyActiveGroupPopup.CloseAsync();
            if (result.Succeeded)
            {
                _navigationManager.NavigateTo($"{ActiveGroupTypeRoute}/management/{result.Data}");
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed constants so the renderer can match elements across
            // renders even when the button, table or columns appear and disappear. They must stay
            // unique within each builder.
            builder.OpenComponent<DialogBase>(0);
            builder.AddAttribute(1, "HeaderText", "Confirm");
            builder.AddAttribute(2, "BodyText", "Are you sure you want to delete the selected group?");
            builder.AddAttribute(3, "ConfirmButtonCss", "btn btn-danger");
            builder.AddAttribute(4, "ConfirmButtonText", "Yes");
            builder.AddAttribute(5, "DeclineButtonCss", "btn btn-secondary");
            builder.AddAttribute(6, "DeclineButtonText", "Cancel");
            // Swaps the initial field value for the rendered dialog once this render completes.
            builder.AddComponentReferenceCapture(7, component => _confirmActiveGroupDeletion = (DialogBase)component);
            builder.CloseComponent();

            builder.OpenComponent<SubClientComponent>(8);
            builder.AddAttribute(9, "ShowSubclientOption", ShowSubclientOption);
            // When the selector submits, LoadGrid receives its search and reloads the grid.
            builder.AddAttribute(10, "PostSubmitionAction", new Action<ActiveGroupSearch>(LoadGrid));
            builder.AddComponentReferenceCapture(11, component => subclientComponent = (SubClientComponent)component);
            builder.CloseComponent();

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "row my-3");
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "col-sm-6");

            // Example: with ShowSubclientOption true, site "A" and an empty subclient, canAddGroup
            // is false and no Add button is drawn. With ShowSubclientOption false, site "A" alone
            // is enough.
            var canAddGroup = ShowSubclientOption
                ? !string.IsNullOrEmpty(subclientComponent.Search.SiteName) && !string.IsNullOrEmpty(subclientComponent.Search.SubclientName)
                : !string.IsNullOrEmpty(subclientComponent.Search.SiteName);
            if (canAddGroup)
            {
                builder.OpenElement(16, "button");
                builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CreateActiveGroup));
                builder.AddAttribute(18, "class", "btn btn-primary text-nowrap me-2");
                builder.AddMarkupContent(19, "<span class=\"oi oi-plus\"></span> Add ");
                builder.AddContent(20, ActiveGroupTypeDisplay);
                builder.AddMarkupContent(21, " Group");
                builder.CloseElement();
            }

            if (ChildContent != null)
            {
                builder.AddContent(22, ChildContent);
            }
            builder.CloseElement();
            builder.CloseElement();

            // The table appears only after the first load has assigned historicalInfo.
            if (historicalInfo != null)
            {
                builder.OpenComponent<Table<ActiveGroupGridItem>>(23);
                builder.AddAttribute(24, "Items", historicalInfo);
                builder.AddAttribute(25, "ChildContent", (RenderFragment)BuildGridColumns);
                builder.CloseComponent();
            }

            builder.OpenComponent<DxPopup>(26);
            builder.AddAttribute(27, "HeaderText", $"Copy {ActiveGroupTypeDisplay} Group");
            builder.AddAttribute(28, "CloseOnOutsideClick", false);
            builder.AddAttribute(29, "ShowCloseButton", true);
            // The body lambda runs when the popup renders its body. So it reads
            // _currentActiveGroupId and siteName as CopyActiveGroup set them just before
            // ShowAsync.
            builder.AddAttribute(30, "BodyContentTemplate", (RenderFragment<IPopupElementInfo>)(info => popupBuilder =>
            {
                popupBuilder.OpenComponent<CopyActiveGroup>(0);
                popupBuilder.AddAttribute(1, "ActiveGroupId", _currentActiveGroupId);
                popupBuilder.AddAttribute(2, "SiteName", siteName);
                popupBuilder.AddAttribute(3, "OnCancelCopyGroup", EventCallback.Factory.Create(this, CancelCopyGroup));
                popupBuilder.AddAttribute(4, "OnCopyGroup", EventCallback.Factory.Create<Result<int>>(this, CopyGroup));
                popupBuilder.CloseComponent();
            }));
            builder.AddComponentReferenceCapture(31, component => copyActiveGroupPopup = (DxPopup)component);
            builder.CloseComponent();
        }

        private void BuildGridColumns(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Column<ActiveGroupGridItem>>(0);
            builder.AddAttribute(1, "Field", (Expression<Func<ActiveGroupGridItem, object>>)(x => x.SiteName));
            builder.AddAttribute(2, "Title", "Site");
            builder.AddAttribute(3, "Template", (RenderFragment<ActiveGroupGridItem>)(item => cellBuilder =>
            {
                // The checks run in the order Active, Archive, Published, so the first true flag
                // wins. A row that is both archived and published shows a grey Archive badge, and
                // a row with none of the flags shows a yellow Draft badge.
                var badgeCss = item.IsActive ? "badge rounded-pill bg-primary"
                    : item.IsArchive ? "badge rounded-pill bg-secondary text-white"
                    : item.IsPublished ? "badge rounded-pill bg-success"
                    : "badge rounded-pill bg-warning text-dark";
                var status = item.IsActive ? "Active"
                    : item.IsArchive ? "Archive"
                    : item.IsPublished ? "Published"
                    : "Draft";

                cellBuilder.AddContent(0, item.SiteName);
                cellBuilder.OpenElement(1, "span");
                cellBuilder.AddAttribute(2, "data-bs-toggle", "tooltip");
                cellBuilder.AddAttribute(3, "data-bs-placement", "top");
                cellBuilder.AddAttribute(4, "title", "Tooltip on top");
                cellBuilder.AddAttribute(5, "class", "m-2 " + badgeCss);
                cellBuilder.AddContent(6, status);
                cellBuilder.CloseElement();
            }));
            builder.CloseComponent();

            // Markup groups get extra Description and End Date columns. Other types show only the
            // start, created and published dates besides site and action.
            if (ActiveGroupType == "MARKUPS")
            {
                builder.OpenComponent<Column<ActiveGroupGridItem>>(4);
                builder.AddAttribute(5, "Title", "Description");
                builder.AddAttribute(6, "Field", (Expression<Func<ActiveGroupGridItem, object>>)(x => x.Description));
                builder.CloseComponent();
            }

            builder.OpenComponent<Column<ActiveGroupGridItem>>(7);
            builder.AddAttribute(8, "Title", "Start Date");
            builder.AddAttribute(9, "Field", (Expression<Func<ActiveGroupGridItem, object>>)(x => x.LocalStartDate));
            builder.CloseComponent();

            if (ActiveGroupType == "MARKUPS")
            {
                builder.OpenComponent<Column<ActiveGroupGridItem>>(10);
                builder.AddAttribute(11, "Title", "End Date");
                builder.AddAttribute(12, "Field", (Expression<Func<ActiveGroupGridItem, object>>)(x => x.LocalEndDate));
                builder.CloseComponent();
            }

            builder.OpenComponent<Column<ActiveGroupGridItem>>(13);
            builder.AddAttribute(14, "Title", "Created Date");
            builder.AddAttribute(15, "Field", (Expression<Func<ActiveGroupGridItem, object>>)(x => x.LocalCreatedDate));
            builder.CloseComponent();

            builder.OpenComponent<Column<ActiveGroupGridItem>>(16);
            builder.AddAttribute(17, "Title", "Published Date");
            builder.AddAttribute(18, "Field", (Expression<Func<ActiveGroupGridItem, object>>)(x => x.LocalPublishedDate));
            builder.CloseComponent();

            builder.OpenComponent<Column<ActiveGroupGridItem>>(19);
            builder.AddAttribute(20, "Title", "Action");
            builder.AddAttribute(21, "Sortable", false);
            // Not sortable; each cell builds its dropdown from its own row through
            // BuildActionMenu.
            builder.AddAttribute(22, "Template", (RenderFragment<ActiveGroupGridItem>)(item => cellBuilder => BuildActionMenu(cellBuilder, item)));
            builder.CloseComponent();

            // The pager sits in the table's child content and shows page numbers and page size
            // choices but no total count.
            builder.OpenComponent<Pager>(23);
            builder.AddAttribute(24, "ShowPageNumber", true);
            builder.AddAttribute(25, "ShowTotalCount", false);
            builder.AddAttribute(26, "ShowPageSizes", true);
            builder.CloseComponent();
        }

        private void BuildActionMenu(RenderTreeBuilder builder, ActiveGroupGridItem item)
        {
            // This anchor opens the following list through Bootstrap's dropdown data attributes.
            builder.AddMarkupContent(0, "<a class=\"nav-link\" href=\"#\" id=\"navbarDropdown\" role=\"button\" data-bs-toggle=\"dropdown\" aria-expanded=\"false\"><span class=\"oi oi-ellipses\"></span></a>");
            builder.OpenElement(1, "ul");
            builder.AddAttribute(2, "class", "dropdown-menu");
            builder.AddAttribute(3, "aria-labelledby", "navbarDropdown");

            // Published groups get View and Copy; drafts get Edit and Delete. The two branches use
            // separate sequence ranges, so the renderer treats them as different content.
            if (item.IsPublished)
            {
                builder.OpenElement(4, "li");
                builder.OpenElement(5, "button");
                builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Edit(item)));
                builder.AddAttribute(7, "class", "btn dropdown-item");
                builder.AddAttribute(8, "type", "button");
                builder.AddMarkupContent(9, "<span class=\"oi oi-eye text-primary me-2\"></span> View");
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(10, "li");
                builder.OpenElement(11, "button");
                builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => CopyActiveGroup(item.ActiveGroupId)));
                builder.AddAttribute(13, "class", "btn dropdown-item");
                builder.AddAttribute(14, "type", "button");
                builder.AddMarkupContent(15, "<span class=\"oi oi-document text-primary me-2\"></span> Copy");
                builder.CloseElement();
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(16, "li");
                builder.OpenElement(17, "button");
                builder.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Edit(item)));
                builder.AddAttribute(19, "class", "btn dropdown-item");
                builder.AddAttribute(20, "type", "button");
                builder.AddMarkupContent(21, "<span class=\"oi oi-pencil text-primary me-2\"></span> Edit");
                builder.CloseElement();
                builder.CloseElement();

                // The divider appears only in the draft menu, setting Delete apart from Edit.
                builder.AddMarkupContent(22, "<li><hr class=\"dropdown-divider\"></li>");

                builder.OpenElement(23, "li");
                builder.OpenElement(24, "button");
                builder.AddAttribute(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteDraftedActiveGroup(item)));
                builder.AddAttribute(26, "class", "btn dropdown-item");
                builder.AddAttribute(27, "type", "button");
                builder.AddMarkupContent(28, "<span class=\"oi oi-trash text-danger me-2\"></span> Delete");
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();
        }
    }
}

/*
 * Shows a paged list of users in a DevExpress grid and lets an administrator create or edit users
 * in a modal dialog, send invites, and block or unblock accounts. LoadPage is the single path for
 * fetching data: it asks UsersClient for a page, keeps both the paginated result and its row list,
 * and re-renders. The grid, the hand-built pager and the row menus all read that shared state, and
 * the pager derives the next page number from it. Editing fetches the full user, opens the
 * captured dialog and hands the model to the captured UserEdit child. The dialog's submit event,
 * subscribed once after the first render, reloads the current page and forces a full reload when
 * the signed-in user edited themselves.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DevExpress.Blazor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using ParcelPrep.Web.Client.Extensions;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.Infrastructure;
using ParcelPrep.Web.Shared;

namespace ParcelPrep.Web.Client.Pages.UserManagement
{
    /// <summary>
    /// Only users in the "System Administrator" role can reach this page, which is served at
    /// /users.
    /// </summary>
    [Authorize(Roles = "System Administrator")]
    [Route("/users")]
    public class Users : ComponentBase
    {
        /// <summary>
        /// Path of an SVG sprite file; PagerIcon appends "#" and a symbol name to point at one icon
        /// inside it.
        /// </summary>
        private const string PagerIconBase = "_content/DevExpress.Blazor/dx-blazor-f98cd0f48e.svg";

        private bool IsModalOpen;
        /// <summary>
        /// Assigned by the reference capture at sequence 15 while rendering, so it is null until
        /// the first render has completed.
        /// </summary>
        private DialogBase updateUserDialog;
        private DxGrid grid = new();
        /// <summary>
        /// Null means the first page has not arrived yet; BuildRenderTree then shows a loading
        /// message and skips the grid and pager.
        /// </summary>
        private List<UserVM.Index>? users = null;
        /// <summary>
        /// The user last fetched for the dialog; after a submit its UserId is compared with the
        /// signed-in user's id.
        /// </summary>
        private UserVM.Edit currentUser;
        /// <summary>
        /// Supplies CurrentPage, TotalPages, HasPreviousPage and HasNextPage to the pager and to
        /// the page navigation methods.
        /// </summary>
        private PaginatedResult<UserVM.Index> paginatedResult;

        [Inject] protected UsersClient _usersClient { get; set; }
        [Inject] private SessionStorageAccessor _sessionStorageAccessor { get; set; }
        [Inject] protected ToastService _toastService { get; set; }
        [Inject] protected NavigationManager _navigationManager { get; set; }
        [Inject] private IAuthorizationService _authorizationService { get; set; }
        [Inject] private IAuthenticationManager _authenticationManager { get; set; }

        /// <summary>
        /// Replaced by the instance captured at sequence 14 once the dialog renders its content.
        /// </summary>
        private UserEdit _element = new();

        /// <summary>
        /// Until this finishes, users stays null and the page renders only the header, the button,
        /// the dialog and the loading text.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // Loads the first page
            await LoadPage(1);
        }

        /// <summary>
        /// The dialog is rendered before the loading check, so its reference is captured on the
        /// first render even while data is still loading.
        /// </summary>
        protected override void OnAfterRender(bool firstRender)
        {
            // Subscribing only on the first render keeps the handler attached once; a second
            // subscription would run a reload twice for every submit.
            if (firstRender)
            {
                updateUserDialog.OnModalSubmit += OnUserUpdateSubmit;
            }
        }

        #region Event Handlers
        /// <summary>
        /// Wired to the grid's PageIndexChanged callback, and passes the grid's index to LoadPage
        /// unchanged.
        /// </summary>
        private async void OnPageIndexChanged(int newPageIndex)
        {
            await LoadPage(newPageIndex);
        }


        /// <summary>
        /// Sends an invite to the row's email address and reports the result in a toast.
        /// </summary>
        private async Task SendUserInvite(UserVM.Index vm)
        {
            var response = await _usersClient.InviteUser(vm.Email);

            if (response.Succeeded)
            {
                _toastService.ShowToast($"User invite sent to: {vm.Email}", ToastLevel.Success);
            }
            else
            {
                // On failure only the first server message is shown; with no messages the text
                // after the colon is empty.
                _toastService.ShowToast($"Could not send user invite: {response.Messages.FirstOrDefault()}", ToastLevel.Error);
            }
        }

        /// <summary>
        /// Toggles the block state on the server and then mirrors the change in the local row
        /// instead of reloading the page.
        /// </summary>
        private async Task BlockOrUnblockUser(UserVM.Index user)
        {
            var response = await _usersClient.BlockOrUnblockUser(user.UserId);
            // The null check lets the else branch handle a missing response as well as a failed
            // one.
            if (response is not null && response.Succeeded)
            {
                // This branch runs only when Succeeded is true, so the level picked here is always
                // Success.
                _toastService.ShowToast(
                    response.Messages.FirstOrDefault(), response.Succeeded
                        ? ToastLevel.Success
                        : ToastLevel.Error);

                // The clicked row comes from the current page, so it is looked up by UserId in
                // users to find its position.
                int index = users.IndexOf(users.Where(x => x.UserId == user.UserId).FirstOrDefault());

                // Flipping the local flag updates both the switch in the Blocked column and the
                // Block/Unblock label in the menu.
                users[index].Blocked = !users[index].Blocked;
                StateHasChanged();
            }
            else
                _toastService.ShowError(response?.Messages?.FirstOrDefault());
        }

        /// <summary>
        /// Also used by the Create User button, which passes an empty Index, so that button fetches
        /// whatever GetUserById returns for a default UserId.
        /// </summary>
        private async Task EditUserModal(UserVM.Index user)
        {
            var response = await _usersClient.GetUserById(user.UserId);
            var map = response.Data;

            currentUser = map;

            // The dialog is shown first, and the fetched model is then passed to the UserEdit
            // instance rendered inside it.
            await updateUserDialog.ShowModal();
            await _element.LoadUser(map);
        }

        /// <summary>
        /// Attached to the dialog's OnModalSubmit event in OnAfterRender, which is why it is async
        /// void rather than returning a Task.
        /// </summary>
        private async void OnUserUpdateSubmit()
        {
            //Reloads the current page
            await LoadPage(paginatedResult.CurrentPage);

            // Reads the signed-in user's claims to compare their id with the user that was just
            // edited.
            var user = await _authenticationManager.CurrentUser();
            var userId = user.Claims.GetCurrentUserId();

            //Forces authentication state to refresh with new user data
            if (currentUser != null && userId == currentUser.UserId)
            {
                // The true argument forces a full browser load rather than in-app navigation.
                _navigationManager.NavigateTo("/users", true);
            }
        }
        #endregion

        #region Paging
        /// <summary>
        /// Each pager method computes a page number and goes through LoadPage, so data and pager
        /// state are always replaced together.
        /// </summary>
        private async Task FirstPage()
        {
            await LoadPage(page: 1);
        }

        /// <summary>
        /// Both fields are taken from one response so the rows and the pager figures always
        /// describe the same page.
        /// </summary>
        private async Task LoadPage(int page)
        {
            paginatedResult = await _usersClient.GetAllUsers(page);
            users = paginatedResult.Data;
            // The explicit re-render covers callers that are not event callbacks, such as the
            // dialog's submit handler.
            StateHasChanged();
        }

        private async Task NextPage()
        {
            // The Next button is disabled when HasNextPage is false, which keeps this within
            // TotalPages; for page 3 of 5 it loads 4.
            int page = paginatedResult.CurrentPage + 1;
            await LoadPage(page);
        }

        private async Task PreviousPage()
        {
            // The Previous button is disabled when HasPreviousPage is false; for page 3 of 5 this
            // loads 2.
            int page = paginatedResult.CurrentPage - 1;
            await LoadPage(page);
        }

        private async Task LastPage()
        {
            // For page 3 of 5 this jumps straight to 5.
            int page = paginatedResult.TotalPages;
            await LoadPage(page);
        }
        #endregion

        #region Rendering
        /// <summary>
        /// The render tree is written by hand, and its fixed sequence numbers drive Blazor's
        /// diffing, so each number must stay unique and tied to the same position in the tree.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h1>User Management</h1>\r\n");

            builder.OpenElement(1, "a");
            builder.AddAttribute(2, "class", "btn btn-primary mb-3");
            builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditUserModal(new UserVM.Index())));
            builder.AddMarkupContent(4, "<span class=\"oi oi-plus\"></span> Create User");
            builder.CloseElement();
            builder.AddMarkupContent(5, "\r\n\r\n");

            // The dialog is rendered before the users check so its reference exists for
            // OnAfterRender and EditUserModal even while loading.
            builder.OpenComponent<DialogBase>(6);
            builder.AddAttribute(7, "showFooterDefaultActions", false);
            builder.AddAttribute(8, "HeaderText", "");
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(dialogContent =>
            {
                // Passes the dialog's own captured reference down to UserEdit as a cascading
                // value.
                dialogContent.OpenComponent<CascadingValue<DialogBase>>(10);
                dialogContent.AddAttribute(11, "Value", updateUserDialog);
                dialogContent.AddAttribute(12, "ChildContent", (RenderFragment)(cascadeContent =>
                {
                    cascadeContent.OpenComponent<UserEdit>(13);
                    cascadeContent.AddComponentReferenceCapture(14, value => _element = (UserEdit)value);
                    cascadeContent.CloseComponent();
                }));
                dialogContent.CloseComponent();
            }));
            builder.AddComponentReferenceCapture(15, value => updateUserDialog = (DialogBase)value);
            builder.CloseComponent();

            // Returning here keeps the grid and pager from reading paginatedResult before it is
            // set.
            if (users == null)
            {
                builder.AddMarkupContent(16, "<p>Loading...</p>");
                return;
            }

            // The grid's capture uses 95 because sequences 21 to 94 are taken by BuildColumns.
            builder.OpenComponent<DxGrid>(17);
            builder.AddAttribute(18, "Data", users);
            builder.AddAttribute(19, "PageIndexChanged", EventCallback.Factory.Create<int>(this, OnPageIndexChanged));
            builder.AddAttribute(20, "Columns", (RenderFragment)BuildColumns);
            builder.AddComponentReferenceCapture(95, value => grid = (DxGrid)value);
            builder.CloseComponent();

            // A custom pager with first, previous, current-of-total, next and last items.
            builder.OpenElement(96, "nav");
            builder.AddAttribute(97, "aria-label", "...");
            builder.OpenElement(98, "ul");
            builder.AddAttribute(99, "class", "pagination");

            builder.OpenElement(100, "li");
            builder.AddAttribute(101, "class", "page-item");
            builder.OpenElement(102, "button");
            // The disabled state is set twice, once as a CSS class for the look and once as the
            // disabled attribute that blocks clicks.
            builder.AddAttribute(103, "class", "dxbl-btn dxbl-btn-outline-secondary  " + (paginatedResult.HasPreviousPage ? "" : "dxbl-disabled"));
            builder.AddAttribute(104, "disabled", !paginatedResult.HasPreviousPage);
            builder.AddAttribute(105, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, FirstPage));
            builder.AddMarkupContent(106, PagerIcon("dx-chevron-double-left"));
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(107, "\r\n            ");

            builder.OpenElement(108, "li");
            builder.AddAttribute(109, "class", "page-item");
            builder.OpenElement(110, "button");
            builder.AddAttribute(111, "class", "dxbl-btn dxbl-btn-outline-secondary " + (paginatedResult.HasPreviousPage ? "" : "dxbl-disabled"));
            builder.AddAttribute(112, "disabled", !paginatedResult.HasPreviousPage);
            builder.AddAttribute(113, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, PreviousPage));
            builder.AddMarkupContent(114, PagerIcon("dx-chevron-left"));
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(115, "\r\n            ");

            builder.OpenElement(116, "li");
            builder.AddAttribute(117, "class", "px-2 my-auto");
            builder.OpenElement(118, "span");
            // With CurrentPage 3 and TotalPages 5 the span reads "3 of 5".
            builder.AddContent(119, paginatedResult.CurrentPage);
            builder.AddContent(120, " of ");
            builder.AddContent(121, paginatedResult.TotalPages);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(122, "\r\n            ");

            builder.OpenElement(123, "li");
            builder.AddAttribute(124, "class", "page-item");
            builder.AddAttribute(125, "aria-current", "page");
            builder.OpenElement(126, "button");
            builder.AddAttribute(127, "class", "dxbl-btn dxbl-btn-outline-secondary " + (paginatedResult.HasNextPage ? "" : "dxbl-disabled"));
            builder.AddAttribute(128, "disabled", !paginatedResult.HasNextPage);
            builder.AddAttribute(129, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, NextPage));
            builder.AddMarkupContent(130, PagerIcon("dx-chevron-right"));
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(131, "\r\n            ");

            builder.OpenElement(132, "li");
            builder.AddAttribute(133, "class", "page-item");
            builder.OpenElement(134, "button");
            builder.AddAttribute(135, "class", "dxbl-btn dxbl-btn-outline-secondary " + (paginatedResult.HasNextPage ? "" : "dxbl-disabled"));
            builder.AddAttribute(136, "disabled", !paginatedResult.HasNextPage);
            builder.AddAttribute(137, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, LastPage));
            builder.AddMarkupContent(138, PagerIcon("dx-chevron-double-right"));
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// For example, "dx-chevron-left" yields an svg whose use element points to the sprite path
        /// followed by "#dx-chevron-left".
        /// </summary>
        private static string PagerIcon(string iconName)
        {
            return "<svg class=\"dxbl-image\" aria-hidden=\"true\" focusable=\"false\"><use href=\"" + PagerIconBase + "#" + iconName + "\"></use></svg>";
        }

        /// <summary>
        /// Each AddDataColumn call uses four sequence numbers, so the calls start at 21, 26, 31, 36
        /// and 41 and leave 25, 30, 35, 40 and 45 free for whitespace markup.
        /// </summary>
        private void BuildColumns(RenderTreeBuilder columns)
        {
            AddDataColumn(columns, 21, "Email", "Email");
            columns.AddMarkupContent(25, "\r\n            ");
            AddDataColumn(columns, 26, "FullName", "Full Name");
            columns.AddMarkupContent(30, "\r\n            ");
            AddDataColumn(columns, 31, "ClientName", "Client");
            columns.AddMarkupContent(35, "\r\n            ");
            AddDataColumn(columns, 36, "SiteName", "Site");
            columns.AddMarkupContent(40, "\r\n            ");
            AddDataColumn(columns, 41, "SubClientName", "SubClient");
            columns.AddMarkupContent(45, "\r\n            ");

            // A read-only switch, disabled so it only shows the row's Blocked value; changes go
            // through the Block/Unblock menu item.
            columns.OpenComponent<DxGridDataColumn>(46);
            columns.AddAttribute(47, "Caption", "Blocked");
            columns.AddAttribute(48, "AllowSort", (bool?)false);
            columns.AddAttribute(49, "MinWidth", 100);
            columns.AddAttribute(50, "Width", "100");
            columns.AddAttribute(51, "CellDisplayTemplate", (RenderFragment<GridDataColumnCellDisplayTemplateContext>)(context => cell =>
            {
                // DataItem is cast back to the row type because the grid was given a List of
                // UserVM.Index.
                var item = (UserVM.Index)context.DataItem;

                cell.OpenElement(52, "div");
                cell.AddAttribute(53, "class", "form-check form-switch");
                cell.OpenElement(54, "input");
                cell.AddAttribute(55, "class", "form-check-input");
                cell.AddAttribute(56, "type", "checkbox");
                cell.AddAttribute(57, "role", "switch");
                cell.AddAttribute(58, "id", "flexSwitchCheckChecked");
                cell.AddAttribute(59, "checked", item.Blocked);
                cell.AddAttribute(60, "disabled");
                cell.CloseElement();
                cell.AddMarkupContent(61, "\r\n                        <label class=\"form-check-label\" for=\"flexSwitchCheckChecked\"></label>");
                cell.CloseElement();
            }));
            columns.CloseComponent();
            columns.AddMarkupContent(62, "\r\n            ");

            // A dropdown per row whose buttons capture that row's item, so each action works on
            // the row it was opened from.
            columns.OpenComponent<DxGridDataColumn>(63);
            columns.AddAttribute(64, "Caption", "Action");
            columns.AddAttribute(65, "AllowSort", (bool?)false);
            columns.AddAttribute(66, "MinWidth", 100);
            columns.AddAttribute(67, "Width", "100");
            columns.AddAttribute(68, "CellDisplayTemplate", (RenderFragment<GridDataColumnCellDisplayTemplateContext>)(context => cell =>
            {
                var item = (UserVM.Index)context.DataItem;

                cell.AddMarkupContent(69, "<a class=\"nav-link\" href=\"#\" id=\"navbarDropdown\" role=\"button\" data-bs-toggle=\"dropdown\" aria-expanded=\"false\"><span class=\"oi oi-ellipses\"></span></a>\r\n                    ");
                cell.OpenElement(70, "ul");
                cell.AddAttribute(71, "class", "dropdown-menu");
                cell.AddAttribute(72, "aria-labelledby", "navbarDropdown");

                cell.OpenElement(73, "li");
                cell.OpenElement(74, "button");
                cell.AddAttribute(75, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditUserModal(item)));
                cell.AddAttribute(76, "class", "btn dropdown-item");
                cell.AddAttribute(77, "type", "button");
                cell.AddMarkupContent(78, "<span class=\"oi oi-external-link text-primary me-2\"></span> Edit\r\n                            ");
                cell.CloseElement();
                cell.CloseElement();
                cell.AddMarkupContent(79, "\r\n\r\n                        ");

                cell.OpenElement(80, "li");
                cell.OpenElement(81, "button");
                cell.AddAttribute(82, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SendUserInvite(item)));
                cell.AddAttribute(83, "class", "btn dropdown-item");
                cell.AddAttribute(84, "type", "button");
                cell.AddMarkupContent(85, "<span class=\"oi oi-people text-primary me-2\"></span> Invite User\r\n                            ");
                cell.CloseElement();
                cell.CloseElement();
                cell.AddMarkupContent(86, "\r\n\r\n                        ");
                cell.AddMarkupContent(87, "<li><hr class=\"dropdown-divider\"></li>\r\n                        ");

                cell.OpenElement(88, "li");
                cell.OpenElement(89, "button");
                cell.AddAttribute(90, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => BlockOrUnblockUser(item)));
                cell.AddAttribute(91, "class", "btn dropdown-item");
                cell.AddAttribute(92, "type", "button");
                cell.AddMarkupContent(93, "<span class=\"oi oi-ban text-dark me-2\"></span> ");
                // The label shows the opposite of the current state, so it reads Unblock for a
                // blocked user.
                cell.AddContent(94, item.Blocked ? "Unblock" : "Block");
                cell.CloseElement();
                cell.CloseElement();

                cell.CloseElement();
            }));
            columns.CloseComponent();
        }

        /// <summary>
        /// Uses sequence through sequence+3, so callers must leave four numbers per column;
        /// sequence 26 takes 26 to 29, and 30 is the next free number.
        /// </summary>
        private static void AddDataColumn(RenderTreeBuilder columns, int sequence, string fieldName, string caption)
        {
            columns.OpenComponent<DxGridDataColumn>(sequence);
            columns.AddAttribute(sequence + 1, "FieldName", fieldName);
            columns.AddAttribute(sequence + 2, "Caption", caption);
            columns.AddAttribute(sequence + 3, "MinWidth", 100);
            columns.CloseComponent();
        }
        #endregion
    }
}

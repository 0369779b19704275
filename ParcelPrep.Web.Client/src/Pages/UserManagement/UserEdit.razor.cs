/*
 * Provides the add and edit user form, usually hosted in a dialog supplied as a cascading
 * DialogBase. Initialization loads the client list; when a UserId is routed in, it fetches that
 * user and passes it to LoadUser, which fills the site and subclient lists for the user's current
 * choices. The client, site and subclient selects cascade: each change handler clears the
 * SUBCLIENT and SITENAME session storage entries and resets the lower levels to "ALL". Submitting
 * creates or updates the user through UsersClient, then either closes the dialog with a toast or
 * shows an error. The render tree is built by hand, with regions isolating each helper's sequence
 * numbers.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Common.Utilities;
using ParcelPrep.Web.Client.Extensions;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared;

namespace ParcelPrep.Web.Client.Pages.UserManagement
{
    [Authorize(Roles = "System Administrator")]
    [Route("/users/{UserId}")]
    public class UserEdit : ComponentBase
    {
        [Inject] private SessionStorageAccessor _sessionStorageAccessor { get; set; }
        [Inject] private IAuthorizationService _authorizationService { get; set; }
        [Inject] private IAuthenticationManager _authenticationManager { get; set; }
        /// <summary>
        /// Null when the form is not inside a dialog. CloseModal and a successful submit then skip
        /// the dialog call because of the null-conditional operator.
        /// </summary>
        [CascadingParameter] DialogBase? Dialog { get; set; }

        public event Action<UserVM.Edit>? OnHide;

        [Inject] protected ToastService _toastService { get; set; }
        [Inject] protected NavigationManager _navigationManager { get; set; }

        [Inject] protected UsersClient _usersClient { get; set; }
        [Inject] protected CoreClient _core { get; set; }

        [Parameter]
        public string? UserId { get; set; }
        /// <summary>
        /// Starts as an empty model so the form can render before OnInitializedAsync finishes.
        /// LoadUser replaces it.
        /// </summary>
        UserVM.Edit currentUser = new();
        /// <summary>
        /// Option lists for the three cascading selects. Sites depend on the chosen client, and
        /// subclients depend on the chosen site.
        /// </summary>
        private List<SelectItemVM> _clients = new();
        private List<SelectItemVM> _sites = new();
        private List<SelectItemVM> _subClients = new();

        /// <summary>
        /// Value is what is stored in currentUser.Role; Text is what the select shows. For example,
        /// "Regular" is displayed as "Regular User".
        /// </summary>
        private static readonly (string Value, string Text)[] RoleOptions =
        {
            ("System Administrator", "System Administrator"),
            ("No Financial Info", "No Financial Info User"),
            ("Regular", "Regular User"),
            ("Financial User", "Financial User"),
        };

        /// <summary>
        /// Set when create or update fails, and shown in the red span at the top of the form.
        /// </summary>
        string? ErrorMessage = null;

        protected async override Task OnInitializedAsync()
        {
            // Clients are loaded whether adding or editing. Without a UserId no user is fetched
            // and currentUser keeps its initial empty model.
            _clients = await _core.GetClients();
            if (!string.IsNullOrEmpty(UserId))
            {
                var result = await _usersClient.GetUserById(UserId);
                // result.Data may be null, in which case LoadUser falls back to a new user with
                // the Regular role.
                await LoadUser(result.Data);
            }
        }

        public async Task LoadUser(UserVM.Edit? user)
        {
            // A null user becomes a new user whose Role "Regular" matches an entry in RoleOptions,
            // so the role select starts on "Regular User".
            currentUser  = user ?? new UserVM.Edit() { Role = "Regular" };

            if (currentUser.SubClientName.HasValue() || currentUser.SubClientName == "ALL")
            {
                // Subclients are fetched for the user's site name, not for the subclient name
                // being tested.
                _subClients = await _core.GetSubclients(currentUser.SiteName);
            }

            if (currentUser.SiteName.HasValue() || currentUser.SiteName == "ALL")
            {
                // This branch and the next both load sites for the client name. The site name only
                // decides whether this first load runs.
                _sites = await _core.GetSites(currentUser.ClientName);
            }

            if(currentUser.ClientName.HasValue())
            {
                _sites = await _core.GetSites(currentUser.ClientName);
            }

            // Requests a re-render so the new model and option lists appear.
            StateHasChanged();
        }

        private void CloseModal()
        {
            Dialog?.CloseModal();
        }

        private async Task OnSiteChanged(string value)
        {
            // Every location change (client, site or subclient) clears these two session storage
            // keys before updating the model.
            await _sessionStorageAccessor.RemoveAsync("SUBCLIENT");
            await _sessionStorageAccessor.RemoveAsync("SITENAME");
            currentUser.SiteName = value;
            // An empty site leaves no subclients to offer. Otherwise the subclient list is
            // reloaded for the new site.
            if (StringUtility.HasNoValue(currentUser.SiteName))
            {
                _subClients = new List<SelectItemVM>();
            }
            else
            {
                _subClients = await _core.GetSubclients(currentUser.SiteName);
            }
            // Resetting the subclient to "ALL" keeps it consistent with the new site. This call
            // also clears the session keys again and triggers the re-render.
            await OnSubclientChanged("ALL");
        }

        private async Task OnSubclientChanged(string value)
        {
            await _sessionStorageAccessor.RemoveAsync("SUBCLIENT");
            await _sessionStorageAccessor.RemoveAsync("SITENAME");
            currentUser.SubClientName = value;
            StateHasChanged();
        }

        private async Task OnClientChanged(string value)
        {
            await _sessionStorageAccessor.RemoveAsync("SUBCLIENT");
            await _sessionStorageAccessor.RemoveAsync("SITENAME");
            currentUser.ClientName = value;
            // Choosing a client reloads its sites and resets both lower levels to "ALL". The
            // subclient list stays empty until a site is picked, so the subclient select offers
            // only the placeholder and All.
            _sites = await _core.GetSites(currentUser.ClientName);
            _subClients = new List<SelectItemVM>();
            currentUser.SiteName = "ALL";
            currentUser.SubClientName = "ALL";
            StateHasChanged();
        }

        /// <summary>
        /// Runs only after DataAnnotations validation passes. An empty UserId means the form is
        /// adding a user.
        /// </summary>
        private async Task HandleValidSubmit()
        {
            IResult result;
            if (string.IsNullOrEmpty(currentUser.UserId))
            {
                result = await _usersClient.CreateUser(currentUser);
                if (result.Succeeded)
                {
                    // The invite goes to the new email only if creation succeeded. What follows
                    // depends on the create result alone, not on the invite.
                    await _usersClient.InviteUser(currentUser.Email);
                }
            }
            else
            {
                result = await _usersClient.UpdateUser(currentUser);
            }

            // On success the hosting dialog, if any, is notified and a toast is shown. On failure
            // the form stays open and ErrorMessage appears in the re-render that follows the
            // handler.
            if (result.Succeeded)
            {
                Dialog?.SubmitModal();
                _toastService.ShowToast($"User has been updated", ToastLevel.Success);
            }
            else
            {
                ErrorMessage = "User could not be updated";
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "h3");
            // Reads "Add User" for a model with no UserId and "Edit User" otherwise.
            builder.AddContent(1, string.IsNullOrEmpty(currentUser.UserId) ? "Add" : "Edit");
            builder.AddContent(2, " User");
            builder.CloseElement();

            builder.OpenComponent<EditForm>(3);
            builder.AddAttribute(4, "Model", currentUser);
            builder.AddAttribute(5, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
            // The EditContext handed to the child content is not used, because BuildFormContent
            // reads currentUser directly.
            builder.AddAttribute(6, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
            builder.CloseComponent();
        }

        private void BuildFormContent(RenderTreeBuilder builder)
        {
            // Decides whether the email is editable and whether the submit button says Add or
            // Edit. An existing user's email is shown as text and cannot be changed here.
            var isNew = string.IsNullOrEmpty(currentUser.UserId);

            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();

            // Sequence numbers jump by tens per row, giving each row a fixed range. They must stay
            // constant for each position so the renderer can diff correctly.
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "row mb-3");
            builder.OpenElement(3, "span");
            builder.AddAttribute(4, "class", "text-danger");
            // A null message renders an empty span, so this row shows text only after a failed
            // submit.
            builder.AddContent(5, ErrorMessage);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "row mb-3");
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "col-sm-6");
            if (isNew)
            {
                builder.AddMarkupContent(14, "<label>Email</label>");
                AddTextInput(builder, 15, currentUser.Email, value => { currentUser.Email = value; }, () => currentUser.Email);
            }
            else
            {
                builder.OpenElement(16, "label");
                builder.AddAttribute(17, "class", "form-label");
                builder.AddContent(18, "Email: ");
                builder.AddContent(19, currentUser.Email);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "row mb-3");
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "col-sm-6");
            builder.AddMarkupContent(24, "<label class=\"form-label\">Full Name</label>");
            AddTextInput(builder, 25, currentUser.FullName, value => { currentUser.FullName = value; }, () => currentUser.FullName);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "row mb-3");
            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "col-sm-6");
            builder.AddMarkupContent(34, "<label class=\"form-label\">Client Name</label>");
            // The client select gets no "All" entry, unlike site and subclient. It offers only the
            // placeholder and the loaded clients.
            AddSelect(builder, 35, currentUser.ClientName,
                EventCallback.Factory.Create<string>(this, OnClientChanged),
                () => currentUser.ClientName,
                SelectOptions("Select Client ...", false, _clients));
            AddValidationMessage(builder, 36, () => currentUser.ClientName);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "row mb-3");
            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "col-sm-6");
            builder.AddMarkupContent(44, "<label class=\"form-label\">Site</label>");
            AddSelect(builder, 45, currentUser.SiteName,
                EventCallback.Factory.Create<string>(this, OnSiteChanged),
                () => currentUser.SiteName,
                SelectOptions("Select Site ...", true, _sites));
            AddValidationMessage(builder, 46, () => currentUser.SiteName);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(50, "div");
            builder.AddAttribute(51, "class", "row mb-3");
            builder.OpenElement(52, "div");
            builder.AddAttribute(53, "class", "col-sm-6");
            builder.AddMarkupContent(54, "<label class=\"form-label\">Subclient</label>");
            AddSelect(builder, 55, currentUser.SubClientName,
                EventCallback.Factory.Create<string>(this, OnSubclientChanged),
                () => currentUser.SubClientName,
                SelectOptions("Select Subclient ...", true, _subClients));
            AddValidationMessage(builder, 56, () => currentUser.SubClientName);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(60, "div");
            builder.AddAttribute(61, "class", "col-sm-6");
            builder.AddMarkupContent(62, "<label class=\"form-label\">Role:</label>");
            // A role change only updates the model. Unlike the location selects, it clears no
            // session storage and loads no lists.
            AddSelect(builder, 63, currentUser.Role,
                EventCallback.Factory.Create<string>(this, value => { currentUser.Role = value; }),
                () => currentUser.Role,
                RoleSelectOptions);
            AddValidationMessage(builder, 64, () => currentUser.Role);
            builder.CloseElement();

            builder.OpenElement(70, "div");
            builder.AddAttribute(71, "class", "d-flex justify-content-end");
            builder.OpenElement(72, "button");
            // Type "button" keeps Cancel from submitting the EditForm; it only closes the dialog.
            builder.AddAttribute(73, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseModal));
            builder.AddAttribute(74, "type", "button");
            builder.AddAttribute(75, "class", "btn btn-secondary me-4");
            builder.AddContent(76, "Cancel");
            builder.CloseElement();
            if (isNew)
            {
                // Both submit buttons are plain markup. Pressing either triggers EditForm
                // validation and, if the form is valid, HandleValidSubmit.
                builder.AddMarkupContent(77, "<button type=\"submit\" class=\"btn btn-primary\"><span class=\"oi oi-plus me-2 text-white\"></span> Add</button>");
            }
            else
            {
                builder.AddMarkupContent(78, "<button type=\"submit\" class=\"btn btn-primary\"><span class=\"oi oi-pencil me-2 text-white\"></span> Edit</button>");
            }
            builder.CloseElement();
        }

        /// <summary>
        /// Wraps InputText in a region so its inner sequence numbers can start at 0 without
        /// clashing with the caller's. Value, ValueChanged and ValueExpression together are what
        /// two-way binding expands to. The expression identifies the field, so the validation
        /// message added after the input shows errors for that same property.
        /// </summary>
        private void AddTextInput(RenderTreeBuilder builder, int sequence, string value, Action<string> setValue, Expression<Func<string>> expression)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<InputText>(0);
            builder.AddAttribute(1, "class", "form-control");
            builder.AddAttribute(2, "Value", value);
            builder.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
            builder.AddAttribute(4, "ValueExpression", expression);
            builder.CloseComponent();
            AddValidationMessage(builder, 5, expression);
            builder.CloseRegion();
        }

        /// <summary>
        /// Same pattern as AddTextInput but for a string InputSelect. The caller supplies the
        /// change callback, so client, site and subclient changes can run async loading, and the
        /// options arrive as a fragment. No validation message is added here, so callers add their
        /// own.
        /// </summary>
        private static void AddSelect(RenderTreeBuilder builder, int sequence, string value, EventCallback<string> valueChanged, Expression<Func<string>> expression, RenderFragment options)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<InputSelect<string>>(0);
            builder.AddAttribute(1, "class", "form-select");
            builder.AddAttribute(2, "Value", value);
            builder.AddAttribute(3, "ValueChanged", valueChanged);
            builder.AddAttribute(4, "ValueExpression", expression);
            builder.AddAttribute(5, "ChildContent", options);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// The For expression must point at the same property as the input's ValueExpression,
        /// because messages are looked up by that field.
        /// </summary>
        private static void AddValidationMessage(RenderTreeBuilder builder, int sequence, Expression<Func<string>> expression)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<ValidationMessage<string>>(0);
            builder.AddAttribute(1, "For", expression);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// The placeholder has an empty value, so choosing it sets the bound property to an empty
        /// string. With includeAll, the "ALL" option matches the value the change handlers assign.
        /// Each item reuses sequences 2 to 4, the usual pattern inside a loop.
        /// </summary>
        private static RenderFragment SelectOptions(string placeholder, bool includeAll, List<SelectItemVM> items) => builder =>
        {
            builder.AddMarkupContent(0, $"<option value>{placeholder}</option>");
            if (includeAll)
            {
                builder.AddMarkupContent(1, "<option value=\"ALL\">All</option>");
            }
            foreach (var item in items)
            {
                builder.OpenElement(2, "option");
                builder.AddAttribute(3, "value", item.Value);
                builder.AddContent(4, item.Text);
                builder.CloseElement();
            }
        };

        /// <summary>
        /// Emits every RoleOptions entry with no placeholder, so there is no empty choice for the
        /// role.
        /// </summary>
        private static void RoleSelectOptions(RenderTreeBuilder builder)
        {
            foreach (var role in RoleOptions)
            {
                builder.OpenElement(0, "option");
                builder.AddAttribute(1, "value", role.Value);
                builder.AddContent(2, role.Text);
                builder.CloseElement();
            }
        }
    }
}

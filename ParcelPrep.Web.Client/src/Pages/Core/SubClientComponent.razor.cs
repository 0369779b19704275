/*
 * Renders a site picker, an optional subclient picker and an optional search button, and passes
 * the chosen ActiveGroupSearch to the parent through PostSubmitionAction. On initialization the
 * current user's claims decide whether each picker is editable. Site and subclient lists come from
 * CoreClient, and earlier choices are restored from session storage under "SITENAME" and
 * "SUBCLIENT". When subclient selection is not allowed, the values are taken from the claims and
 * submitted at once. The change handlers keep session storage, the subclient list and the parent
 * callbacks in step, and the render tree is built by hand with fixed sequence numbers.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using ParcelPrep.Web.Client.Extensions;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Security.Claims;
using System.Threading.Tasks;
using DaldeZoCore.Common.Utilities;

namespace ParcelPrep.Web.Client.Pages.Core
{
    public class SubClientComponent : ComponentBase
    {
        [Inject]
        public ToastService _toastService { get; set; }

        [Inject]
        private SessionStorageAccessor _sessionStorageAccessor { get; set; }

        [Inject]
        private IAuthorizationService _authorizationService { get; set; }

        [Inject]
        private IAuthenticationManager _authenticationManager { get; set; }

        [Parameter]
        public bool ShowSearch { get; set; } = true;

        [Inject]
        public CoreClient _coreClient { get; set; }

        /// <summary>
        /// Called by OnValidSubmit only when the site check and, if enabled, the subclient check
        /// both pass; it receives the same Search instance the form edits, not a copy.
        /// </summary>
        [Parameter]
        public Action<ActiveGroupSearch> PostSubmitionAction { get; set; }

        /// <summary>
        /// Controls both whether the subclient column is rendered and whether a missing subclient
        /// blocks submission in OnValidSubmit.
        /// </summary>
        [Parameter]
        public bool ShowSubclientOption { get; set; }

        /// <summary>
        /// Invoked with the raw dropdown value before Search.SiteName is updated; an empty string
        /// means the placeholder option was chosen.
        /// </summary>
        [Parameter]
        public Action<string> SiteChanged { get; set; }

        /// <summary>
        /// Invoked after session storage is updated, including with an empty string whenever the
        /// site changes.
        /// </summary>
        [Parameter]
        public Action<string> SubclientChanged { get; set; }

        [Parameter]
        public string SiteCssClass { get; set; } = "col-md-4";

        [Parameter]
        public string SubclientCssClass { get; set; } = "col-md-4";

        /// <summary>
        /// Form model shared by the EditForm, the init logic, both change handlers and the parent
        /// callback.
        /// </summary>
        public ActiveGroupSearch Search { get; private set; } = new ActiveGroupSearch();

        private List<SelectItemVM> _subClients = new List<SelectItemVM>();
        private List<SelectItemVM> _sites = new List<SelectItemVM>();

        /// <summary>
        /// This initial instance is replaced by the reference capture when the search button
        /// renders, so ToggleSearchSpinner acts on the placeholder until then.
        /// </summary>
        LoadingButtonComponent SearchSpinner = new LoadingButtonComponent();

        /// <summary>
        /// Both flags come from claims in OnInitializedAsync; until that finishes, the pickers
        /// render in their read-only form.
        /// </summary>
        private bool showSubClientSelection = false;
        private bool showSiteSelection = false;
        private bool showSubclientSearch = true;

        protected override async Task OnInitializedAsync()
        {
            var user = await _authenticationManager.CurrentUser();
            var claims = user.Claims;
            var currentSubClient = UserExtensions.GetCurrentUserSubClientName(user.Claims);
            var currentSite = UserExtensions.GetCurrentUserSiteName(user.Claims);
            showSubClientSelection = UserExtensions.ShowSubClientSelection(claims);
            showSiteSelection = UserExtensions.ShowSiteSelection(claims);

            string? sessionSubclient;

            if (showSubClientSelection)
            {
                _sites = await _coreClient.GetSites(UserExtensions.GetCurrentUserClientName(user.Claims));

                // When the site is editable, a site stored in session is restored and its
                // subclients loaded; with no stored site, the subclient list stays empty until the
                // user picks one.
                if (showSiteSelection)
                {
                    var sessionSite = await _sessionStorageAccessor.GetValueAsync<string>("SITENAME");

                    if (!String.IsNullOrEmpty(sessionSite))
                    {
                        Search.SiteName = sessionSite;
                        _subClients = await _coreClient.GetSubclients(sessionSite);
                    }
                }
                else
                {
                    // When the site is fixed, the claim's site is used and its description is
                    // looked up in the loaded site list for the read-only label.
                    Search.SiteName = currentSite;
                    Search.SiteDescription = DisplayModelUtility.GetDisplayValueForDropDown(_sites, currentSite);
                    _subClients = await _coreClient.GetSubclients(currentSite);
                }

                // Load subclient from session storage
                sessionSubclient = await _sessionStorageAccessor.GetValueAsync<string>("SUBCLIENT");

                // A stored subclient triggers an automatic submit; if no site was restored,
                // OnValidSubmit shows the site warning instead of notifying the parent.
                if (!String.IsNullOrEmpty(sessionSubclient))
                {
                    Search.SubclientName = sessionSubclient;
                    await OnValidSubmit();
                }
            }
            else
            {
                // When the user cannot choose a subclient, both values and their display
                // descriptions come from the claims, and the search is submitted immediately
                // without user input.
                _sites = await _coreClient.GetSites(UserExtensions.GetCurrentUserClientName(user.Claims));
                _subClients = await _coreClient.GetSubclients(currentSite);

                Search.SiteName = currentSite;
                Search.SubclientName = currentSubClient;
                Search.SiteDescription = DisplayModelUtility.GetDisplayValueForDropDown(_sites, currentSite);
                Search.SubclientDescription = DisplayModelUtility.GetDisplayValueForDropDown(_subClients, currentSubClient);

                await OnValidSubmit();
            }
        }

        /// <summary>
        /// Writes SITENAME before validating, so even a rejected submit persists the site. The
        /// checks run in order: with ShowSubclientOption true, site "A" and no subclient, the
        /// subclient warning shows; with no site, the site warning shows whatever the subclient is.
        /// </summary>
        private async Task OnValidSubmit()
        {
            // Set Session Storage
            await _sessionStorageAccessor.SetValueAsync<string>("SITENAME", Search.SiteName);

            if (ShowSubclientOption && StringUtility.HasNoValue(Search.SubclientName) && StringUtility.HasValue(Search.SiteName))
            {
                _toastService.ShowToast("Please select a valid subclient", ToastLevel.Warning);
            }
            else if (StringUtility.HasNoValue(Search.SiteName))
            {
                _toastService.ShowToast("Please select a valid site", ToastLevel.Warning);
            }
            else
            {
                PostSubmitionAction?.Invoke(Search);
            }
        }

        /// <summary>
        /// Lets the parent start or stop the button spinner around its own work, through the
        /// captured component reference.
        /// </summary>
        public void ToggleSearchSpinner()
        {
            SearchSpinner.ToggleSpinner();
        }

        /// <summary>
        /// An empty value removes SITENAME and empties the subclient list; any other value stores
        /// it and reloads subclients for that site. In both cases the subclient is then reset to
        /// empty, so a subclient from the old site is never kept.
        /// </summary>
        async Task OnSiteChanged(string value)
        {
            SiteChanged?.Invoke(value);

            Search.SiteName = value;

            if (StringUtility.HasNoValue(Search.SiteName))
            {
                await _sessionStorageAccessor.RemoveAsync("SITENAME");
                _subClients = new List<SelectItemVM>();
            }
            else
            {
                await _sessionStorageAccessor.SetValueAsync<string>("SITENAME", Search.SiteName);
                _subClients = await _coreClient.GetSubclients(Search.SiteName);
            }

            // Reset Subclient
            await OnSubclientChanged(string.Empty);
        }

        /// <summary>
        /// An empty value removes SUBCLIENT from session; any other value stores it.
        /// StateHasChanged requests a re-render so the dropdowns show the new list and selection.
        /// </summary>
        async Task OnSubclientChanged(string value)
        {
            Search.SubclientName = value;

            if (StringUtility.HasNoValue(Search.SubclientName))
            {
                await _sessionStorageAccessor.RemoveAsync("SUBCLIENT");
            }
            else
            {
                await _sessionStorageAccessor.SetValueAsync<string>("SUBCLIENT", Search.SubclientName);
            }

            SubclientChanged?.Invoke(value);
            StateHasChanged();
        }

        /// <summary>
        /// Sequence numbers are fixed constants so the renderer can diff frames, and options in a
        /// loop reuse the same numbers. Rendering stops early when showSubclientSearch is false.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!showSubclientSearch)
            {
                return;
            }

            builder.OpenComponent<EditForm>(0);
            builder.AddAttribute(1, "Model", Search);
            builder.AddAttribute(2, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmit));
            // The whole form body is a RenderFragment over the EditContext; the context itself is
            // not used inside it.
            builder.AddAttribute(3, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
            {
                formBuilder.OpenElement(4, "div");
                formBuilder.AddAttribute(5, "class", "row");

                formBuilder.OpenElement(6, "div");
                formBuilder.AddAttribute(7, "class", SiteCssClass);
                if (showSiteSelection)
                {
                    formBuilder.AddMarkupContent(8, "<label class=\"form-label\">Site</label>");
                    formBuilder.OpenComponent<InputSelect<string>>(9);
                    formBuilder.AddAttribute(10, "class", "form-select");
                    // InputSelect needs ValueExpression to identify the bound field in the
                    // EditContext; ValueChanged sends edits through OnSiteChanged rather than
                    // writing Search directly.
                    formBuilder.AddAttribute(11, "ValueExpression", (Expression<Func<string>>)(() => Search.SiteName));
                    formBuilder.AddAttribute(12, "Value", Search.SiteName);
                    formBuilder.AddAttribute(13, "ValueChanged", EventCallback.Factory.Create<string>(this, OnSiteChanged));
                    formBuilder.AddAttribute(14, "ChildContent", (RenderFragment)(optionBuilder =>
                    {
                        // The placeholder has an empty value, so choosing it sends an empty string
                        // to OnSiteChanged, which clears the site and its subclients.
                        optionBuilder.AddMarkupContent(15, "<option value>Select Site ...</option>");
                        foreach (var site in _sites)
                        {
                            optionBuilder.OpenElement(16, "option");
                            optionBuilder.AddAttribute(17, "value", site.Value);
                            optionBuilder.AddContent(18, site.Text);
                            optionBuilder.CloseElement();
                        }
                    }));
                    formBuilder.CloseComponent();
                }
                else
                {
                    // Without site selection rights, only the description resolved during
                    // initialization is shown.
                    formBuilder.AddMarkupContent(19, "<label class=\"form-label\">Site</label>");
                    formBuilder.OpenElement(20, "div");
                    formBuilder.AddAttribute(21, "class", "col-sm-12");
                    formBuilder.OpenElement(22, "label");
                    formBuilder.AddContent(23, Search.SiteDescription);
                    formBuilder.CloseElement();
                    formBuilder.CloseElement();
                }
                formBuilder.CloseElement();

                if (ShowSubclientOption)
                {
                    formBuilder.OpenElement(24, "div");
                    formBuilder.AddAttribute(25, "class", SubclientCssClass);
                    if (showSubClientSelection)
                    {
                        formBuilder.AddMarkupContent(26, "<label class=\"form-label\">Subclient</label>");
                        formBuilder.OpenComponent<InputSelect<string>>(27);
                        formBuilder.AddAttribute(28, "class", "form-select");
                        formBuilder.AddAttribute(29, "ValueExpression", (Expression<Func<string>>)(() => Search.SubclientName));
                        formBuilder.AddAttribute(30, "Value", Search.SubclientName);
                        formBuilder.AddAttribute(31, "ValueChanged", EventCallback.Factory.Create<string>(this, OnSubclientChanged));
                        formBuilder.AddAttribute(32, "ChildContent", (RenderFragment)(optionBuilder =>
                        {
                            // The placeholder is marked selected only when SubclientName is
                            // exactly string.Empty, as OnSiteChanged leaves it; a null value takes
                            // the other branch.
                            if (Search.SubclientName == string.Empty)
                            {
                                optionBuilder.AddMarkupContent(33, "<option value selected>Select Subclient ...</option>");
                            }
                            else
                            {
                                optionBuilder.AddMarkupContent(34, "<option value>Select Subclient ...</option>");
                            }
                            foreach (var subClient in _subClients)
                            {
                                optionBuilder.OpenElement(35, "option");
                                optionBuilder.AddAttribute(36, "value", subClient.Value);
                                optionBuilder.AddContent(37, subClient.Text);
                                optionBuilder.CloseElement();
                            }
                        }));
                        formBuilder.CloseComponent();
                        formBuilder.AddMarkupContent(38, "\r\n");
                        // Shows validation messages for SubclientName produced by the EditForm's
                        // validation.
                        formBuilder.OpenComponent<ValidationMessage<string>>(39);
                        formBuilder.AddAttribute(40, "For", (Expression<Func<string>>)(() => Search.SubclientName));
                        formBuilder.CloseComponent();
                    }
                    else
                    {
                        // Without subclient selection rights, only the description resolved from
                        // the claims is shown.
                        formBuilder.AddMarkupContent(41, "<label class=\"form-label\">Subclient</label>");
                        formBuilder.OpenElement(42, "div");
                        formBuilder.AddAttribute(43, "class", "col-sm-12");
                        formBuilder.OpenElement(44, "label");
                        formBuilder.AddContent(45, Search.SubclientDescription);
                        formBuilder.CloseElement();
                        formBuilder.CloseElement();
                    }
                    formBuilder.CloseElement();
                }

                if (ShowSearch)
                {
                    formBuilder.OpenElement(46, "div");
                    formBuilder.AddAttribute(47, "class", "col-sm-4");
                    // The non-breaking-space label keeps the button aligned with the labelled
                    // dropdowns beside it.
                    formBuilder.AddMarkupContent(48, "<span class=\"d-block form-label\">&nbsp;</span>");
                    formBuilder.OpenComponent<LoadingButtonComponent>(49);
                    formBuilder.AddAttribute(50, "IconClass", "oi oi-magnifying-glass me-2 text-white");
                    formBuilder.AddAttribute(51, "ButtonText", "Search");
                    formBuilder.AddAttribute(52, "SpinnerMessage", "Loading ...");
                    // Captures the rendered button so ToggleSearchSpinner reaches the real
                    // instance instead of the initial placeholder.
                    formBuilder.AddComponentReferenceCapture(53, value => SearchSpinner = (LoadingButtonComponent)value);
                    formBuilder.CloseComponent();
                    formBuilder.CloseElement();
                }

                formBuilder.CloseElement();
            }));
            builder.CloseComponent();
        }
    }
}

/*
 * Implements a container lookup page: a form collects a search string, SearchContainer sends it
 * with the signed-in user's client name to ContainerClient.ContainerSearch, and BuildRenderTree
 * draws whatever result comes back. The request and the latest result are kept in the fields
 * request and form, which both the form bindings and the render method read. When the page is
 * opened with a text route segment, OnInitializedAsync sets the client name first and then runs
 * the same search that the form submit runs. The result view shows a grid of container fields and
 * two tabs listing the container's events and packages, with an alert in place of each list when
 * it has no items.
 */
using BlazorTable;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using ParcelPrep.Web.Client.Extensions;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Shared;
using ParcelPrep.Web.Shared.Models;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Claims;
using System.Threading.Tasks;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Common.Utilities;

namespace ParcelPrep.Web.Client.Pages.Container
{
    /// <summary>
    /// Roles are one comma-separated string, so a user in any one of the three roles may open the
    /// page. Of the two routes that follow, the bare path shows an empty form, and the {text}
    /// segment is bound to Text, which starts a search on load.
    /// </summary>
    [Authorize(Roles = "System Administrator,Financial User,Regular")]
    [Route("/container/search")]
    [Route("/container/search/{text}")]
    public class ContainerSearch : ComponentBase
    {
        [Inject]
        private SessionStorageAccessor _sessionStorageAccessor { get; set; }
        [Inject]
        private IAuthorizationService _authorizationService { get; set; }
        /// <summary>
        /// Service client whose ContainerSearch call returns a Result wrapper; SearchContainer
        /// reads its Succeeded flag and its Data.
        /// </summary>
        [Inject]
        private ContainerClient _containerClient { get; set; }
        /// <summary>
        /// Supplies the current ClaimsPrincipal; OnInitializedAsync awaits it before anything reads
        /// _user or its claims.
        /// </summary>
        [Inject]
        private IAuthenticationManager _authenticationManager { get; set; }
        /// <summary>
        /// Filled from the {text} route segment and read only in OnInitializedAsync, where a
        /// non-null value starts a search immediately.
        /// </summary>
        [Parameter]
        public string Text { get; set; }
               
        /// <summary>
        /// Latest search result. It starts as an empty view model so that BuildRenderTree can read
        /// form.UspsContainerId before any search has run.
        /// </summary>
        private ContainerSearchResultVM form = new ContainerSearchResultVM();
        /// <summary>
        /// Model bound to the EditForm. The InputText writes SearchString into it and
        /// OnInitializedAsync sets ClientName, so every search sends both values.
        /// </summary>
        private ContainerSearchRequestVM request = new ContainerSearchRequestVM();
        private ClaimsPrincipal _user;
        /// <summary>
        /// Three states: null before any search (no alert), true when the last search returned no
        /// container ID (red alert), and false when it returned one.
        /// </summary>
        private bool? ShowError;
        /// <summary>
        /// Runs once when the component starts. It sets the client name on the request and, if a
        /// route text is present, searches for it right away so that opening a link shows the
        /// result without a manual submit.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // Awaited first because the next line reads claims from the returned user.
            _user = await _authenticationManager.CurrentUser();
            // The client name is read from the user's claims by GetCurrentUserClientName and set
            // only here, so every later search reuses it.
            request.ClientName = _user.Claims.GetCurrentUserClientName();

            // Null means the plain /container/search route; the form then waits for the user to
            // submit.
            if (Text != null)
            {
                request.SearchString = Text;
                // The component renders again once OnInitializedAsync completes, so the result
                // shows up without further calls.
                await SearchContainer();
            }
        }

        /// <summary>
        /// Sends request and stores the outcome in form and ShowError. It is called both from
        /// OnInitializedAsync and as the form's valid-submit handler, so it uses whatever
        /// SearchString and ClientName request holds at that moment.
        /// </summary>
        private async Task SearchContainer()
        {
            // On success, Data replaces form as a whole rather than being merged into the previous
            // result.
            Result<ContainerSearchResultVM> serviceResult = await _containerClient.ContainerSearch(request);

            if (serviceResult.Succeeded)
            {
                form = serviceResult.Data;
            }
            else
            {
                // On failure, a new view model replaces the old one, so details from an earlier
                // container are not drawn next to the error.
                form = new ContainerSearchResultVM();
            }


            // The error flag depends on the container ID, not on Succeeded, so a successful call
            // whose result lacks an ID also counts as not found. For example, a success with an ID
            // gives false, and a result without an ID gives true.
            if (StringUtility.HasNoValue(form.UspsContainerId))
            {
                ShowError = true;                
                // Requests a re-render so the alert is drawn.
                StateHasChanged();
            }
            else
            {
                ShowError = false;
            }

        }

        /// <summary>
        /// Builds the UI by hand with RenderTreeBuilder. Each integer argument is a sequence number
        /// that Blazor's diff uses to match frames between renders; every call site has its own
        /// fixed number, so when editing, keep numbers constant for each position and never reuse
        /// one.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h3>Container Search</h3>\r\n\r\n");
            // The EditForm gets request as its Model. Its ChildContent is a
            // RenderFragment<EditContext>, and the context argument is not used here.
            builder.OpenComponent<EditForm>(1);
            builder.AddAttribute(2, "Model", (object)request);
            // OnValidSubmit fires only after validation of request passes, and then it runs
            // SearchContainer.
            builder.AddAttribute(3, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, new Func<Task>(SearchContainer)));
            builder.AddAttribute(4, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
            {
                // Turns on validation from any data-annotation attributes on request's properties;
                // if a rule fails, OnValidSubmit does not fire.
                formBuilder.OpenComponent<DataAnnotationsValidator>(5);
                formBuilder.CloseComponent();
                formBuilder.AddMarkupContent(6, "\r\n    ");
                formBuilder.OpenElement(7, "div");
                formBuilder.AddAttribute(8, "class", "row mb-3");
                formBuilder.OpenElement(9, "div");
                formBuilder.AddAttribute(10, "class", "col-sm-6 col-md-6 col-lg-6");
                formBuilder.AddMarkupContent(11, "<label class=\"form-label\">Search</label>\r\n            ");
                formBuilder.OpenComponent<InputText>(12);
                formBuilder.AddAttribute(13, "placeholder", (object)"USPS Container ID or Tracking Number");
                formBuilder.AddAttribute(14, "class", (object)"form-control");
                // Value, ValueChanged and ValueExpression together make the two-way binding. Value
                // shows SearchString, ValueChanged writes edits back, and ValueExpression tells
                // the EditContext which field this input belongs to, which validation and
                // ValidationMessage depend on.
                formBuilder.AddAttribute(15, "Value", (object)request.SearchString);
                formBuilder.AddAttribute(16, "ValueChanged", EventCallback.Factory.Create<string>(this, new Action<string>(value => request.SearchString = value)));
                formBuilder.AddAttribute(17, "ValueExpression", (Expression<Func<string>>)(() => request.SearchString));
                formBuilder.CloseComponent();
                formBuilder.AddMarkupContent(18, "\r\n            ");
                // Shows validation messages for the same field named in ValueExpression above.
                formBuilder.OpenComponent<ValidationMessage<string>>(19);
                formBuilder.AddAttribute(20, "For", (Expression<Func<string>>)(() => request.SearchString));
                formBuilder.CloseComponent();
                formBuilder.CloseElement();
                formBuilder.AddMarkupContent(21, "\r\n           ");
                // The submit button is plain markup; type=submit makes the surrounding EditForm
                // validate and submit. The empty label span lines the button up with the labeled
                // input beside it.
                formBuilder.AddMarkupContent(22, "<div class=\"col-sm-4\"><span class=\"d-block form-label\">&nbsp;</span>\r\n                <button class=\"btn btn-primary\" type=\"submit\"><span class=\"oi oi-magnifying-glass me-2 text-white\"></span> Search</button></div>");
                formBuilder.CloseElement();
            }));
            builder.CloseComponent();

            // Only true shows the alert; null (no search yet) and false both skip it.
            if (ShowError.HasValue && ShowError.Value)
            {
                builder.AddMarkupContent(23, "<div class=\"alert alert-danger\" role=\"alert\">\r\n        No container found\r\n    </div>");
            }

            // The detail table and tabs render only when UspsContainerId is not null.
            if (form.UspsContainerId != null)
            {
                builder.AddMarkupContent(24, "<h3>Container Information</h3>\r\n");
                builder.OpenElement(25, "table");
                builder.AddAttribute(26, "class", "table table-bordered");
                // Three header columns; each row below adds one cell under each of them, covering
                // container details, location details and diagnostics.
                builder.AddMarkupContent(27, "<thead><tr><th>Container Details</th>\r\n            <th>Location Details</th>\r\n            <th>Container Diagnostics</th></tr></thead>\r\n    ");
                builder.OpenElement(28, "tbody");

                builder.OpenElement(29, "tr");
                builder.OpenElement(30, "td");
                builder.AddMarkupContent(31, "<b>Usps Container Id:</b> ");
                builder.AddContent(32, form.UspsContainerId);
                builder.CloseElement();
                builder.AddMarkupContent(33, "            \r\n            ");
                builder.OpenElement(34, "td");
                builder.AddMarkupContent(35, "<b>Client Name:</b> ");
                builder.AddContent(36, form.ClientName);
                builder.CloseElement();
                builder.AddMarkupContent(37, "\r\n            ");
                builder.OpenElement(38, "td");
                builder.AddMarkupContent(39, "<b>Container Weight:</b> ");
                // WeightInOunces is boxed to object so AddContent renders its text form, followed
                // by a separate unit label.
                builder.AddContent(40, (object)form.WeightInOunces);
                builder.AddContent(41, " (oz)");
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(42, "\r\n        ");

                builder.OpenElement(43, "tr");
                builder.OpenElement(44, "td");
                builder.AddMarkupContent(45, "<b>Manifest Date:</b> ");
                // A nullable date is formatted as two-digit month, two-digit day and four-digit
                // year. A missing date renders as an empty string, so .Value is never read on an
                // empty value.
                builder.AddContent(46, form.ManifestDate.HasValue ? form.ManifestDate.Value.ToString("MM/dd/yyyy") : "");
                builder.CloseElement();
                builder.AddMarkupContent(47, "\r\n            ");
                builder.OpenElement(48, "td");
                builder.AddMarkupContent(49, "<b>Bin Code:</b> ");
                builder.AddContent(50, form.BinCode);
                // Bin code and site name share one cell, separated by a single space.
                builder.AddContent(51, " ");
                builder.AddMarkupContent(52, "<b>Site Name:</b> ");
                builder.AddContent(53, form.SiteName);
                builder.CloseElement();
                builder.AddMarkupContent(54, "\r\n            ");
                builder.OpenElement(55, "td");
                builder.AddMarkupContent(56, "<b>Pieces In Container:</b> ");
                builder.AddContent(57, (object)form.PiecesInContainer);
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(58, "\r\n        ");

                builder.OpenElement(59, "tr");
                builder.OpenElement(60, "td");
                builder.AddMarkupContent(61, "<b>Status:</b> ");
                builder.AddContent(62, form.Status);
                builder.CloseElement();
                builder.AddMarkupContent(63, "\r\n            ");
                builder.OpenElement(64, "td");
                builder.AddMarkupContent(65, "<b>Drop Ship Site Key:</b> ");
                builder.AddContent(66, form.DropShipSiteKey);
                builder.CloseElement();
                builder.AddMarkupContent(67, "\r\n            ");
                builder.OpenElement(68, "td");
                builder.AddMarkupContent(69, "<b>Last Known Date:</b> ");
                // Same nullable-date handling as the manifest date.
                builder.AddContent(70, form.LastKnownDate.HasValue ? form.LastKnownDate.Value.ToString("MM/dd/yyyy") : "");
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(71, "\r\n        ");

                builder.OpenElement(72, "tr");
                builder.OpenElement(73, "td");
                builder.AddMarkupContent(74, "<b>Container Type:</b> ");
                builder.AddContent(75, form.ContainerType);
                builder.CloseElement();
                builder.AddMarkupContent(76, "\r\n             ");
                builder.OpenElement(77, "td");
                builder.AddMarkupContent(78, "<b>Drop Ship Site Description:</b> ");
                builder.AddContent(79, form.DropShipSiteDescription);
                builder.CloseElement();
                builder.AddMarkupContent(80, "\r\n            ");
                builder.OpenElement(81, "td");
                builder.AddMarkupContent(82, "<b>Last Known Description:</b> ");
                builder.AddContent(83, form.LastKnownDesc);
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(84, "\r\n        ");

                builder.OpenElement(85, "tr");
                builder.OpenElement(86, "td");
                builder.AddMarkupContent(87, "<b>Carrier:</b> ");
                builder.AddContent(88, form.Carrier);
                builder.CloseElement();
                builder.AddMarkupContent(89, "\r\n            ");
                builder.OpenElement(90, "td");
                builder.AddMarkupContent(91, "<b>Drop Ship Site CSZ:</b> ");
                builder.AddContent(92, form.DropShipSiteCSZ);
                builder.CloseElement();
                builder.AddMarkupContent(93, "\r\n            ");
                builder.OpenElement(94, "td");
                builder.AddMarkupContent(95, "<b>Last Known Location:</b> ");
                builder.AddContent(96, form.LastKnownLocation);
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(97, "       \r\n        ");

                builder.OpenElement(98, "tr");
                builder.OpenElement(99, "td");
                builder.AddMarkupContent(100, "<b>Service Type:</b> ");
                builder.AddContent(101, form.ServiceType);
                builder.CloseElement();
                builder.AddMarkupContent(102, "\r\n            ");
                builder.OpenElement(103, "td");
                builder.AddMarkupContent(104, "<b>Destination Type:</b> ");
                builder.AddContent(105, form.DestinationType);
                builder.CloseElement();
                builder.AddMarkupContent(106, "\r\n            ");
                builder.OpenElement(107, "td");
                builder.AddMarkupContent(108, "<b>Last Known Zip:</b> ");
                builder.AddContent(109, form.LastKnownZip);
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(110, "       \r\n        ");

                builder.OpenElement(111, "tr");
                builder.OpenElement(112, "td");
                builder.AddMarkupContent(113, "<b>Tracking Number:</b>");
                // Any() on the URL string is true when it has at least one character. A non-empty
                // URL renders the tracking number as a link that opens in a new tab; an empty URL
                // renders the number as plain text.
                if (form.TrackingUrl.Any())
                {
                    // The two branches use different sequence numbers (114–117 and 118), so the
                    // diff can tell the link frames apart from the plain-text frame.
                    builder.OpenElement(114, "a");
                    builder.AddAttribute(115, "href", form.TrackingUrl);
                    builder.AddAttribute(116, "target", "_blank");
                    builder.AddContent(117, form.TrackingNumber);
                    builder.CloseElement();
                }
                else
                {
                    builder.AddContent(118, form.TrackingNumber);
                }
                builder.CloseElement();
                builder.AddMarkupContent(119, "\r\n            ");
                builder.OpenElement(120, "td");
                builder.AddMarkupContent(121, "<b>Zone:</b> ");
                builder.AddContent(122, (object)form.Zone);
                builder.CloseElement();
                // This row fills only two data cells, so an empty cell in markup fills the third
                // column.
                builder.AddMarkupContent(123, "\r\n            <td></td>");
                builder.CloseElement();

                // Closes tbody, then table.
                builder.CloseElement();
                builder.CloseElement();

                // The tabs appear below the table. TabControl takes its TabPage children as
                // ChildContent, and each TabPage has a Text caption and its own content fragment.
                builder.OpenComponent<TabControl>(124);
                builder.AddAttribute(125, "ChildContent", (RenderFragment)(tabsBuilder =>
                {
                    tabsBuilder.OpenComponent<TabPage>(126);
                    tabsBuilder.AddAttribute(127, "Text", (object)"Container Events");
                    tabsBuilder.AddAttribute(128, "ChildContent", (RenderFragment)(eventsBuilder =>
                    {
                        // When events exist, a BlazorTable grid is rendered and the early return
                        // skips the empty-state alert; when there are none, only the alert is
                        // drawn.
                        if (form.Events.Any())
                        {
                            eventsBuilder.OpenComponent<Table<ContainerSearchEventVM>>(129);
                            // Items takes the events list. Each Column below binds through a Field
                            // expression, which the table uses to read that property for each row.
                            eventsBuilder.AddAttribute(130, "Items", (object)form.Events);
                            eventsBuilder.AddAttribute(131, "ChildContent", (RenderFragment)(columnsBuilder =>
                            {
                                columnsBuilder.OpenComponent<Column<ContainerSearchEventVM>>(132);
                                columnsBuilder.AddAttribute(133, "Title", (object)"Event Date");
                                columnsBuilder.AddAttribute(134, "Field", (Expression<Func<ContainerSearchEventVM, object>>)(x => x.EventDate));
                                columnsBuilder.CloseComponent();
                                columnsBuilder.AddMarkupContent(135, "\r\n                ");
                                columnsBuilder.OpenComponent<Column<ContainerSearchEventVM>>(136);
                                columnsBuilder.AddAttribute(137, "Title", (object)"Event Type");
                                columnsBuilder.AddAttribute(138, "Field", (Expression<Func<ContainerSearchEventVM, object>>)(x => x.EventType));
                                columnsBuilder.CloseComponent();
                                columnsBuilder.AddMarkupContent(139, "\r\n                ");
                                columnsBuilder.OpenComponent<Column<ContainerSearchEventVM>>(140);
                                columnsBuilder.AddAttribute(141, "Title", (object)"Event Location");
                                columnsBuilder.AddAttribute(142, "Field", (Expression<Func<ContainerSearchEventVM, object>>)(x => x.EventLocation));
                                columnsBuilder.CloseComponent();
                                columnsBuilder.AddMarkupContent(143, "\r\n                ");
                                columnsBuilder.OpenComponent<Column<ContainerSearchEventVM>>(144);
                                columnsBuilder.AddAttribute(145, "Title", (object)"Event Description");
                                columnsBuilder.AddAttribute(146, "Field", (Expression<Func<ContainerSearchEventVM, object>>)(x => x.EventDescription));
                                columnsBuilder.CloseComponent();
                                columnsBuilder.AddMarkupContent(147, "\r\n                ");
                                columnsBuilder.OpenComponent<Column<ContainerSearchEventVM>>(148);
                                columnsBuilder.AddAttribute(149, "Title", (object)"Event Status");
                                columnsBuilder.AddAttribute(150, "Field", (Expression<Func<ContainerSearchEventVM, object>>)(x => x.EventStatus));
                                columnsBuilder.CloseComponent();
                            }));
                            eventsBuilder.CloseComponent();
                            return;
                        }
                        eventsBuilder.AddMarkupContent(151, "<div class=\"alert alert-secondary\" role=\"alert\">\r\n              No container events\r\n            </div>");
                    }));
                    tabsBuilder.CloseComponent();
                    tabsBuilder.AddMarkupContent(152, "\r\n    ");
                    tabsBuilder.OpenComponent<TabPage>(153);
                    tabsBuilder.AddAttribute(154, "Text", (object)"Container Packages");
                    tabsBuilder.AddAttribute(155, "ChildContent", (RenderFragment)(packagesBuilder =>
                    {
                        if (form.Packages.Any())
                        {
                            packagesBuilder.OpenComponent<Table<ContainerSearchPackagesVM>>(156);
                            packagesBuilder.AddAttribute(157, "Items", (object)form.Packages);
                            packagesBuilder.AddAttribute(158, "ChildContent", (RenderFragment)(columnsBuilder =>
                            {
                                columnsBuilder.OpenComponent<Column<ContainerSearchPackagesVM>>(159);
                                columnsBuilder.AddAttribute(160, "Title", (object)"Tracking Number");
                                // Sortable false turns off sorting for this column; its cells come
                                // from the Template fragment, which is called with each package.
                                columnsBuilder.AddAttribute(161, "Sortable", false);
                                columnsBuilder.AddAttribute(162, "Template", (RenderFragment<ContainerSearchPackagesVM>)(package => cellBuilder =>
                                {
                                    cellBuilder.OpenElement(163, "span");
                                    // Same rule as the container's tracking number: a non-empty
                                    // TrackingUrl gives a new-tab link, and otherwise the number
                                    // is plain text.
                                    if (package.TrackingUrl.Any())
                                    {
                                        cellBuilder.OpenElement(164, "a");
                                        cellBuilder.AddAttribute(165, "href", package.TrackingUrl);
                                        cellBuilder.AddAttribute(166, "target", "_blank");
                                        cellBuilder.AddContent(167, package.TrackingNumber);
                                        cellBuilder.CloseElement();
                                    }
                                    else
                                    {
                                        cellBuilder.AddContent(168, package.TrackingNumber);
                                    }
                                    cellBuilder.CloseElement();
                                }));
                                columnsBuilder.CloseComponent();
                                columnsBuilder.AddMarkupContent(169, "                \r\n                ");
                                columnsBuilder.OpenComponent<Column<ContainerSearchPackagesVM>>(170);
                                columnsBuilder.AddAttribute(171, "Title", (object)"Carrier");
                                columnsBuilder.AddAttribute(172, "Field", (Expression<Func<ContainerSearchPackagesVM, object>>)(x => x.Carrier));
                                columnsBuilder.CloseComponent();
                                columnsBuilder.AddMarkupContent(173, "\r\n                ");
                                columnsBuilder.OpenComponent<Column<ContainerSearchPackagesVM>>(174);
                                columnsBuilder.AddAttribute(175, "Title", (object)"Service Type");
                                columnsBuilder.AddAttribute(176, "Field", (Expression<Func<ContainerSearchPackagesVM, object>>)(x => x.ServiceTypeDisplay));
                                columnsBuilder.CloseComponent();
                                columnsBuilder.AddMarkupContent(177, "\r\n                 ");
                                columnsBuilder.OpenComponent<Column<ContainerSearchPackagesVM>>(178);
                                // Column with no title and no sorting, holding a link for each
                                // package.
                                columnsBuilder.AddAttribute(179, "Title", (object)"");
                                columnsBuilder.AddAttribute(180, "Sortable", false);
                                columnsBuilder.AddAttribute(181, "Template", (RenderFragment<ContainerSearchPackagesVM>)(package => cellBuilder =>
                                {
                                    cellBuilder.OpenElement(182, "span");
                                    cellBuilder.OpenElement(183, "a");
                                    // The link is built by concatenation, so tracking number
                                    // ABC123 gives /package/search/ABC123, opened in a new tab.
                                    cellBuilder.AddAttribute(184, "href", "/package/search/" + package.TrackingNumber);
                                    cellBuilder.AddAttribute(185, "target", "_blank");
                                    cellBuilder.AddContent(186, "More Info");
                                    cellBuilder.CloseElement();
                                    cellBuilder.CloseElement();
                                }));
                                columnsBuilder.CloseComponent();
                            }));
                            packagesBuilder.CloseComponent();
                            return;
                        }
                        // Reached only when Packages is empty, because the branch above returns
                        // after it renders the table.
                        packagesBuilder.AddMarkupContent(187, "<div class=\"alert alert-secondary\" role=\"alert\">\r\n                No nested packages\r\n             </div>");
                    }));
                    tabsBuilder.CloseComponent();
                }));
                builder.CloseComponent();
            }
        }
    }
}

/*
 * Renders a package search page for signed-in users: a typeahead suggests packages once three
 * characters are typed, and picking one, submitting the form or arriving with route text loads the
 * full package into result. BuildRenderTree draws the form, a hidden delete confirmation, an error
 * alert, the detail table with its event grid and a label printer component, all by hand with
 * fixed sequence numbers. The request, current and result fields carry state between these steps,
 * and every search request takes its client, sub-client and site from the user's claims. Deleting
 * goes through the confirmation dialog, whose submit event is wired after the first render.
 * Download and print each choose between a stored label fetched by Id and the ZPL or base64 label
 * data already on the package.
 */
#nullable enable
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Authorization;
using System.Linq.Expressions;
using System.Security.Claims;
using ParcelPrep.Web.Client.Extensions;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Pages.Common;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Domain.Models.Package;
using ParcelPrep.Web.Shared;
using ParcelPrep.Web.Shared.Models;
using static System.String;
using Blazored.Typeahead;
using DaldeZoCore.Common.Models;
using static System.Int32;
using DaldeZoCore.Common.Utilities;

namespace ParcelPrep.Web.Client.Pages.Package
{
    /// <summary>
    /// Both routes lead to this page; the second binds its segment to Text, and OnInitializedAsync
    /// then runs a search with it.
    /// </summary>
    [Authorize]
    [Route("/package/search")]
    [Route("/package/search/{text}")]
    public class PackageSearch : ComponentBase
    {
        #region Variables

        /// <summary>
        /// Filled once in OnInitializedAsync; only its claims are read, to scope the search
        /// request.
        /// </summary>
        private ClaimsPrincipal? _user;
        /// <summary>
        /// The package whose details are shown; BuildRenderTree draws the detail section only while
        /// result.Id is non-zero.
        /// </summary>
        private PackageSearchResultVM result = new PackageSearchResultVM();
        /// <summary>
        /// Starts as a bare instance and is replaced by the rendered PrintLabel through the
        /// reference capture in BuildRenderTree, so Print should run only after the first render.
        /// </summary>
        private Common.PrintLabel printLabel { get; set; } = new Common.PrintLabel();
        /// <summary>
        /// Model of the EditForm; it keeps the client, sub-client and site between searches, while
        /// SearchPackage sets and then clears SearchString on each run.
        /// </summary>
        private PackageSearchRequestVM request = new PackageSearchRequestVM();
        /// <summary>
        /// Null until the first search, so the "No package found" alert stays hidden because the
        /// render checks ShowError == true.
        /// </summary>
        private bool? ShowError;
        /// <summary>
        /// Set by DeletePackageDialog just before the dialog opens, and read by DeletePackage when
        /// the user confirms.
        /// </summary>
        private PackageSearchResultVM currentPackageForDeletion = null!;
        /// <summary>
        /// Like printLabel, this placeholder is replaced by the rendered dialog through the
        /// reference capture in BuildDeleteDialog.
        /// </summary>
        private DialogBase _confirmation = new DialogBase();

        /// <summary>
        /// The typeahead selection; when set, its PackageIdCosmos is used as the search string in
        /// place of Text.
        /// </summary>
        private PackageSearchSimpleResultVM? current;

        #endregion

        #region Parameters

        /// <summary>
        /// Route segment from "/package/search/{text}"; stays null on the plain route.
        /// </summary>
        [Parameter] public string? Text { get; set; }

        #endregion

        #region Injects

        [Inject] private SessionStorageAccessor _sessionStorageAccessor { get; set; } = null!;
        [Inject] private IAuthorizationService _authorizationService { get; set; } = null!;

        [Inject] private IAuthenticationManager _authenticationManager { get; set; } = null!;

        [Inject]
        protected PackageManager packageManager { get; set; } = null!;

        [Inject]
        protected ToastService toastService { get; set; } = null!;

        [Inject] private PackageManager _packageManager { get; set; } = null!;

        #endregion

        #region Initialize, Events 

        protected override async Task OnInitializedAsync()
        {
            // Reads the claims once so the form request is scoped to the user's client, sub-client
            // and site before any search runs.
            _user = await _authenticationManager.CurrentUser();

            request.ClientName = _user.Claims.GetCurrentUserClientName();
            request.SubClientName = _user.Claims.GetCurrentUserSubClientName();
            request.SiteName = _user.Claims.GetCurrentUserSiteName();

            // A route with search text loads that package right away; without it the page waits
            // for the typeahead or a submit.
            if (Text != null)
            {
                // current is still null here, so SearchPackage falls back to Text and sets this
                // same value again.
                request.SearchString = Text;
                await SearchPackage();
            }
        }

        /// <summary>
        /// Reference captures are assigned during rendering, so _confirmation points at the
        /// rendered dialog only once the first render is done.
        /// </summary>
        protected override void OnAfterRender(bool firstRender)
        {
            if (firstRender)
            {
                // Subscribing after the first render attaches DeletePackage to the live dialog
                // rather than the placeholder from the field initializer; the firstRender check
                // stops it from being added again on each later render.
                _confirmation.OnModalSubmit += DeletePackage;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Three paths: first-class packages and packages without ZPL download the stored label by
        /// Id, and all others send label data to DownloadPDFByZpl.
        /// </summary>
        private async Task DownloadPDF(PackageSearchResultVM package)
        {
            // nameof yields the text "FIRST_CLASS", the same string Print compares against.
            if (package.ServiceType == nameof(ServiceTypesForSearch.FIRST_CLASS))
            {
                await _packageManager.DownloadStoredLabel(package.Id);
            }
            else if (package.Zpl.HasNoValue())
            {
                await _packageManager.DownloadStoredLabel(package.Id);
            }
            else
            {
                // For PDF output the ZPL is converted to base64; any other output type uses the
                // stored base64 label.
                var label = package.OutputLabelType == PrintTypes.PDF.ToString()
                    ? package.Zpl.ConvertToBase64()
                    : package.Base64Label;

                // Fallback for a non-PDF package with no base64 label: for example OutputLabelType
                // "ZPL", Base64Label empty and Zpl present first picks the empty Base64Label, and
                // this step replaces it with the converted ZPL.
                if (package.Base64Label.HasNoValue() && package.Zpl.HasValue())
                {
                    label = package.Zpl.ConvertToBase64();
                }

                await _packageManager.DownloadPDFByZpl(label, package.TrackingNumber, package.PackageContainerType);
            }
        }

        #endregion

        /// <summary>
        /// Opened by the Delete Package button; it stores the package so DeletePackage knows which
        /// one to delete once the dialog is confirmed.
        /// </summary>
        private async void DeletePackageDialog(PackageSearchResultVM result)
        {
            currentPackageForDeletion = result;
            await _confirmation.ShowModal();
        }

        /// <summary>
        /// Runs when the confirmation dialog is submitted and deletes currentPackageForDeletion.
        /// </summary>
        private async void DeletePackage()
        {
            var package = currentPackageForDeletion;

            // Only packages with a PackageIdCosmos are sent for deletion; without one the method
            // just re-renders.
            if (package.PackageIdCosmos.HasValue() == true)
            {
                // The sub-client name is sent as the consolidation facility, and a null tracking
                // number or package id is sent as an empty string.
                var deletePackageRequest = new DeletePackageRequest
                {
                    ClientConsolidationFacility = package.SubClientName,
                    TrackingNumber = package.TrackingNumber ?? Empty,
                    PackageId = package.PackageIdCosmos ?? Empty,
                    Id = package.Id
                };

                var response = await _packageManager.DeletePackage(deletePackageRequest);

                // Two levels of failure: Succeeded reflects the call itself, and Data.IsSuccessful
                // whether the delete was accepted; each failure shows its own toast.
                if (response.Succeeded)
                {
                    if (response.Data.IsSuccessful)
                    {
                        // Clears the pending delete, the shown result and the typeahead selection,
                        // so the detail section is rebuilt from a fresh model and the search box
                        // is emptied.
                        HandleDeletePackageResponse(response.Data);
                        currentPackageForDeletion = new PackageSearchResultVM();
                        result = new PackageSearchResultVM();
                        current = null;
                    }
                    else
                    {
                        toastService.ShowError(response.Data.Message);
                    }
                }
                else
                {
                    toastService.ShowError("Failed to delete package.");
                }
            }

            // DeletePackage is reached through the dialog's OnModalSubmit delegate rather than an
            // EventCallback, so the component has to ask for its own re-render.
            StateHasChanged();
        }

        /// <summary>
        /// SearchMethod of the typeahead, called with the typed text after the 500 ms debounce once
        /// at least three characters are entered.
        /// </summary>
        private async Task<IEnumerable<PackageSearchSimpleResultVM>> SearchPackages(string searchText)
        {
            // Builds its own request instead of using the request field, so typing never changes
            // the form model or its SearchString.
            var user = await _authenticationManager.CurrentUser();

            var searchRequest = new PackageSearchRequestVM
            {
                ClientName = user.Claims.GetCurrentUserClientName(),
                SubClientName = user.Claims.GetCurrentUserSubClientName(),
                SiteName = user.Claims.GetCurrentUserSiteName(),
                SearchString = searchText
            };

            var result = await packageManager.GetPackageSearchResults(searchRequest);

            // A null Data becomes an empty list, which makes the typeahead show its
            // NotFoundTemplate.
            return result.Data ?? new List<PackageSearchSimpleResultVM>();
        }

        /// <summary>
        /// Chooses a success or error toast from IsSuccessful; the error text appends the server
        /// message.
        /// </summary>
        private void HandleDeletePackageResponse(DeletePackageResponse response)
        {
            if (response.IsSuccessful)
            {
                toastService.ShowSuccess("Package marked for deletion.");
            }
            else
            {
                toastService.ShowError($"Failed to delete package: {response.Message}.");
            }
        }

        /// <summary>
        /// ValueChanged handler of the typeahead; a null value means the selection was cleared, so
        /// current is reset and no search is run.
        /// </summary>
        public async Task OnPackageSelection(PackageSearchSimpleResultVM search)
        {
            current = search;

            if (search is not null)
            {
                await SearchPackage();
            }
        }

        /// <summary>
        /// Shared by the initial route search, the form submit and typeahead selection, all using
        /// the request field.
        /// </summary>
        public async Task SearchPackage()
        {
            // Reset first so an alert from an earlier failed search is hidden if this search
            // succeeds.
            ShowError = false;

            // A selection takes precedence: with current set, its PackageIdCosmos is searched;
            // with no selection, or one whose PackageIdCosmos is null, the route Text is used.
            request.SearchString = current?.PackageIdCosmos ?? Text;

            var package = await packageManager.GetPackageSearch(request);

            if (package.Succeeded)
            {
                result = package.Data;
            }
            else
            {
                ShowError = true;
                result = new PackageSearchResultVM();
            }

            // Cleared after each search so the field does not keep the last search string.
            request.SearchString = Empty;
            // Needed for the typeahead and route paths, where this method is not run as the form's
            // own submit callback.
            StateHasChanged();
        }

        /// <summary>
        /// Chooses between printing label data directly and streaming the stored label by Id.
        /// </summary>
        private async Task Print(PackageSearchResultVM package)
        {
            // Null label data and container type are passed on as empty strings.
            var base64Label = package.Base64Label ?? Empty;
            var containerType = package.PackageContainerType ?? Empty;

            // First-class packages whose output type is not ZPL go straight to the stored label in
            // the else branch; any other package takes the inner branches.
            if (package.OutputLabelType == PrintTypes.ZPL.ToString() ||
                package.ServiceType != "FIRST_CLASS")
            {
                if (package.OutputLabelType == PrintTypes.PDF.ToString())
                {
                    // PDF labels stream the stored file when UseUspsRestApi is set; otherwise the
                    // ZPL is converted to base64 and printed.
                    if (package.UseUspsRestApi)
                    {
                        await printLabel.PrintPdf64ByStream(package.Id);
                    }
                    else
                    {
                        await printLabel.Print(package.Zpl.ConvertToBase64(), containerType);
                    }
                }
                else
                {
                    // For ZPL and any other non-PDF type, the base64 label is printed when
                    // present, and the stored label is streamed when it is not.
                    if (base64Label.HasValue())
                    {
                        await printLabel.Print(base64Label, containerType);
                    }
                    else
                    {
                        await printLabel.PrintPdf64ByStream(package.Id);
                    }
                }
            }
            else
            {
                await printLabel.PrintPdf64ByStream(package.Id);
            }
        }

        #region Rendering

        /// <summary>
        /// Sequence numbers are fixed by hand and must stay unique and stable across renders for
        /// Blazor's diffing: 0–4 for the form, 5–46 for its content, 48–60 for the dialog, 61 for
        /// the alert, 62–255 for the package details and 256–257 for the printer.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h3>Package Search</h3>\r\n");

            builder.OpenComponent<EditForm>(1);
            builder.AddAttribute(2, "Model", request);
            builder.AddAttribute(3, "OnSubmit", EventCallback.Factory.Create<EditContext>(this, SearchPackage));
            // The EditContext is ignored; the form content is produced by BuildSearchForm.
            builder.AddAttribute(4, "ChildContent", (RenderFragment<EditContext>)(context => BuildSearchForm));
            builder.CloseComponent();

            // The dialog is always in the tree so its reference can be captured before anyone asks
            // to delete.
            BuildDeleteDialog(builder);

            if (ShowError == true)
            {
                builder.AddMarkupContent(61, "<div class=\"alert alert-danger\" role=\"alert\">No package found</div>");
            }

            if (result.Id != 0)
            {
                BuildPackageInformation(builder);
            }

            // Rendered on every pass, even without a package, so printLabel always refers to a
            // live component.
            builder.OpenComponent<Common.PrintLabel>(256);
            builder.AddComponentReferenceCapture(257, value => printLabel = (Common.PrintLabel)value);
            builder.CloseComponent();
        }

        /// <summary>
        /// Draws the validator, the typeahead and a validation message for request.SearchString.
        /// </summary>
        private void BuildSearchForm(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DataAnnotationsValidator>(5);
            builder.CloseComponent();

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "row mb-3");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "col-sm-6 col-md-6 col-lg-6");
            builder.AddMarkupContent(11, "<label class=\"form-label\">Search</label>");

            builder.OpenComponent<BlazoredTypeahead<PackageSearchSimpleResultVM, PackageSearchSimpleResultVM>>(12);
            builder.AddAttribute(13, "placeholder", "Tracking Number, Street Address, Name, or Customer Ref");
            // Value, ValueChanged and ValueExpression together make up the two-way binding of
            // current.
            builder.AddAttribute(14, "Value", current);
            builder.AddAttribute(15, "ValueChanged", EventCallback.Factory.Create<PackageSearchSimpleResultVM>(this, OnPackageSelection));
            builder.AddAttribute(16, "ValueExpression", (Expression<Func<PackageSearchSimpleResultVM?>>)(() => current));
            builder.AddAttribute(17, "SearchMethod", new Func<string, Task<IEnumerable<PackageSearchSimpleResultVM>>>(SearchPackages));
            // The search waits 500 ms after the last keystroke and does nothing for fewer than
            // three characters.
            builder.AddAttribute(18, "Debounce", 500);
            builder.AddAttribute(19, "MinimumLength", 3);
            builder.AddAttribute(20, "SelectedTemplate", (RenderFragment<PackageSearchSimpleResultVM>)RenderSelectedPackage);
            // Numbers 26–41, used inside RenderPackageResult, sit between this attribute and the
            // next one, so their range is kept separate from the form's other sequence numbers.
            builder.AddAttribute(25, "ResultTemplate", (RenderFragment<PackageSearchSimpleResultVM>)RenderPackageResult);
            builder.AddAttribute(42, "NotFoundTemplate", (RenderFragment<string>)(_ => notFound =>
                notFound.AddMarkupContent(43, "Sorry, there weren't any search results.")));
            builder.CloseComponent();

            builder.OpenComponent<ValidationMessage<string>>(45);
            // Bound to SearchString, which SearchPackage clears after every search.
            builder.AddAttribute(46, "For", (Expression<Func<string>>)(() => request.SearchString));
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Shows the selected package as its name, followed by a non-breaking space and the firm;
        /// either part is omitted when it has no value.
        /// </summary>
        private RenderFragment RenderSelectedPackage(PackageSearchSimpleResultVM typeahead) => builder =>
        {
            if ((typeahead?.ToName).HasValue())
            {
                builder.AddContent(21, typeahead?.ToName);
            }

            if ((typeahead?.ToFirm).HasValue())
            {
                builder.OpenElement(22, "span");
                builder.AddContent(23, "\u00A0");
                builder.AddContent(24, typeahead?.ToFirm);
                builder.CloseElement();
            }
        };

        /// <summary>
        /// Each suggestion shows name, firm, formatted address and creation time as a 12-hour date,
        /// skipping empty name and firm lines.
        /// </summary>
        private RenderFragment RenderPackageResult(PackageSearchSimpleResultVM typeahead) => builder =>
        {
            if ((typeahead?.ToName).HasValue())
            {
                builder.AddContent(26, typeahead?.ToName);
                builder.AddMarkupContent(27, "<br>");
            }

            if ((typeahead?.ToFirm).HasValue())
            {
                builder.AddContent(28, typeahead?.ToFirm);
                builder.AddMarkupContent(29, "<br>");
            }

            builder.AddContent(30, typeahead?.AddressFormat);
            builder.AddMarkupContent(31, "<br>");
            builder.AddMarkupContent(32, "<b>Created At:</b> ");
            builder.AddContent(33, typeahead?.LocalCreateDateCosmos.ToString("MM/dd/yyyy hh:mm tt"));

            // Only the item whose Id equals LastId gets the footer: with SearchCount 12 it reads
            // "Showing 5 of 12 results." plus the refine hint, and with SearchCount 3 it reads
            // "Showing 3 of 3 results." with no hint.
            if (typeahead is not null && typeahead.Id == typeahead.LastId)
            {
                builder.AddMarkupContent(34, "<br><br>");
                builder.OpenElement(35, "b");
                builder.AddContent(36, " Showing ");
                builder.AddContent(37, Math.Min(typeahead.SearchCount, 5));
                builder.AddContent(38, " of ");
                builder.AddContent(39, typeahead.SearchCount);
                builder.AddMarkupContent(40, " results. ");
                builder.AddContent(41, typeahead.SearchCount > 5 ? "Refine search criteria to reduce search results." : "");
                builder.CloseElement();
            }
        };

        /// <summary>
        /// Set up as a confirmation with Cancel and Delete buttons; the captured reference lets
        /// DeletePackageDialog open it.
        /// </summary>
        private void BuildDeleteDialog(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DialogBase>(48);
            builder.AddAttribute(49, "DeclineButtonText", "Cancel");
            builder.AddAttribute(50, "ConfirmButtonText", "Delete");
            builder.AddAttribute(51, "ConfirmButtonCss", "btn-danger text-white");
            builder.AddAttribute(52, "ConfirmationIcon", "oi-trash");
            builder.AddAttribute(53, "HeaderText", "Are you sure?");
            builder.AddAttribute(54, "DeclineButtonCss", "btn-secondary text-white");
            builder.AddAttribute(55, "DialogType", ParcelPrep.Web.Shared.DialogType.Confirmation);
            builder.AddAttribute(56, "ChildContent", (RenderFragment)(content =>
            {
                content.AddMarkupContent(57, "Are you sure you want to delete the package with tracking number ");
                // The dialog body renders while hidden too, before any package is chosen for deletion.
                content.AddContent(58, currentPackageForDeletion?.TrackingNumber);
                content.AddMarkupContent(59, "?");
            }));
            builder.AddComponentReferenceCapture(60, value => _confirmation = (DialogBase)value);
            builder.CloseComponent();
        }

        /// <summary>
        /// The action buttons are wrapped in an AuthorizeView, while the table and events are shown
        /// to anyone who can open the page.
        /// </summary>
        private void BuildPackageInformation(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(62, "<h3>Package Information</h3>");

            builder.OpenComponent<AuthorizeView>(63);
            // A comma-separated role list: a user in any one of these three roles sees the
            // actions.
            builder.AddAttribute(64, "Roles", "System Administrator,Financial User,Regular");
            builder.AddAttribute(65, "Authorized", (RenderFragment<AuthenticationState>)(context => BuildPackageActions));
            builder.CloseComponent();

            BuildPackageTable(builder);
            BuildPackageEvents(builder);
        }

        /// <summary>
        /// Actions are offered only for INTERNAL packages, and each button depends on the package's
        /// status and dates.
        /// </summary>
        private void BuildPackageActions(RenderTreeBuilder builder)
        {
            builder.OpenElement(66, "div");
            builder.AddAttribute(67, "class", "row mb-3");
            builder.OpenElement(68, "div");
            builder.AddAttribute(69, "class", "col");

            if (result.PackageSource == "INTERNAL")
            {
                // Delete is allowed only if no event is MANIFESTED or DELETED, neither integration
                // id is set, the package is not certified mail and it is not first class; any
                // single match hides the button.
                var canDelete = !result.Events.Any(x => x.EventStatus == "MANIFESTED")
                    && !result.Events.Any(x => x.EventStatus == "DELETED")
                    && !result.IntegrationParentId.HasValue
                    && !result.IntegrationRecordId.HasValue
                    && !result.IsCertifiedMail
                    && result.ServiceType != "FIRST_CLASS";

                if (canDelete)
                {
                    builder.OpenElement(70, "button");
                    // The lambda reads the result field when clicked, so it acts on whichever
                    // package is loaded at that moment.
                    builder.AddAttribute(71, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeletePackageDialog(result)));
                    builder.AddAttribute(72, "class", "btn btn-danger me-2");
                    builder.AddMarkupContent(73, "<span class=\"oi oi-trash me-2\"></span>Delete Package");
                    builder.CloseElement();
                }

                // Download and print are offered for three days after processing: a package
                // processed 2.5 days before UtcNow shows the buttons, one processed 3.2 days
                // before does not, and a null ProcessedDate never does.
                if (result.ProcessedDate.HasValue && (DateTime.UtcNow - result.ProcessedDate.Value).TotalDays <= 3)
                {
                    builder.OpenElement(74, "button");
                    builder.AddAttribute(75, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DownloadPDF(result)));
                    builder.AddAttribute(76, "class", "btn btn-primary me-2");
                    builder.AddMarkupContent(77, "<span class=\"oi oi-data-transfer-download me-2\"></span>Download PDF");
                    builder.CloseElement();

                    builder.AddMarkupContent(78, " ");

                    builder.OpenElement(79, "button");
                    builder.AddAttribute(80, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Print(result)));
                    builder.AddAttribute(81, "class", "btn btn-primary");
                    builder.AddMarkupContent(82, "<span class=\"oi oi-data-transfer-download me-2\"></span>Print PDF");
                    builder.CloseElement();
                }
            }

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Builds a four-column table of five rows; a cell that does not apply to the carrier is
        /// left empty so the columns stay aligned.
        /// </summary>
        private void BuildPackageTable(RenderTreeBuilder builder)
        {
            builder.OpenElement(84, "table");
            builder.AddAttribute(85, "class", "table table-bordered");
            builder.AddMarkupContent(86, "<thead><tr><th>Package Details</th><th>Shipping Details</th><th>Package Diagnostics</th><th>Delivery Details</th></tr></thead>");
            builder.OpenElement(87, "tbody");

            builder.OpenElement(88, "tr");
            builder.OpenElement(89, "td");
            builder.AddAttribute(90, "style", "min-width: 350px;");
            builder.AddMarkupContent(91, "<b>Site:</b> ");
            builder.AddContent(92, result.SiteName);
            builder.AddMarkupContent(93, "<br><b>Client Name: </b> ");
            builder.AddContent(95, result.ClientName);
            builder.CloseElement();

            builder.OpenElement(97, "td");
            builder.AddMarkupContent(98, "<b>Tracking Number: </b>");
            // A link is drawn only when TrackingUrl has at least one character; otherwise the
            // tracking number is plain text.
            if (result.TrackingUrl.Any())
            {
                builder.OpenElement(99, "a");
                builder.AddAttribute(100, "href", result.TrackingUrl);
                builder.AddAttribute(101, "target", "_blank");
                builder.AddContent(102, result.TrackingNumber);
                builder.CloseElement();
            }
            else
            {
                builder.AddContent(103, result.TrackingNumber);
            }
            builder.CloseElement();

            builder.OpenElement(105, "td");
            builder.AddMarkupContent(106, "<b>Bin Code:</b> ");
            // USPS packages show their bin code; other carriers show the carrier plus "-BIN", so a
            // carrier value of ABC shows "ABC-BIN".
            builder.AddContent(107, result.Carrier == "USPS" ? result.Bincode : result.Carrier + "-BIN");
            builder.CloseElement();

            builder.OpenElement(109, "td");
            builder.AddMarkupContent(110, "<b>Processed Date:</b> ");
            builder.AddContent(111, result.ProcessedDate);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(113, "tr");
            builder.OpenElement(114, "td");
            builder.AddAttribute(115, "style", "min-width: 350px;");
            builder.AddMarkupContent(116, "<b>Package Status:</b> ");
            builder.AddContent(117, result.Status);
            builder.CloseElement();

            builder.OpenElement(119, "td");
            builder.AddMarkupContent(120, "<b>Service Type:</b> ");
            builder.AddContent(121, result.ServiceTypeDisplay);
            builder.CloseElement();

            builder.OpenElement(123, "td");
            // Zone, like the container id below, is shown only for USPS packages.
            if (result.Carrier == "USPS")
            {
                builder.AddMarkupContent(124, "<b>Zone:&nbsp;</b>");
                builder.AddContent(125, result.Zone);
            }
            builder.CloseElement();

            builder.OpenElement(127, "td");
            builder.AddMarkupContent(128, "<b>Last Known Event Date:</b> ");
            builder.AddContent(129, result.LastKnownEventDate);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(131, "tr");
            builder.OpenElement(132, "td");
            builder.AddAttribute(133, "style", "min-width: 350px;");
            builder.AddMarkupContent(134, "<b>Output Label Type: </b> ");
            builder.AddContent(135, result.OutputLabelType);
            builder.CloseElement();

            builder.OpenElement(137, "td");
            if (result.Carrier == "USPS")
            {
                builder.AddMarkupContent(138, "<b>Usps Container Id: </b> ");
                builder.OpenElement(139, "a");
                builder.AddAttribute(140, "target", "_blank");
                // The link opens this app's container search page for the container id in a new
                // tab.
                builder.AddAttribute(141, "href", "/container/search/" + result.UspsContainerId);
                builder.AddContent(142, result.UspsContainerId);
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.OpenElement(144, "td");
            builder.AddMarkupContent(145, "<b>Weight:</b> ");
            builder.AddContent(146, result.Weight);
            builder.CloseElement();

            builder.OpenElement(148, "td");
            builder.AddMarkupContent(149, "<b>Last Known Event Description:</b> ");
            builder.AddContent(150, result.LastKnownEventDescription);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(152, "tr");
            builder.OpenElement(153, "td");
            builder.AddAttribute(154, "style", "min-width: 350px;");
            builder.AddMarkupContent(155, "<b>Ship Date: </b> ");
            builder.AddContent(156, result.ShipDate);
            builder.AddMarkupContent(157, "<br><b>Carrier: </b> ");
            builder.AddContent(159, result.Carrier);
            builder.CloseElement();

            builder.OpenElement(161, "td");
            builder.AddMarkupContent(162, "<b>To Address</b><br>");
            if (result.ToName.HasValue())
            {
                builder.AddContent(163, result.ToName);
                builder.AddMarkupContent(164, "<br>");
            }
            if (result.ToFirm.HasValue())
            {
                builder.AddContent(165, result.ToFirm);
                builder.AddMarkupContent(166, "<br>");
            }
            if (result.ToAddressLine1.HasValue())
            {
                builder.AddContent(167, result.ToAddressLine1);
                builder.AddMarkupContent(168, "<br>");
            }
            if (result.ToAddressLine2.HasValue())
            {
                builder.AddContent(169, result.ToAddressLine2);
                builder.AddMarkupContent(170, "<br>");
            }
            // The city line appears only when a city is set, and then shows state and ZIP
            // alongside it.
            if (result.ToCity.HasValue())
            {
                builder.OpenElement(171, "span");
                builder.AddContent(172, result.ToCity);
                builder.AddContent(173, " ");
                builder.AddContent(174, result.ToState);
                builder.AddContent(175, ", ");
                builder.AddContent(176, result.ToZip5);
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.OpenElement(178, "td");
            builder.OpenElement(179, "div");
            builder.AddAttribute(180, "class", "d-flex flex-row align-items-center");
            builder.AddMarkupContent(181, "<b class=\"text-nowrap me-2 pt-1\">Is PO Box:</b>");
            builder.OpenElement(182, "div");
            builder.OpenComponent<DevExpress.Blazor.DxCheckBox<bool>>(183);
            // Disabled, so the checkbox only displays the flag; the change callback and expression
            // complete the usual binding pair on result.
            builder.AddAttribute(184, "Enabled", false);
            builder.AddAttribute(185, "Checked", result.IsPoBox);
            builder.AddAttribute(186, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value => result.IsPoBox = value));
            builder.AddAttribute(187, "CheckedExpression", (Expression<Func<bool>>)(() => result.IsPoBox));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(189, "td");
            builder.AddMarkupContent(190, "<b>Last Known Event Location:</b> ");
            builder.AddContent(191, result.LastKnownEventLocation);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(193, "tr");
            builder.OpenElement(194, "td");
            builder.AddAttribute(195, "style", "min-width: 350px;");
            builder.AddMarkupContent(196, "<b>Customer Ref</b> ");
            builder.AddContent(197, result.CustomerReferenceNumber);
            builder.AddMarkupContent(198, "<br><b>Customer Ref 2</b> ");
            builder.AddContent(200, result.CustomerReferenceNumber2);
            builder.AddMarkupContent(201, "<br><b>Customer Ref 3</b> ");
            builder.AddContent(203, result.CustomerReferenceNumber3);
            builder.AddMarkupContent(204, "<br><b>Customer Ref 4</b> ");
            builder.AddContent(206, result.CustomerReferenceNumber4);
            builder.CloseElement();

            // An empty cell keeps the Hazardous Materials cell under the Package Diagnostics
            // column.
            builder.AddMarkupContent(207, "<td></td>");

            builder.OpenElement(208, "td");
            builder.OpenElement(209, "div");
            builder.AddAttribute(210, "class", "d-flex flex-row align-items-center");
            builder.AddMarkupContent(211, "<b class=\"text-nowrap me-2 pt-1\">Contains Hazardous Materials:</b>");
            builder.OpenElement(212, "div");
            builder.OpenComponent<DevExpress.Blazor.DxCheckBox<bool>>(213);
            builder.AddAttribute(214, "Enabled", false);
            builder.AddAttribute(215, "Checked", result.IsORMD);
            builder.AddAttribute(216, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value => result.IsORMD = value));
            builder.AddAttribute(217, "CheckedExpression", (Expression<Func<bool>>)(() => result.IsORMD));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(219, "td");
            builder.AddMarkupContent(220, "<b>Last Known Event Zip:</b> ");
            builder.AddContent(221, result.LastKnownEventZip);
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The event grid pages at 15 rows; when there are no events a notice is drawn in its
        /// place.
        /// </summary>
        private void BuildPackageEvents(RenderTreeBuilder builder)
        {
            if (result.Events.Any())
            {
                builder.OpenElement(222, "div");
                builder.AddAttribute(223, "class", "mb-3");
                builder.OpenComponent<DevExpress.Blazor.DxGrid>(224);
                builder.AddAttribute(225, "Data", result.Events);
                builder.AddAttribute(226, "PageSize", 15);
                builder.AddAttribute(227, "ColumnResizeMode", DevExpress.Blazor.GridColumnResizeMode.NextColumn);
                builder.AddAttribute(228, "Columns", (RenderFragment)BuildEventColumns);
                builder.CloseComponent();
                builder.CloseElement();
            }
            else
            {
                builder.AddMarkupContent(255, "<div class=\"alert alert-secondary mb-3\" role=\"alert\">There are no package events to show.</div>");
            }
        }

        /// <summary>
        /// Each FieldName must match a property name on the event items, because the grid finds
        /// values by these strings.
        /// </summary>
        private void BuildEventColumns(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DevExpress.Blazor.DxGridDataColumn>(229);
            builder.AddAttribute(230, "Width", "300");
            builder.AddAttribute(231, "MinWidth", 300);
            builder.AddAttribute(232, "Caption", "Event Description");
            builder.AddAttribute(233, "FieldName", "EventDescription");
            builder.CloseComponent();

            builder.OpenComponent<DevExpress.Blazor.DxGridDataColumn>(235);
            builder.AddAttribute(236, "Caption", "Status");
            builder.AddAttribute(237, "FieldName", "EventStatus");
            builder.CloseComponent();

            builder.OpenComponent<DevExpress.Blazor.DxGridDataColumn>(239);
            builder.AddAttribute(240, "Caption", "Event Location");
            builder.AddAttribute(241, "FieldName", "EventLocation");
            builder.CloseComponent();

            builder.OpenComponent<DevExpress.Blazor.DxGridDataColumn>(243);
            builder.AddAttribute(244, "Caption", "Event Code");
            builder.AddAttribute(245, "FieldName", "EventCode");
            builder.CloseComponent();

            builder.OpenComponent<DevExpress.Blazor.DxGridDataColumn>(247);
            builder.AddAttribute(248, "Caption", "Event Zip");
            builder.AddAttribute(249, "FieldName", "EventZip");
            builder.CloseComponent();

            builder.OpenComponent<DevExpress.Blazor.DxGridDataColumn>(251);
            builder.AddAttribute(252, "Caption", "Event Date");
            // Event dates use the same 12-hour month/day/year format as the typeahead suggestions.
            builder.AddAttribute(253, "DisplayFormat", "MM/dd/yyyy hh:mm tt");
            builder.AddAttribute(254, "FieldName", "EventDate");
            builder.CloseComponent();
        }

        #endregion
    }
}

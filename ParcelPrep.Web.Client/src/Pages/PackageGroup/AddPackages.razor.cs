/*
 * Renders and drives a form that imports a spreadsheet of packages as one package group. The user
 * picks either a carrier and service type or a service level, then packaging, ship date and
 * fallback weight and dimensions, and uploads a csv or xlsx file that is read fully into memory.
 * Choices cascade: a carrier change reloads service types, a service change reloads packaging
 * types and signature visibility, and a packaging change sets the processing category and height
 * field. All page data lives in one ImportPackageGroupVM and the EditContext built over it, so
 * code that replaces the form must also rebuild EC. The markup is built by hand in BuildRenderTree
 * from region-wrapped helpers.
 */
namespace ParcelPrep.Web.Client.Pages.PackageGroup;

using ParcelPrep.Web.Client.Internal;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using DevExpress.Blazor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.VerifyAndConfirm;
using ParcelPrep.Web.Shared;
using ParcelPrep.Web.Shared.Models;
using ParcelPrep.Web.Shared.Utility;
using System;
using System.Threading.Tasks;
using ParcelPrep.Web.Client.Managers;
using DaldeZoCore.ParcelPrepExtensions.Utilities;

/// <summary>
/// Only authorized users may use the component. Other code can fill its form through the public and
/// internal Load, Set, Reset and ScaleStateHasChanged methods.
/// </summary>
[Authorize]
public class AddPackages : ComponentBase
{
    /// <summary>
    /// Placeholder option with an empty value attribute, so choosing it posts an empty string
    /// rather than the option text.
    /// </summary>
    private const string SelectOptionWithEmptyValue = "<option value>--- Select Option ---</option>";

    /// <summary>
    /// Placeholder option with no value attribute; in HTML such an option takes its text as its
    /// value.
    /// </summary>
    private const string SelectOption = "<option>--- Select Option ---</option>";

    /// <summary>
    /// When present, it is given a reference to this component in OnInitializedAsync.
    /// </summary>
    [Inject]
    private PostalScaleManager PostalScaleManager { get; set; }

    [Inject]
    private ParcelPrep.Web.Client.Internal.PackageContainerTypeClient _packageContainerTypeClient { get; set; }

    [Inject]
    private PackageGroupClient _packageGroupClient { get; set; }

    [Inject]
    private ServiceTypesClient _serviceTypesClient { get; set; }

    [Inject]
    private SessionStorageAccessor _sessionStorageAccessor { get; set; }

    [Inject]
    private NavigationManager navigationManager { get; set; }

    [Inject]
    private IAuthorizationService _authorizationService { get; set; }

    [Inject]
    private IAuthenticationManager _authenticationManager { get; set; }

    /// <summary>
    /// The enclosing popup, closed after a successful import and by CloseModal.
    /// </summary>
    [CascadingParameter]
    private DxPopup PopUp { get; set; } = null!;

    /// <summary>
    /// Invoked with no argument after a successful import, once the form has been reset.
    /// </summary>
    [Parameter]
    public EventCallback<UploadRequest> UploadRequestCallback { get; set; }

    /// <summary>
    /// Single model behind every input. It is replaced with a new instance on successful submit and
    /// on Reset, and EC is rebuilt over the new one each time.
    /// </summary>
    public ImportPackageGroupVM form = new ImportPackageGroupVM();

    public bool IsManualWeight { get; set; } = false;

    /// <summary>
    /// Error text shown under the file input; LoadFiles clears it at the start of every pick.
    /// </summary>
    private string FileToProcessMessage = string.Empty;

    private string ErrorMessage = string.Empty;

    /// <summary>
    /// Carriers are loaded once at construction. Service, packaging and category lists start empty
    /// and are filled by the change handlers.
    /// </summary>
    private IEnumerable<SelectItemVM> _carriers = DisplayModelUtility.GetCarriers();
    private IEnumerable<SelectItemVM> _serviceTypes = new List<SelectItemVM>();

    private IEnumerable<SelectItemVM> _packageTypes = new List<SelectItemVM>();

    private IEnumerable<SelectItemVM> _categories = new List<SelectItemVM>();

    public bool loading { get; set; } = false;

    public bool submittingForm { get; set; } = false;

    /// <summary>
    /// Raised after a successful import, after UploadRequestCallback.
    /// </summary>
    public event Action? OnModalSubmit;

    /// <summary>
    /// Used as the render key of the InputFile. Assigning a new value makes Blazor discard and
    /// recreate the input element, which clears the file the browser had selected.
    /// </summary>
    private string _inputFileId = Guid.NewGuid().ToString();

    private bool IsOpen { get; set; } = false;

    /// <summary>
    /// Switches the form between the service-level layout and the carrier/service-type layout.
    /// </summary>
    private bool useServiceLevel { get; set; } = false;

    /// <summary>
    /// False only after SOFT_PACK packaging is chosen; it hides the height input.
    /// </summary>
    private bool showHeight { get; set; } = true;

    private EditContext EC { get; set; }

    /// <summary>
    /// Shown for PRIORITY_MAIL_EXPRESS or when service level mode is on.
    /// </summary>
    private bool showSignatureRequired { get; set; }

    protected override void OnInitialized()
    {
        // Created before the first render because BuildRenderTree hands EC to the EditForm.
        EC = new EditContext(form);
    }

    /// <summary>
    /// Writes a weight into the form and re-renders so the Weight input shows it.
    /// </summary>
    internal void ScaleStateHasChanged(decimal weight)
    {
        if (form != null)
        {
            form.Weight = weight;
            StateHasChanged();
        }
    }

    protected override async Task OnInitializedAsync()
    {
        if (PostalScaleManager != null)
        {
            // Registers this instance on the scale manager so the manager holds a reference to the
            // page.
            PostalScaleManager.AddPackages = this;
        }
    }

    /// <summary>
    /// Does nothing when the same carrier is reselected. Otherwise it clears the service type and
    /// resets packaging to PACKAGE, then loads service types from the server and processing
    /// categories for the new carrier.
    /// </summary>
    private async Task OnCarrierChanged(string value)
    {
        if (form.Carrier != value)
        {
            form.Carrier = value;
            form.ServiceType = null;
            form.PackageContainerType = "PACKAGE";
            // Awaits the server before re-rendering, so the service list briefly shows old entries
            // until the call returns.
            _serviceTypes = await _serviceTypesClient.GetServiceTypes(form.Carrier!);
            _categories = DisplayModelUtility.GetProcessingCategories(form.Carrier!);
            StateHasChanged();
        }
    }

    /// <summary>
    /// Contains no await, so it completes synchronously; the mapping request is stored on the form
    /// for the next submit.
    /// </summary>
    public async Task LoadMappingLayer(TransformUploadRequest request)
    {
        form.Request = request;
        StateHasChanged();
    }

    public async Task LoadFile(UploadRequest request)
    {
        form.FileToProcess = request;
        StateHasChanged();
    }

    public async Task LoadFromShippingAddress(FromShippingAddress fromShippingAddress)
    {
        form.FromShippingAddress = fromShippingAddress;
        StateHasChanged();
    }

    /// <summary>
    /// Bound to EditForm's OnSubmit rather than OnValidSubmit, so this handler runs on every submit
    /// and must check validity itself.
    /// </summary>
    public async Task OnValidSubmit()
    {
        // The import request is only sent when validation passes.
        if (!EC.Validate())
            return;
        ErrorMessage = string.Empty;
        submittingForm = true;
        // Every import is sent with status CREATED and an empty output file name, whatever earlier
        // values the form held.
        form.Status = "CREATED";
        form.OutputFileName = string.Empty;
        var result = await _packageGroupClient.ImportPackages(form);
        if (result.Succeeded)
        {
            // A fresh model and EditContext replace the submitted ones. Validating the blank form
            // right away makes its required-field messages appear at once.
            form = new ImportPackageGroupVM();
            EC = new EditContext(form);
            EC.Validate();
            // Listeners are notified only after the reset, so they see an empty form.
            await UploadRequestCallback.InvokeAsync();
            OnModalSubmit?.Invoke();
            if (PopUp != null)
                await PopUp?.CloseAsync()!;
        }
        else
        {
            // When Messages is empty this becomes null, and the error span renders nothing.
            ErrorMessage = result.Messages.FirstOrDefault()!;
        }

        submittingForm = false;
    }

    /// <summary>
    /// Sets the sub-client without calling StateHasChanged, so nothing re-renders until the next
    /// event.
    /// </summary>
    internal async Task LoadSubclient(string SubClientName)
    {
        form.SubClientName = SubClientName;
    }

    /// <summary>
    /// Loads packaging types for the chosen carrier and service. With exactly one type and a
    /// non-empty service, packaging defaults to PACKAGE whatever that single entry's value is. With
    /// zero or several types, packaging is cleared so the user must choose.
    /// </summary>
    private async Task OnServiceChanged(string value)
    {
        form.ServiceType = value;
        _packageTypes = await _packageContainerTypeClient.GetPackageContainerTypes(form.Carrier!, value);
        if (_packageTypes.Count() == 1 && !string.IsNullOrEmpty(form.ServiceType))
        {
            form.PackageContainerType = "PACKAGE";
        }
        else
        {
            form.PackageContainerType = null;
        }

        // When the carrier's categories include a "-1" item, the category is preset to -1 on every
        // service change.
        if (_categories.Any(x => x.Value == "-1"))
        {
            form.ProcessingCategory = -1;
        }
        
        // The signature option exists only for PRIORITY_MAIL_EXPRESS. For any other service it is
        // hidden and forced to false, so a hidden checkbox cannot leave a true value behind.
        if (value == "PRIORITY_MAIL_EXPRESS")
        {
            showSignatureRequired = true;
        }
        else
        {
            showSignatureRequired = false;
            form.SignatureRequired = false;
        }

        // Revalidates so messages for the fields changed above refresh.
        EC.Validate();
    }

    /// <summary>
    /// Stores the packaging, derives the processing category from the packaging and carrier, then
    /// adjusts height.
    /// </summary>
    private async Task OnPackageContainerTypeChange(string value)
    {
        form.PackageContainerType = value;
        form.ProcessingCategory =
            InterfaceUtility.GetProcessingCategory(value, form.Carrier!);

        // Soft packs have no height, so the field is hidden and set to 0 to satisfy validation.
        // For any other packaging a 0 left by a soft pack becomes null again, so the input shows
        // blank. For example, SOFT_PACK then BOX gives height 0 then null, while a typed height of
        // 5 stays 5.
        if (value == "SOFT_PACK")
        {
            showHeight = false;
            form.Height = 0.0m;
        }
        else
        {
            showHeight = true;
            form.Height = form.Height == 0.0m ? null : form.Height;
        }
    }

    /// <summary>
    /// A new key clears the browser's file input, and a new UploadRequest replaces the loaded file
    /// data.
    /// </summary>
    private async Task RemoveUploadedFile()
    {
        _inputFileId = Guid.NewGuid().ToString();
        form.FileToProcess = new UploadRequest();
    }

    /// <summary>
    /// The handler is an Action, so the EventCallback re-renders when it first awaits, which shows
    /// the loading badge; the StateHasChanged at the end renders the outcome.
    /// </summary>
    private async void LoadFiles(InputFileChangeEventArgs e)
    {
        loading = true;
        FileToProcessMessage = string.Empty;
        // Path.GetExtension includes the dot, and the comparison below is case-sensitive, so
        // ".CSV" is rejected.
        var extension = Path.GetExtension(e.File.Name);
        // 104857600 bytes is 100 × 1024 × 1024. It is also passed to OpenReadStream as the largest
        // size the stream will allow.
        var limit = 104857600L;
        if (e.File.Size > limit)
        {
            // Rejected files also get a new input key, so the bad file does not stay selected.
            _inputFileId = Guid.NewGuid().ToString();
            FileToProcessMessage = "Uploaded file is too large, please try again with a smaller file";
        }
        else if (extension != ".csv" && extension != ".xlsx")
        {
            _inputFileId = Guid.NewGuid().ToString();
            FileToProcessMessage = "Please upload a valid file";
        }
        else
        {
            // The buffer is sized from the reported file size, which the check above caps at the
            // limit.
            var imageFile = new byte[e.File.Size];
            await using var stream = e.File.OpenReadStream(limit);
            var totalRead = 0;
            // ReadAsync may return fewer bytes than requested, so reading loops until the buffer
            // is full. If the stream ends early, the rest of the buffer stays zero.
            while (totalRead < imageFile.Length)
            {
                var read = await stream.ReadAsync(imageFile.AsMemory(totalRead));
                if (read == 0)
                    break;
                totalRead += read;
            }
            form.FileToProcess = new UploadRequest
            {
                Data = imageFile, FileName = e.File.Name, Extension = Path.GetExtension(e.File.Name)
            };
        }

        loading = false;
        StateHasChanged();
    }

    private async Task CloseModal()
    {
        await PopUp?.CloseAsync()!;
    }

    private async Task OnServiceLevelChanged(string value)
    {
        form.ServiceLevel = value;
    }

    /// <summary>
    /// Turning service level mode on clears carrier and service type and loads packaging types for
    /// one fixed carrier and service pair. It also shows the signature option. Either way
    /// SignatureRequired is reset to false.
    /// </summary>
    private async Task UseServiceLevelCheckChanged(bool value)
    {
        useServiceLevel = value;
        if (useServiceLevel)
        {
            form.Carrier = string.Empty;
            form.ServiceType = string.Empty;
            // Packaging types come from this fixed pair, not from any user choice, while service
            // level mode is on.
            _packageTypes = await _packageContainerTypeClient.GetPackageContainerTypes("USPS", "PRIORITY_MAIL");
            showSignatureRequired = true;
            form.SignatureRequired = false;
        }
        else
        {
            showSignatureRequired = false;
            form.SignatureRequired = false;
        }
    }

    /// <summary>
    /// Clears messages, the form, EC and the file input. useServiceLevel, showHeight,
    /// showSignatureRequired and the loaded option lists are left as they were.
    /// </summary>
    internal void Reset()
    {
        ErrorMessage = string.Empty;
        FileToProcessMessage = string.Empty;
        form = new ImportPackageGroupVM();
        EC = new EditContext(form);
        _inputFileId = Guid.NewGuid().ToString();
        // FileToProcess and Request get new empty objects instead of whatever defaults the fresh
        // model holds.
        form.FileToProcess = new UploadRequest();
        form.Request = new TransformUploadRequest();
        StateHasChanged();
    }

    /// <summary>
    /// Stores address validation results on the form and re-renders.
    /// </summary>
    internal void SetPackages(List<AddressValidationResponseVM> data)
    {
        form.AddressData = data;
        StateHasChanged();
    }

    /// <summary>
    /// The child content ignores the EditContext argument and reads fields directly. Because EC is
    /// passed on every render, a replaced EditContext reaches the EditForm on the next render.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<EditForm>(0);
        builder.AddAttribute(1, "EditContext", EC);
        builder.AddAttribute(2, "OnSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmit));
        builder.AddAttribute(3, "ChildContent", (RenderFragment<EditContext>)(context => RenderFormContent));
        builder.CloseComponent();
    }

    /// <summary>
    /// Sequence numbers are fixed literals, one per call site, so the diff matches elements across
    /// renders even when branches appear or disappear. Helpers wrap their output in a region so
    /// their own numbering can restart at 0.
    /// </summary>
    private void RenderFormContent(RenderTreeBuilder builder)
    {
        // Makes EC.Validate apply the data annotations on ImportPackageGroupVM.
        builder.OpenComponent<DataAnnotationsValidator>(0);
        builder.CloseComponent();

        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "row mb-3");
        builder.OpenElement(3, "span");
        builder.AddAttribute(4, "class", "text-danger");
        builder.AddContent(5, ErrorMessage);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "row mb-3");
        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "col-sm-4");
        builder.OpenComponent<DxCheckBox<bool>>(10);
        builder.AddAttribute(11, "CheckType", CheckType.Switch);
        builder.AddAttribute(12, "Checked", useServiceLevel);
        builder.AddAttribute(13, "CheckedExpression", (Expression<Func<bool>>)(() => useServiceLevel));
        builder.AddAttribute(14, "CheckedChanged", EventCallback.Factory.Create<bool>(this, UseServiceLevelCheckChanged));
        builder.AddAttribute(15, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Use Service Level")));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "row mb-3");
        // Service level mode puts packaging, ship date and signature in this row. Carrier mode
        // shows carrier and service type here and moves those three fields to the row built below.
        if (useServiceLevel)
        {
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "col-sm-3");
            builder.AddMarkupContent(20, "<label class=\"form-label\">Service Level</label>");
            // The static option method is passed directly as the RenderFragment for the select.
            RenderSelect(builder, 21, form.ServiceLevel, () => form.ServiceLevel, OnServiceLevelChanged, RenderServiceLevelOptions);
            builder.CloseElement();

            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "col-sm-3");
            builder.AddMarkupContent(24, "<label class=\"form-label\">Type of Packaging</label>");
            RenderSelect(builder, 25, form.PackageContainerType, () => form.PackageContainerType, OnPackageContainerTypeChange, SelectOptions(SelectOptionWithEmptyValue, _packageTypes));
            RenderValidationMessage(builder, 26, () => form.PackageContainerType);
            builder.CloseElement();

            RenderShipDate(builder, 27, "col-sm-3");
            RenderSignatureRequired(builder, 28);
        }
        else
        {
            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "col-sm-4");
            builder.AddMarkupContent(31, "<label class=\"form-label\">Carrier</label>");
            RenderSelect(builder, 32, form.Carrier, () => form.Carrier, OnCarrierChanged, SelectOptions(SelectOptionWithEmptyValue, _carriers));
            RenderValidationMessage(builder, 33, () => form.Carrier);
            builder.CloseElement();

            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "col-sm-4");
            builder.AddMarkupContent(36, "<label class=\"form-label\">Service Type</label>");
            RenderSelect(builder, 37, form.ServiceType, () => form.ServiceType, OnServiceChanged, SelectOptions(SelectOptionWithEmptyValue, _serviceTypes));
            RenderValidationMessage(builder, 38, () => form.ServiceType);
            builder.CloseElement();
        }
        builder.CloseElement();

        // Empty row used only as vertical spacing.
        builder.AddMarkupContent(39, "<div class=\"row mb-3\"></div>");

        if (!useServiceLevel)
        {
            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "d-flex align-items-end row mb-3");
            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "col-sm-4");
            builder.AddMarkupContent(44, "<label class=\"form-label\">Type of Packaging</label>");
            RenderSelect(builder, 45, form.PackageContainerType, () => form.PackageContainerType, OnPackageContainerTypeChange, SelectOptions(SelectOptionWithEmptyValue, _packageTypes));
            RenderValidationMessage(builder, 46, () => form.PackageContainerType);
            builder.CloseElement();

            RenderShipDate(builder, 47, "col-sm-4");
            RenderSignatureRequired(builder, 48);
            builder.CloseElement();
        }

        builder.OpenElement(49, "div");
        builder.OpenElement(50, "div");
        builder.AddAttribute(51, "class", "row mb-3");
        builder.OpenElement(52, "div");
        builder.AddAttribute(53, "class", "col-sm-12");
        builder.AddMarkupContent(54, "<label class=\"form-label\">Group Description</label>");
        builder.OpenComponent<InputText>(55);
        builder.AddAttribute(56, "class", "form-control");
        builder.AddAttribute(57, "Value", form.Description);
        builder.AddAttribute(58, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => form.Description = value));
        builder.AddAttribute(59, "ValueExpression", (Expression<Func<string>>)(() => form.Description));
        builder.CloseComponent();
        RenderValidationMessage(builder, 60, () => form.Description);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(61, "div");
        builder.AddAttribute(62, "class", "row mb-3");
        builder.AddMarkupContent(63, "<label class=\"col-sm-3 col-form-label\">Upload in:</label>");
        builder.OpenElement(64, "div");
        builder.AddAttribute(65, "class", "col-sm-4");
        // Both radios bind to form.IsPounds: true means pounds and false means ounces. The value
        // stays null until one is chosen.
        RenderUnitRadio(builder, 66, true, "Pounds");
        builder.CloseElement();
        builder.OpenElement(67, "div");
        builder.AddAttribute(68, "class", "col-sm-4");
        RenderUnitRadio(builder, 69, false, "Ounces");
        builder.CloseElement();
        RenderValidationMessage(builder, 70, () => form.IsPounds);
        builder.CloseElement();

        builder.OpenElement(71, "div");
        builder.AddAttribute(72, "class", "row mb-3");
        builder.AddMarkupContent(73,
            "<div id=\"flyout-overview-target-container\"><b>Fall Back Dimensions And Weight</b>\r\n" +
            "        <button type=\"button\" class=\"btn position-relative\"><span class=\"position-absolute top-0 start-100 translate-middle badge rounded-pill bg-primary\">" +
            "<span title=\"When spreadsheet has cells that are empty or blank these values will be used.\" class aria-hidden=\"true\"><span class=\"oi oi-question-mark top-0 start-0\"></span></span>\r\n" +
            "                <span class=\"visually-hidden\">unread messages</span></span></button></div>");

        builder.OpenElement(74, "div");
        builder.AddAttribute(75, "class", "col-sm-3");
        builder.AddMarkupContent(76, "<label class=\"form-label\">Weight (oz)</label>");
        // The same Weight property is also written by ScaleStateHasChanged.
        RenderNumberInput(builder, 77, form.Weight, value => form.Weight = value, () => form.Weight);
        // Bound only to IsManualWeight on this component, not to the form.
        builder.OpenComponent<DxCheckBox<bool>>(78);
        builder.AddAttribute(79, "Checked", IsManualWeight);
        builder.AddAttribute(80, "CheckedChanged", EventCallback.Factory.Create<bool>(this, (bool value) => IsManualWeight = value));
        builder.AddAttribute(81, "CheckedExpression", (Expression<Func<bool>>)(() => IsManualWeight));
        builder.AddAttribute(82, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Override Scale")));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(83, "div");
        builder.AddAttribute(84, "class", "col-sm-2");
        builder.AddMarkupContent(85, "<label class=\"form-label\">Length</label>");
        RenderNumberInput(builder, 86, form.Length, value => form.Length = value, () => form.Length);
        builder.CloseElement();

        builder.AddMarkupContent(87, "<div class=\"col-sm-1\"><p>&nbsp;</p>\r\n            <span class=\"oi oi-x oi-justify-center\"></span></div>");

        builder.OpenElement(88, "div");
        builder.AddAttribute(89, "class", "col-sm-2");
        builder.AddMarkupContent(90, "<label class=\"form-label\">Width</label>");
        RenderNumberInput(builder, 91, form.Width, value => form.Width = value, () => form.Width);
        builder.CloseElement();

        // The multiplication sign and height column are left out together for soft packs.
        if (showHeight)
        {
            builder.AddMarkupContent(92, "<div class=\"col-sm-1\"><p>&nbsp;</p>\r\n            <span class=\"oi oi-x oi-justify-center\"></span></div>");
            builder.OpenElement(93, "div");
            builder.AddAttribute(94, "class", "col-sm-2");
            builder.AddMarkupContent(95, "<label class=\"form-label\">Height</label>");
            RenderNumberInput(builder, 96, form.Height, value => form.Height = value, () => form.Height);
            builder.CloseElement();
        }
        builder.CloseElement();

        {
            builder.OpenElement(97, "div");
            builder.AddAttribute(98, "class", "row mb-3");
            builder.AddMarkupContent(99, "<label class=\"col-sm-4 col-form-label\">File To Process (csv, xlsx):</label>");
            builder.OpenElement(100, "div");
            builder.AddAttribute(101, "class", "col-sm-8");
            builder.OpenComponent<InputFile>(102);
            builder.AddAttribute(103, "class", "form-control");
            builder.AddAttribute(104, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, LoadFiles));
            // Keying the InputFile on _inputFileId is what lets a new id recreate the element.
            builder.SetKey(_inputFileId);
            builder.CloseComponent();
            // The loaded-file line and Remove button appear only once a file name is present; the
            // null-conditional covers a null FileToProcess.
            if (!string.IsNullOrEmpty(form.FileToProcess?.FileName))
            {
                builder.OpenElement(105, "p");
                builder.AddAttribute(106, "class", "pt-2");
                builder.OpenElement(107, "span");
                builder.AddAttribute(108, "class", "me-2");
                builder.AddMarkupContent(109, "<b>Loaded file: </b> ");
                builder.AddContent(110, form.FileToProcess.FileName);
                builder.CloseElement();
                builder.AddMarkupContent(111, " ");
                builder.OpenElement(112, "button");
                builder.AddAttribute(113, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, RemoveUploadedFile));
                builder.AddAttribute(113, "type", "button");
                builder.AddAttribute(114, "class", "btn btn-danger text-white");
                builder.AddMarkupContent(115, "<span class=\"oi oi-trash me-2\"></span> Remove");
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.OpenElement(116, "span");
            builder.AddAttribute(117, "class", "text-danger");
            builder.AddContent(118, FileToProcessMessage);
            // The loading badge sits inside the same error span, next to any file message.
            if (loading)
            {
                builder.AddMarkupContent(119, "<span class=\"badge rounded-pill bg-warning text-dark\">loading file...</span>");
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.OpenElement(120, "div");
        builder.AddAttribute(121, "class", "row mb-3");
        builder.OpenElement(122, "div");
        builder.AddAttribute(123, "class", "col-sm-12");
        builder.AddMarkupContent(124,
            "<div id=\"flyout-overview-target-container\">\r\n" +
            "                Are you shipping <b>Hazardous Materials</b>?\r\n" +
            "                This feature does not allow hazardous materials please use <a href=\"/package/createpackage\">single package creation</a> instead.\r\n" +
            "                Click to <a target=\"_blank\" href=\"https://pe.usps.com/text/pub52/welcome.htm\">\r\n" +
            "                    Learn More\r\n" +
            "                </a>.\r\n" +
            "            </div>");
        // The flyout is anchored to the element id in the hazardous materials notice above, and
        // its open state flows both ways through IsOpen.
        builder.OpenComponent<DxFlyout>(125);
        builder.AddAttribute(126, "RenderStyle", ButtonRenderStyle.Secondary);
        builder.AddAttribute(127, "PositionTarget", "#flyout-overview-target-container");
        builder.AddAttribute(128, "RestrictionTarget", "#Navigation-Flyout-Overview");
        builder.AddAttribute(129, "FitToRestriction", true);
        builder.AddAttribute(130, "CloseMode", FlyoutCloseMode.Close);
        builder.AddAttribute(131, "HeaderVisible", false);
        builder.AddAttribute(132, "Width", "max(25vw, 250px)");
        builder.AddAttribute(133, "PreventCloseOnPositionTargetClick", true);
        builder.AddAttribute(134, "IsOpen", IsOpen);
        builder.AddAttribute(135, "IsOpenChanged", EventCallback.Factory.Create<bool>(this, (bool value) => IsOpen = value));
        builder.AddAttribute(136, "ChildContent", (RenderFragment)(content => content.AddMarkupContent(0,
            "<p>\r\n" +
            "                    Hazardous Materials can only be shipped using Ground Advantage - Please refer to <a target=\"_blank\" href=\"https://pe.usps.com/text/pub52/welcome.htm\">\r\n" +
            "                        USPS Mailing Standards for Hazardous,\r\n" +
            "                        Restricted, and Perishable Mail\r\n" +
            "                    </a>  for more information. You are liable for any failures to comply with these regulations.\r\n" +
            "                </p>")));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(137, "div");
        builder.AddAttribute(138, "class", "d-flex justify-content-end");
        builder.OpenElement(139, "button");
        // Disabled while a file is being read or an import is in flight. This blocks a second
        // submit and a submit with a partly read file.
        builder.AddAttribute(140, "disabled", loading || submittingForm);
        builder.AddAttribute(141, "type", "submit");
        builder.AddAttribute(142, "class", "btn btn-primary");
        builder.AddMarkupContent(143, "<span class=\"oi oi-plus me-2 text-white\"></span> ");
        builder.AddContent(144, submittingForm ? "Loading..." : "Import");
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Wraps an InputSelect&lt;string&gt; in a region at the caller's sequence. The select does not
    /// write the model itself; the onChanged handler must assign the form property.
    /// </summary>
    private void RenderSelect(RenderTreeBuilder builder, int sequence, string value, Expression<Func<string>> valueExpression, Func<string, Task> onChanged, RenderFragment options)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<InputSelect<string>>(0);
        builder.AddAttribute(1, "class", "form-select");
        builder.AddAttribute(2, "ValueExpression", valueExpression);
        builder.AddAttribute(3, "Value", value);
        builder.AddAttribute(4, "ValueChanged", EventCallback.Factory.Create<string>(this, onChanged));
        builder.AddAttribute(5, "ChildContent", options);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Returns a fragment that captures the list passed in at call time. It runs when the select
    /// renders, so each BuildRenderTree pass shows the list current then. Sequence numbers repeat
    /// inside the loop, which Blazor accepts for loop output.
    /// </summary>
    private static RenderFragment SelectOptions(string placeholder, IEnumerable<SelectItemVM> items) => builder =>
    {
        builder.AddMarkupContent(0, placeholder);
        foreach (var item in items)
        {
            builder.OpenElement(1, "option");
            builder.AddAttribute(2, "value", item.Value);
            builder.AddContent(3, item.Text);
            builder.CloseElement();
        }
    };

    /// <summary>
    /// Option values are the raw service level entries, and the shown text comes from
    /// ServiceLevelDisplay.
    /// </summary>
    private static void RenderServiceLevelOptions(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, SelectOptionWithEmptyValue);
        foreach (var serviceLevel in ServiceLevelUtility.ServiceLevelList)
        {
            builder.OpenElement(1, "option");
            builder.AddAttribute(2, "value", serviceLevel);
            builder.AddContent(3, ServiceLevelUtility.ServiceLevelDisplay(serviceLevel));
            builder.CloseElement();
        }
    }

    /// <summary>
    /// Emits a ValidationMessage for one field inside its own region, so callers can place it at
    /// any sequence number.
    /// </summary>
    private static void RenderValidationMessage<TValue>(RenderTreeBuilder builder, int sequence, Expression<Func<TValue>> field)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<ValidationMessage<TValue>>(0);
        builder.AddAttribute(1, "For", field);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// The column class differs by layout: col-sm-3 in service level mode and col-sm-4 in carrier
    /// mode.
    /// </summary>
    private void RenderShipDate(RenderTreeBuilder builder, int sequence, string columnClass)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", columnClass);
        builder.AddMarkupContent(2, "<label class=\"form-label\">Ship Date</label>");
        builder.OpenComponent<InputDate<DateTime?>>(3);
        builder.AddAttribute(4, "class", "form-control");
        builder.AddAttribute(5, "Value", form.ShipDate);
        builder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, (DateTime? value) => form.ShipDate = value));
        builder.AddAttribute(7, "ValueExpression", (Expression<Func<DateTime?>>)(() => form.ShipDate));
        builder.CloseComponent();
        RenderValidationMessage(builder, 8, () => form.ShipDate);
        builder.CloseElement();
        builder.CloseRegion();
    }

    private void RenderSignatureRequired(RenderTreeBuilder builder, int sequence)
    {
        // When hidden, nothing is emitted, not even the region.
        if (!showSignatureRequired)
            return;

        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex align-items-end col-sm-3");
        builder.OpenComponent<DxCheckBox<bool>>(2);
        builder.AddAttribute(3, "CssClass", "w-100 pt-2");
        builder.AddAttribute(4, "Checked", form.SignatureRequired);
        builder.AddAttribute(5, "CheckedChanged", EventCallback.Factory.Create<bool>(this, (bool value) => form.SignatureRequired = value));
        builder.AddAttribute(6, "CheckedExpression", (Expression<Func<bool>>)(() => form.SignatureRequired));
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(content => content.AddMarkupContent(0, "<b class=\"me-2\">Signature Required</b>")));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Both radios share one group name and SelectedItem. Choosing one sets form.IsPounds to that
    /// radio's own Value.
    /// </summary>
    private void RenderUnitRadio(RenderTreeBuilder builder, int sequence, bool isPounds, string text)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<DxRadio<bool?>>(0);
        builder.AddAttribute(1, "GroupName", "priorities-radio-group");
        builder.AddAttribute(2, "Value", (bool?)isPounds);
        builder.AddAttribute(3, "SelectedItem", form.IsPounds);
        builder.AddAttribute(4, "SelectedItemChanged", EventCallback.Factory.Create<bool?>(this, (bool? value) => form.IsPounds = value));
        builder.AddAttribute(5, "SelectedItemExpression", (Expression<Func<bool?>>)(() => form.IsPounds));
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Emits an InputNumber&lt;decimal?&gt; and its validation message, both tied to the same field
    /// expression. Changes are written back through setValue.
    /// </summary>
    private void RenderNumberInput(RenderTreeBuilder builder, int sequence, decimal? value, Action<decimal?> setValue, Expression<Func<decimal?>> valueExpression)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<InputNumber<decimal?>>(0);
        builder.AddAttribute(1, "class", "form-control");
        builder.AddAttribute(2, "Value", value);
        builder.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, setValue));
        builder.AddAttribute(4, "ValueExpression", valueExpression);
        builder.CloseComponent();
        RenderValidationMessage(builder, 5, valueExpression);
        builder.CloseRegion();
    }
}

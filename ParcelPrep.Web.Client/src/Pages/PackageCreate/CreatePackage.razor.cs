/*
 * Runs a three-step package entry page (From address, To address, Package details) that builds one
 * CreatePackageRequest, submits it, and prints the returned label. Each step has a model, a child
 * component reference, a form id, an Active flag and a tri-state Valid flag. Child components
 * raise callbacks that store the step's model, move the active step forward and ask the package
 * step to refresh estimates. On submit, SyncCreatePackageRequestSucceeded validates every step and
 * maps each model onto form; only when all three pass is the request sent. A successful label is
 * printed or downloaded, then the whole page is reset.
 */
using AutoMapper;
using Blazored.Typeahead;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using System.ComponentModel.DataAnnotations;
using DaldeZoCore.Common.Utilities;
using ParcelPrep.Web.Client.Internal;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Pages.Common;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared;
using ParcelPrep.Web.Shared.Models;
using DaldeZoCore.Common.Models;
using System.Linq;

namespace ParcelPrep.Web.Client.Pages.PackageCreate;

/// <summary>
/// Access is limited to users holding any of the three listed roles.
/// </summary>
[Authorize(Roles = "System Administrator,Financial User,Regular")]
public class CreatePackageComponent : ComponentBase
{

	/// <summary>
	/// Used only by SyncCreatePackageRequestSucceeded to copy each step's model onto form.
	/// </summary>
	private IMapper _mapper;

	[Inject]
	private PostalScaleManager postalScaleManager { get; set; }
	[Inject]
	private PackageManager packageManager { get; set; }
	[Inject]
	private ToastService toastService { get; set; }
	[Inject]
	public CoreClient _coreClient { get; set; }
	[Inject]
	private SessionStorageAccessor _sessionStorageAccessor { get; set; }
	[Inject]
	private IAuthorizationService _authorizationService { get; set; }
	[Inject]
	private IAuthenticationManager _authenticationManager { get; set; }
	[Parameter]
	public CreatePackageRequest Request { get; set; }

	/// <summary>
	/// The request that is submitted and bound as the EditForm model; taken from Request when
	/// arriving from rates, and rebuilt after a successful label.
	/// </summary>
	private CreatePackageRequest form;
	
	#region From Sections 
	private FromShippingAddress _fromShippingAddress;
	/// <summary>
	/// Replaced by the reference capture in BuildRenderTree, so after the first render it points at
	/// the live child component.
	/// </summary>
	private FromAddressComponent _fromShippingAddressComponent;
	/// <summary>
	/// Generated once per page instance and passed to the child as FormId.
	/// </summary>
	private string _fromShippingAddressFormId;
	private bool _fromShippingAddressActive;
	/// <summary>
	/// Valid flags are tri-state: null means the step has not been judged yet, true passed, false
	/// failed; each is passed to its child as Valid.
	/// </summary>
	private bool? _fromShippingAddressValid;
	#endregion

	#region To Sections
	private ToShippingAddress _toShippingAddress;
	private ToAddressComponent _toShippingAddressComponent;
	private string _toShippingAddressFormId;
	private bool _toShippingAddressActive;
	private bool? _toShippingAddressValid;
	#endregion

	#region Package Sections
	private PackageAttributes _packageAttributes;
	private PackageAttributesComponent _packageAttributesComponent;
	private string _packageAttributesFormId;
	private bool _packageAttributesActive;
	private bool? _packageAttributesValid;
	#endregion

	/// <summary>
	/// Replaced by the reference capture of the PrintLabel component rendered at the end of the
	/// tree.
	/// </summary>
	private PrintLabel printLabel { get; set; } = new PrintLabel();

	/// <summary>
	/// While true the submit button is disabled and reads Loading...
	/// </summary>
	bool _loadingForm;

	/// <summary>
	/// Only the From step starts active. These request defaults are repeated in
	/// RefreshPackageCreate and must stay in step with it.
	/// </summary>
	public CreatePackageComponent()
	{
		form = new CreatePackageRequest()
		{
			ApiRevision = "1",
			OutputLabelType = "ZPL",
			BusinessRuleType = "CLIENT"
		};

		_fromShippingAddress = new FromShippingAddress();
		_fromShippingAddressComponent = new FromAddressComponent();
		_fromShippingAddressFormId = Guid.NewGuid().ToString();
		_fromShippingAddressActive = true;
		_fromShippingAddressValid = null;

		_toShippingAddress = new ToShippingAddress();
		_toShippingAddressComponent = new ToAddressComponent();
		_toShippingAddressFormId = Guid.NewGuid().ToString();
		_toShippingAddressActive = false;
		_toShippingAddressValid = null;

		_packageAttributes = new PackageAttributes();
		_packageAttributesComponent = new PackageAttributesComponent();
		_packageAttributesFormId = Guid.NewGuid().ToString();
		_packageAttributesActive = false;
		_packageAttributesValid = null;

		_loadingForm = false;

		// ReverseMap adds the step-to-request direction, which is the one used by Map(section,
		// form).
		_mapper = new MapperConfiguration(mapperConfig =>
		{
			mapperConfig.CreateMap<CreatePackageRequest, FromShippingAddress>().ReverseMap();
			mapperConfig.CreateMap<CreatePackageRequest, ToShippingAddress>().ReverseMap();
			mapperConfig.CreateMap<CreatePackageRequest, PackageAttributes>().ReverseMap();
		}).CreateMapper();
	}

	/// <summary>
	/// When Request carries a ServiceType, form and the three step models are seeded from it;
	/// otherwise the constructor defaults stay.
	/// </summary>
	protected override async Task OnInitializedAsync()
	{
		// COMING FROM RATES >> CREATE PACKAGE
		if (StringUtility.HasValue(Request?.ServiceType))
		{
            form = Request;
			// Only state and ZIP are carried over for the From step; its other fields start empty.
			_fromShippingAddress = new()
			{
				FromState = Request.FromState,
				FromZip5 = Request.FromZip5
			};
			_toShippingAddress = new()
			{
				ToZip5 = Request.ToZip5,
				ToIsPoBox = Request.ToIsPoBox,
				ToIsResidential = Request.ToIsResidential
			};
			// The package model keeps its constructor instance and is filled in place, while both
			// address models are replaced; Width, Height and Length are converted to decimal
			// measurements.
			_packageAttributes.ToIsPoBox = Request.ToIsPoBox;
			_packageAttributes.ToIsResidential = Request.ToIsResidential;
			_packageAttributes.Carrier = Request.Carrier;
			_packageAttributes.ServiceType = Request.ServiceType;
			_packageAttributes.Weight = Request.Weight;
			_packageAttributes.PackageContainerType = Request.PackageContainerType;
			_packageAttributes.WidthMeasurement = Convert.ToDecimal(Request.Width);
			_packageAttributes.HeightMeasurement = Convert.ToDecimal(Request.Height);
			_packageAttributes.LengthMeasurement = Convert.ToDecimal(Request.Length);
			_packageAttributes.ProcessingCategory = Request.ProcessingCategory;

            StateHasChanged();
        }
	}

	/// <summary>
	/// Validates and maps every step but ignores the combined result; the rerender only shows the
	/// updated Valid flags.
	/// </summary>
	private async Task Next()
	{
		SyncCreatePackageRequestSucceeded();

		StateHasChanged();
	}

    private async Task DownloadPackage()
	{
        // Syncing first copies the package step's ServiceType onto form, so the label type check
        // below sees the current selection.
        bool areSectionsValid = SyncCreatePackageRequestSucceeded();

		// ServiceType FIRST_CLASS gives PDF; any other value, including null, gives ZPL.
		form.OutputLabelType = form.ServiceType == "FIRST_CLASS" ? "PDF" : "ZPL";

        if (!areSectionsValid)
		{
			// Overwrites the package result computed by the sync step.
			_packageAttributesValid = _packageAttributesActive ? true : false;	// True if Active, False it not Active
			return;
		}

        // DownloadPackage runs through an EventCallback, so the page rerenders when it first
        // yields at the await below, showing the disabled Loading... button during the request.
        _loadingForm = true;

        var result = await packageManager.GetSinglePackageResponse(form);

        // Success is checked on two levels: the call itself (Succeeded with Data) and the package
        // creation (Data.IsSuccessful); each failure shows its own message in a toast.
        if (result.Data is not null && result.Succeeded)
		{
			if (result.Data.IsSuccessful)
			{
                // The branch follows the service type returned in the response, not the one on
                // form.
                if (result.Data.ServiceType == "FIRST_CLASS")
                {
                    await PrintFirstClass(result.Data.Base64, form.PackageContainerType, result.Data.TrackingNumber, result.Data.PackageId);
                }
                else
                {
                    // Non FIRST_CLASS labels are printed with the container type, then a PDF copy
                    // is produced from the returned ZPL.
                    await Print(result.Data.Base64, form.PackageContainerType);

                    // Runs only on the ZPL path; FIRST_CLASS labels are already downloaded as PDFs.
                    await packageManager.DownloadPdfFromZpl(result.Data, form.PackageContainerType);
                }
            }
			else
			{
				toastService.ShowError("Could not process package: " + result?.Data.Message);
			}

        }
		else
		{
            // Shows only the first message of the result, if there is one.
            toastService.ShowError("Could not process package: " + result?.Messages?.FirstOrDefault());
        }


        // Cleared on every path, including failures, so the button is usable again.
        _loadingForm = false;

        // Only a fully successful label resets the page; after any failure the entered data stays
        // for correction.
        if (result.Succeeded && result.Data?.IsSuccessful == true)
        {
            RefreshPackageCreate();
        }
    }

	#region FromAddressComponent Methods
	/// <summary>
	/// Raised when the From step reports a valid address: it is stored, marked valid, and the To
	/// step becomes active.
	/// </summary>
	private async Task FromShippingAddressChanged(FromShippingAddress fromShippingAddress)
	{
		_fromShippingAddress = fromShippingAddress;
		_fromShippingAddressValid = true;
		_fromShippingAddressActive = false;
		_toShippingAddressActive = true;

		await _packageAttributesComponent.RefreshEstimates();

		StateHasChanged();
    }

	/// <summary>
	/// An invalid From address still moves on to the To step. A To flag that is null stays null;
	/// any earlier result, including false, is shown as true again.
	/// </summary>
	private async Task FromShippingAddressInvalidated()
	{
		_fromShippingAddressValid = false;
		_fromShippingAddressActive = false;
		_toShippingAddressActive = true;
		_toShippingAddressValid = _toShippingAddressValid == null ? null : true;

		await _packageAttributesComponent.RefreshEstimates();

		StateHasChanged();
	}
	#endregion

	#region ToAddressComponent Methods
	/// <summary>
	/// Also copies the PO box and residential flags into the package model so the package step sees
	/// them. A package flag that is null stays null, otherwise it becomes true.
	/// </summary>
	private async void ToShippingAddressChanged(ToShippingAddress toShippingAddress)
	{
        _toShippingAddressValid = true;
		_toShippingAddressActive = false;
		_packageAttributesActive = true;
		_toShippingAddress = toShippingAddress;
		_packageAttributesValid = _packageAttributesValid == null ? null : true;
		_packageAttributes.ToIsPoBox = toShippingAddress.ToIsPoBox;
		_packageAttributes.ToIsResidential = toShippingAddress.ToIsResidential;

        await _packageAttributesComponent.RefreshEstimates();

		StateHasChanged();
    }


	/// <summary>
	/// Handler for the To component's RefreshEstimates callback.
	/// </summary>
	private async void RefreshEstimates()
	{
        await _packageAttributesComponent.RefreshEstimates();

        StateHasChanged();
	}

	/// <summary>
	/// Unlike the From case, an invalid To address keeps the To step open and closes the package
	/// step.
	/// </summary>
	private async Task ToShippingAddressInvalidated()
	{
		_toShippingAddressValid = false;
		_toShippingAddressActive = true;
		_packageAttributesActive = false;
		_packageAttributesValid = _packageAttributesValid == null ? null : true;

		await _packageAttributesComponent.RefreshEstimates();

		StateHasChanged();
	}
	#endregion

	/// <summary>
	/// When no date is selected, ShipDate keeps its previous value. The slash in the format is
	/// replaced by the current culture's date separator.
	/// </summary>
	private void SetShipDate()
	{
		if(form.ShipDateSelection != null)
		{
			form.ShipDate = form.ShipDateSelection.Value.ToString("MM/dd/yyyy");
		}
	}

    /// <summary>
    /// Returns the page to its constructor state; each child's edit context is cleared before its
    /// model is replaced.
    /// </summary>
    private async void RefreshPackageCreate()
	{
		form = new CreatePackageRequest()
		{
			ApiRevision = "1",
			OutputLabelType = "ZPL",
			BusinessRuleType = "CLIENT"
		};

		_fromShippingAddressComponent.ClearEditContext();
		_fromShippingAddress = new();
		_fromShippingAddressActive = true;
		_fromShippingAddressValid = null;

		_toShippingAddressComponent.ClearEditContext();
		_toShippingAddress = new();
		_toShippingAddressActive = false;
		_toShippingAddressValid = null;

		_packageAttributesComponent.ClearEditContext();
		_packageAttributes = new();
		// The package step's flags are reset only after subclient and site loading completes.
		await _packageAttributesComponent.LoadSubclientAndSite();
		_packageAttributesActive = false;
		_packageAttributesValid = null;

		StateHasChanged();
	}


	#region Collapse Open Sections

	/// <summary>
	/// The step being left is validated first, so its outcome is recorded before another step
	/// opens. A From flag that is null stays null; any other value becomes true while editing.
	/// </summary>
	private void EditFromShippingAddress()
	{
		ValidateActiveSection();
		_fromShippingAddressActive = true;
		_fromShippingAddressValid = _fromShippingAddressValid == null ? null : true;
		_toShippingAddressActive = false;
		_packageAttributesActive = false;
		StateHasChanged();
	}

	/// <summary>
	/// Called by the child through its Invalidate callback; marks the step failed without changing
	/// which step is open.
	/// </summary>
	private void InvalidateFromShippingAddress()
	{
		_fromShippingAddressValid = false;
		StateHasChanged();
	}

	private void EditToShippingAddress()
	{
		ValidateActiveSection();
		_fromShippingAddressActive = false;
		_toShippingAddressActive = true;
		_toShippingAddressValid = _toShippingAddressValid == null ? null : true;
		_packageAttributesActive = false;
		StateHasChanged();
	}

	private void InvalidateToShippingAddress()
	{
		_toShippingAddressValid = false;
		StateHasChanged();
	}

	private void EditPackageAttributes()
	{
		ValidateActiveSection();
		_fromShippingAddressActive = false;
		_toShippingAddressActive = false;
		_packageAttributesActive = true;
		// Unlike the two address steps, a null flag becomes false here, while any existing result
		// becomes true.
		_packageAttributesValid = _packageAttributesValid == null ? false : true;
		StateHasChanged();
	}

	private void InvalidatePackageAttributes()
	{
		_packageAttributesValid = false;
		StateHasChanged();
	}
	#endregion

	#region Respective Section Validation Methods
	/// <summary>
	/// Both address steps delegate validation to their child components.
	/// </summary>
	private bool ValidateFromShippingAddress()
	{
		return _fromShippingAddressComponent.ValidateFromShippingAddress();
	}

	private bool ValidateToShippingAddress()
	{
		return _toShippingAddressComponent.ValidateToShippingAddress();
	}

	/// <summary>
	/// The package step is validated here against the data annotations of the child's current
	/// model, which also replaces _packageAttributes; passing true checks all properties, not only
	/// Required ones.
	/// </summary>
	private bool ValidatePackageAttributes()
	{
		List<ValidationResult> validationResults = new();
		_packageAttributes = _packageAttributesComponent.GetCurrentModel();

		var context = new ValidationContext(_packageAttributes, serviceProvider: null, items: null);

		return Validator.TryValidateObject(_packageAttributes, context, validationResults, true);
	}
	#endregion

	/// <summary>
	/// Steps are validated and mapped in the order From, To, Package, and invalid steps are mapped
	/// too. ToIsPoBox and ToIsResidential exist on both ToShippingAddress and PackageAttributes;
	/// the package map runs last, so its values end up on form. An active step that failed has its
	/// EditContext validated so field messages appear. A null flag counts as not valid in the
	/// result.
	/// </summary>
	private bool SyncCreatePackageRequestSucceeded()
	{
		_fromShippingAddressValid = ValidateFromShippingAddress();
		form = _mapper.Map(_fromShippingAddress, form);

		_toShippingAddressValid = ValidateToShippingAddress();
		form = _mapper.Map(_toShippingAddress, form);

		_packageAttributesValid = ValidatePackageAttributes();
		form = _mapper.Map(_packageAttributes, form);

		SetShipDate();

		if (_fromShippingAddressActive && _fromShippingAddressValid == false)
		{
			_fromShippingAddressComponent.GetCurrentEditContext().Validate();
		}

		if (_toShippingAddressActive && _toShippingAddressValid == false)
		{
			_toShippingAddressComponent.GetCurrentEditContext().Validate();
		}

		if (_packageAttributesActive && _packageAttributesValid == false)
		{
			_packageAttributesComponent.GetCurrentEditContext().Validate();
		}

		return _fromShippingAddressValid == true && _toShippingAddressValid == true && _packageAttributesValid == true;
	}

	/// <summary>
	/// Validates only the first active step found in From, To, Package order; if none is active,
	/// nothing is validated.
	/// </summary>
	private void ValidateActiveSection()
	{
		if (_fromShippingAddressActive)
		{
			_fromShippingAddressValid = ValidateFromShippingAddress();
			return;
		}

		if (_toShippingAddressActive)
		{
			_toShippingAddressValid = ValidateToShippingAddress();
			return;
		}

		if (_packageAttributesActive)
		{
			_packageAttributesValid = ValidatePackageAttributes();
		}
	}

	/// <summary>
	/// The same Base64 content, tracking number and package id are passed to both the print and the
	/// download.
	/// </summary>
	private async Task PrintFirstClass(string base64Zpl, string packageContainerType, string trackingNumber, string packageId)
	{
		await printLabel.PrintPdf64(base64Zpl, trackingNumber, packageId);
		await printLabel.DownloadPdf64(base64Zpl, trackingNumber, packageId);
    }

	private async Task Print(string base64Zpl, string packageContainerType)
	{
		await printLabel.Print(base64Zpl, packageContainerType);
	}

	/// <summary>
	/// The render tree is written by hand; Blazor diffs on these sequence numbers, so each must
	/// stay a unique literal in source order when elements are added or moved.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		#region From Section
		builder.OpenComponent<FromAddressComponent>(0);
		builder.AddAttribute(1, "FromShippingAddress", _fromShippingAddress);
		// Each child gets its model, callbacks bound to this page, and its Active and Valid flags;
		// the captured reference lets the page call its validation and ClearEditContext.
		builder.AddAttribute(2, "FromShippingAddressChanged", EventCallback.Factory.Create<FromShippingAddress>(this, FromShippingAddressChanged));
		builder.AddAttribute(3, "FromShippingAddressInvalidated", EventCallback.Factory.Create(this, new Func<Task>(FromShippingAddressInvalidated)));
		builder.AddAttribute(4, "EditFromShippingAddress", EventCallback.Factory.Create(this, new Action(EditFromShippingAddress)));
		builder.AddAttribute(5, "Invalidate", EventCallback.Factory.Create(this, new Action(InvalidateFromShippingAddress)));
		builder.AddAttribute(6, "FormId", _fromShippingAddressFormId);
		builder.AddAttribute(7, "CardTitle", "From");
		builder.AddAttribute(8, "Active", _fromShippingAddressActive);
		builder.AddAttribute(9, "ShowFromAddressNextButton", true);
		builder.AddAttribute(10, "Valid", _fromShippingAddressValid);
		builder.AddComponentReferenceCapture(11, component => _fromShippingAddressComponent = (FromAddressComponent)component);
		builder.CloseComponent();
		builder.AddMarkupContent(12, "\r\n\r\n");
		#endregion

		#region To Section
		builder.OpenComponent<ToAddressComponent>(13);
		// Only the To step can trigger an estimate refresh directly.
		builder.AddAttribute(14, "RefreshEstimates", EventCallback.Factory.Create(this, new Action(RefreshEstimates)));
		builder.AddAttribute(15, "ToShippingAddress", _toShippingAddress);
		builder.AddAttribute(16, "ToShippingAddressChanged", EventCallback.Factory.Create<ToShippingAddress>(this, new Action<ToShippingAddress>(ToShippingAddressChanged)));
		builder.AddAttribute(17, "ToShippingAddressInvalidated", EventCallback.Factory.Create(this, new Func<Task>(ToShippingAddressInvalidated)));
		builder.AddAttribute(18, "EditToShippingAddress", EventCallback.Factory.Create(this, new Action(EditToShippingAddress)));
		builder.AddAttribute(19, "Invalidate", EventCallback.Factory.Create(this, new Action(InvalidateToShippingAddress)));
		builder.AddAttribute(20, "FormId", _toShippingAddressFormId);
		builder.AddAttribute(21, "CardTitle", "To");
		builder.AddAttribute(22, "Active", _toShippingAddressActive);
		builder.AddAttribute(23, "Valid", _toShippingAddressValid);
		builder.AddAttribute(24, "ShowToAddressNextButton", true);
		builder.AddComponentReferenceCapture(25, component => _toShippingAddressComponent = (ToAddressComponent)component);
		builder.CloseComponent();
		builder.AddMarkupContent(26, "\r\n\r\n");
		#endregion

		#region Package Section
		builder.OpenComponent<PackageAttributesComponent>(27);
		builder.AddAttribute(28, "PackageAttributes", _packageAttributes);
		// The package step also receives the postal scale manager and both addresses.
		builder.AddAttribute(29, "PostalScaleManager", postalScaleManager);
		builder.AddAttribute(30, "EditPackageAttributes", EventCallback.Factory.Create(this, new Action(EditPackageAttributes)));
		builder.AddAttribute(31, "Invalidate", EventCallback.Factory.Create(this, new Action(InvalidatePackageAttributes)));
		builder.AddAttribute(32, "CardTitle", "Package");
		builder.AddAttribute(33, "Active", _packageAttributesActive);
		builder.AddAttribute(34, "Valid", _packageAttributesValid);
		builder.AddAttribute(35, "FromAddress", _fromShippingAddress);
		builder.AddAttribute(36, "ToAddress", _toShippingAddress);
		builder.AddComponentReferenceCapture(37, component => _packageAttributesComponent = (PackageAttributesComponent)component);
		builder.CloseComponent();
		builder.AddMarkupContent(38, "\r\n\r\n");
		#endregion

		#region Submit Form
		// The EditForm wraps only the submit button. OnSubmit runs without EditForm validation;
		// DownloadPackage does its own validation of all steps.
		builder.OpenComponent<EditForm>(39);
		builder.AddAttribute(40, "Model", form);
		builder.AddAttribute(41, "OnSubmit", EventCallback.Factory.Create<EditContext>(this, new Func<Task>(DownloadPackage)));
		builder.AddAttribute(42, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
		{
			formBuilder.OpenElement(43, "div");
			formBuilder.AddAttribute(44, "class", "mt-3 mb-3");
			formBuilder.OpenElement(45, "button");
			// Bound to _loadingForm so a second submit cannot start while a request is in flight.
			formBuilder.AddAttribute(46, "disabled", _loadingForm);
			formBuilder.AddAttribute(47, "type", "submit");
			formBuilder.AddAttribute(48, "class", "btn btn-primary");
			formBuilder.AddMarkupContent(49, "<span class=\"oi oi-data-transfer-download me-2\"></span>\r\n            ");
			formBuilder.AddContent(50, _loadingForm ? "Loading..." : "Print Label");
			formBuilder.CloseElement();
			formBuilder.CloseElement();
		}));
		builder.CloseComponent();
		builder.AddMarkupContent(51, "\r\n\r\n");
		#endregion

		// Rendered with no parameters; only its reference is used, for printing and downloading.
		builder.OpenComponent<PrintLabel>(52);
		builder.AddComponentReferenceCapture(53, component => printLabel = (PrintLabel)component);
		builder.CloseComponent();
	}
}

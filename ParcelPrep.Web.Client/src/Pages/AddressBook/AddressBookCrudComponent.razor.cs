/*
 * Shows a modal dialog for adding, editing or deleting one address book entry, and for adding or
 * editing it runs address validation before anything is saved. A caller opens it through
 * ViewAddressBookCrud, which records the operation and the address, sets the header and read-only
 * state, renders, and shows the dialog. The form's button calls ExecuteOperation. A delete goes
 * straight to the API. Otherwise it opens the validation popup and asks the captured
 * AddressValidationComponent to check a TO or FROM address; that child answers through
 * ValidToShippingAddressChanged or ValidFromShippingAddressChanged, which rebuild the model,
 * create or update it, notify the parent and close the dialog. The form, the validation child and
 * these handlers all share _shippingAddressVM, and the whole render tree is built by hand in the
 * Layout region.
 */
using System.Linq.Expressions;
using DevExpress.Blazor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using ParcelPrep.Web.Client.Extensions;
using ParcelPrep.Web.Client.Internal;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Pages.Common;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared;
using ParcelPrep.Web.Shared.Models;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Client.Pages.AddressBook
{
    /// <summary>
    /// Has no markup of its own; BuildRenderTree emits a DialogBase holding the form and a sibling
    /// DxPopup holding the validation component.
    /// </summary>
    public class AddressBookCrudComponent : ComponentBase
    {
        /// <summary>
        /// Assigned by the reference capture in BuildAddressValidation, which renders inside the
        /// popup body, so ExecuteOperation shows the popup before calling into it.
        /// </summary>
        private AddressValidationComponent _addressValidation;
        /// <summary>
        /// The object the form edits. ViewAddressBookCrud, ExecuteOperation and both validation
        /// handlers replace it outright, so anything that kept the old reference no longer sees
        /// later edits.
        /// </summary>
        private ShippingAddressVM _shippingAddressVM = new();
        /// <summary>
        /// The new() instance is replaced by the reference capture in BuildRenderTree on the first
        /// render; ShowModal and CloseModal act on the captured dialog.
        /// </summary>
        private DialogBase _addressBookCrudDialog = new();
        private DxPopup _validateAddressDxPopup;
        /// <summary>
        /// Chooses between the delete path and the validate-then-save path, drives the header text,
        /// and its ToString() is the submit button's caption.
        /// </summary>
        private Operation _operation;
        /// <summary>
        /// True only for Delete, so every input and the default checkbox are read-only and the user
        /// confirms the address as shown.
        /// </summary>
        private bool _isInputDisabled;
        private string _header;

        [Inject] private ClientManager _clientClient { get; set; }
        [Inject] private AddressValidationClient addressValidationClient { get; set; }
        [Inject] private ShippingAddressClient _shippingAddressClient { get; set; }
        [Inject] private ToastService _toastService { get; set; }
        [Inject] private SessionStorageAccessor _sessionStorageAccessor { get; set; }
        [Inject] private IAuthorizationService _authorizationService { get; set; }
        [Inject] private IAuthenticationManager _authenticationManager { get; set; }

        [Parameter] public EventCallback<Result> AfterExecuteOperation { get; set; }
        [Parameter] public EventCallback<ShippingAddressVM> ShippingAddressChanged { get; set; }

        /// <summary>
        /// Entry point for the parent: sets all per-open state from the arguments before rendering,
        /// so the header, form and button reflect this operation when the modal appears.
        /// </summary>
        public async void ViewAddressBookCrud(Operation operation, ShippingAddressVM shippingAddress)
        {
            _operation = operation;
            _shippingAddressVM = shippingAddress;
            _isInputDisabled = operation == Operation.Delete;
            _header = SetHeader(operation, shippingAddress.Type);
            // The dialog's header and form are parameters built here, so this component renders
            // before the dialog shows.
            StateHasChanged();
            await _addressBookCrudDialog.ShowModal();
        }

        /// <summary>
        /// Executes the appropriate operation: create, update, or delete
        /// </summary>
        /// <param name="shippingAddress"></param>
        private async Task ExecuteOperation(ShippingAddressVM shippingAddress)
        {
            // Only the delete branch assigns and reports this; the other branch reports later
            // through the validation callbacks.
            Result result = new Result();
            _shippingAddressVM = shippingAddress;
            // Deletes skip address validation entirely and act on the model's Id alone.
            if (_operation == Operation.Delete)
            {
                result = await Delete(_shippingAddressVM);

                // On failure the dialog stays open with the error toast from Delete, but the
                // parent still receives the result either way.
                if (result.Succeeded)
                    await _addressBookCrudDialog.CloseModal();

                await AfterExecuteOperation.InvokeAsync(result);
            }
            else
            {
                // The popup must be visible first so the validation component inside it has
                // rendered and _addressValidation is set.
                await _validateAddressDxPopup.ShowAsync();

                // The model's Type picks the validation routine; with a Type other than "TO" or
                // "FROM" the popup opens but no validation runs.
                if (shippingAddress.Type == "TO")
                {
                    // The validated address comes back through the ToShippingAddressChanged
                    // callback, handled by ValidToShippingAddressChanged, which does the actual
                    // save.
                    await _addressValidation.ValidateToAddressAsync();
                }
                else if (shippingAddress.Type == "FROM")
                {
                    await _addressValidation.ValidateFromAddressAsync();
                }
            }
        }

        #region CRUD

        /// <summary>
        /// Sends api call to create shipping address entity
        /// </summary>
        /// <param name="shippingAddress"></param>
        /// <returns></returns>
        private async Task<Result> Create(ShippingAddressVM shippingAddress)
        {
            // Shows its own toast; on success the calling handler adds a second, more general
            // toast.
            Result result = await _shippingAddressClient.InsertShippingAddress(shippingAddress);
            if (result.Succeeded)
                _toastService.ShowSuccess("Shipping Address saved");
            else
                _toastService.ShowError("Unable to save Shipping Address");

            return result;
        }

        /// <summary>
        /// Sends api call to update address shipping entity
        /// </summary>
        /// <param name="shippingAddress"></param>
        /// <returns></returns>
        private async Task<Result> Update(ShippingAddressVM shippingAddress)
        {
            Result result = await _shippingAddressClient.UpdateShippingAddress(shippingAddress);
            if (result.Succeeded)
                _toastService.ShowSuccess("Shipping Address updated");
            else
                _toastService.ShowError("Unable to update Shipping Address");

            return result;
        }

        /// <summary>
        /// Sends api call to delete shipping address entity
        /// </summary>
        /// <param name="shippingAddress"></param>
        /// <returns></returns>
        private async Task<Result> Delete(ShippingAddressVM shippingAddress)
        {
            // A model with no Id is sent as id 0; for example, an unsaved address with Id null
            // calls DeleteShippingAddress(0).
            int shippingAddressId = shippingAddress.Id != null ? shippingAddress.Id.Value : 0;
            Result result = await _shippingAddressClient.DeleteShippingAddress(shippingAddressId);
            if (result.Succeeded)
                _toastService.ShowSuccess("Shipping Address deleted");
            else
                _toastService.ShowError("Unable to delete Shipping Address");

            return result;
        }
        #endregion

        /// <summary>
        /// Sets the app component header
        /// </summary>
        /// <param name="operation"></param>
        /// <returns></returns>
        private string SetHeader(Operation operation, string type)
        {
            // Only Create looks at type: "FROM" gives "Add New From Address", and any other value,
            // null included, gives "Add New To Address". An operation outside the three cases
            // gives an empty header.
            return operation switch
            {
                Operation.Create => "Add New "+(type == "FROM" ? "From" : "To")+" Address",
                Operation.Update => "Edit Address",
                Operation.Delete => "Delete Address",
                _ => ""
            };
        }

        /// <summary>
        /// Receives the recipient address from the validation component and rebuilds the model from
        /// it, keeping only Id and FkClientId from the old one. Type and IsDefault are not copied,
        /// so they start at the new model's initial values.
        /// </summary>
        private async Task ValidToShippingAddressChanged(ToShippingAddress shippingAddress)
        {
            _shippingAddressVM = new ShippingAddressVM()
            {
                Id = _shippingAddressVM.Id,
                FkClientId = _shippingAddressVM.FkClientId,
                Name = shippingAddress.ToName,
                Firm = shippingAddress.ToFirm,
                AddressLine1 = shippingAddress.ToAddressLine1,
                AddressLine2 = shippingAddress.ToAddressLine2,
                City = shippingAddress.ToCity,
                State = shippingAddress.ToState,
                Zip4 = shippingAddress.ToZip4,
                Zip5 = shippingAddress.ToZip5,
                EmailAddress = shippingAddress.ToEmailAddress,
                IsPoBox = shippingAddress.ToIsPoBox,
                IsResidential = shippingAddress.ToIsResidential,
                Phone = shippingAddress.ToPhone,
            };
            
            // Saving happens only while the validation component reports Active. Otherwise the
            // rebuilt model is kept, nothing is sent, and the dialog stays open.
            if (_addressValidation.Active)
            {
                // If _operation is neither Create nor Update, this fresh Result is what the
                // success check below tests.
                Result result = new Result();
                // Set after the rebuild because the initializer does not copy Type; the form's
                // TO-only email field and any later logic depend on it.
                _shippingAddressVM.Type = "TO";
                
                //Create new Shipping Address
                if (_operation == Operation.Create)
                {
                    // For a new entry the owning client is resolved on each create: current user,
                    // then the client name from its claims, then the id looked up by that name.
                    var user = await _authenticationManager.CurrentUser();
                    var clientName = user.Claims.GetCurrentUserClientName();
                    var clientId = await _clientClient.GetClientIdFromClientName(clientName);
                    _shippingAddressVM.FkClientId = clientId;
                    result = await Create(_shippingAddressVM);
                }
                //Update Shipping Address
                else if (_operation == Operation.Update)
                {
                    // Update keeps the Id and FkClientId carried over from the model the dialog
                    // was opened with.
                    result = await Update(_shippingAddressVM);
                }

                // The null check covers a save call that returns no result; on success the parent
                // gets the result first, then the saved model, and only then does the dialog
                // close.
                if (result != null && result.Succeeded == true)
                {
                    await AfterExecuteOperation.InvokeAsync(result);
                    await ShippingAddressChanged.InvokeAsync(_shippingAddressVM);
                    await _addressBookCrudDialog.CloseModal();
                    _toastService.ShowToast("Shipping address successfully saved to address book.", level: ToastLevel.Success);
                }
                else
                {
                    _toastService.ShowToast("Could not save shipping address.", level: ToastLevel.Error);
                }

                // Re-renders because the model reference and possibly the form contents changed,
                // even when nothing was saved.
                StateHasChanged();
            }
        }

        /// <summary>
        /// Sender counterpart of ValidToShippingAddressChanged. The sender model copies neither the
        /// email nor the residential flag, so both end up at their defaults. IsDefault, which the
        /// form's "Use as default" box sets, is carried over from the current model.
        /// </summary>
        private async Task ValidFromShippingAddressChanged(FromShippingAddress shippingAddress)
        {
            _shippingAddressVM = new ShippingAddressVM()
            {
                Id = _shippingAddressVM.Id,
                FkClientId = _shippingAddressVM.FkClientId,
                Name = shippingAddress.FromName,
                Firm = shippingAddress.FromFirm,
                AddressLine1 = shippingAddress.FromAddressLine1,
                AddressLine2 = shippingAddress.FromAddressLine2,
                City = shippingAddress.FromCity,
                State = shippingAddress.FromState,
                Zip4 = shippingAddress.FromZip4,
                Zip5 = shippingAddress.FromZip5,
                IsPoBox = shippingAddress.FromIsPoBox,
                Phone = shippingAddress.FromPhone,
                IsDefault = _shippingAddressVM.IsDefault,
            };

            // The same Active gate as the TO handler: a rebuilt model that is not saved stays in
            // the form.
            if (_addressValidation.Active)
            {
                Result result = new Result();
                // Set after the rebuild because the initializer does not copy Type; the FROM-only
                // "Use as default" checkbox renders only while this is "FROM".
                _shippingAddressVM.Type = "FROM";

                //Create new Shipping Address
                if (_operation == Operation.Create)
                {
                    // Same client lookup as the TO handler: user, claim client name, client id.
                    var user = await _authenticationManager.CurrentUser();
                    var clientName = user.Claims.GetCurrentUserClientName();
                    var clientId = await _clientClient.GetClientIdFromClientName(clientName);
                    _shippingAddressVM.FkClientId = clientId;
                    result = await Create(_shippingAddressVM);
                }
                //Update Shipping Address
                else if (_operation == Operation.Update)
                {
                    result = await Update(_shippingAddressVM);
                }

                // The same notification order as the TO handler: result, then saved model, then
                // closing the dialog.
                if (result != null && result.Succeeded == true)
                {
                    await AfterExecuteOperation.InvokeAsync(result);
                    await ShippingAddressChanged.InvokeAsync(_shippingAddressVM);
                    await _addressBookCrudDialog.CloseModal();
                    _toastService.ShowToast("Shipping address successfully saved to address book.", level: ToastLevel.Success);
                }
                else
                {
                    _toastService.ShowToast("Could not save shipping address.", level: ToastLevel.Error);
                }

                // Re-renders for the replaced model whether or not the save succeeded.
                StateHasChanged();
            }
        }

        #region Layout

        /// <summary>
        /// The sequence numbers are fixed constants so Blazor's diffing can match frames between
        /// renders; the dialog and popup are siblings, so the popup is not nested in the modal's
        /// content.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DialogBase>(0);
            // The dialog's own footer buttons are turned off because the form supplies its own
            // action button.
            builder.AddAttribute(1, "showFooterDefaultActions", false);
            builder.AddAttribute(2, "DialogSize", DialogSize.Large);
            builder.AddAttribute(3, "HeaderText", _header);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)BuildAddressForm);
            // Replaces the placeholder DialogBase created in the field initializer with the live
            // instance.
            builder.AddComponentReferenceCapture(5, component => _addressBookCrudDialog = (DialogBase)component);
            builder.CloseComponent();

            builder.OpenComponent<DxPopup>(6);
            builder.AddAttribute(7, "HeaderText", "Address Validation");
            builder.AddAttribute(8, "CloseOnOutsideClick", false);
            builder.AddAttribute(9, "ShowCloseButton", true);
            builder.AddAttribute(10, "AllowDrag", true);
            builder.AddAttribute(11, "MinWidth", "600px");
            builder.AddAttribute(12, "SizeMode", SizeMode.Medium);
            // The popup's element info is ignored; the body is always the validation component.
            builder.AddAttribute(13, "BodyContentTemplate", (RenderFragment<IPopupElementInfo>)(context => BuildAddressValidation));
            // ExecuteOperation needs this reference to open the popup, and BuildAddressValidation
            // passes it on to the child.
            builder.AddComponentReferenceCapture(14, component => _validateAddressDxPopup = (DxPopup)component);
            builder.CloseComponent();
        }

        private void BuildAddressForm(RenderTreeBuilder builder)
        {
            builder.OpenComponent<EditForm>(0);
            // The model is _shippingAddressVM as of this render, so replacing that object gives
            // the EditForm a new model on the next render.
            builder.AddAttribute(1, "Model", _shippingAddressVM);
            // The EditContext argument is unused; fields bind straight to _shippingAddressVM
            // through their value expressions.
            builder.AddAttribute(2, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormFields));
            builder.CloseComponent();
        }

        private void BuildFormFields(RenderTreeBuilder builder)
        {
            // The validator and summary show data-annotation errors for the model. The button's
            // onclick, not an EditForm submit callback, starts ExecuteOperation.
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();
            builder.OpenComponent<ValidationSummary>(1);
            builder.CloseComponent();

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "d-flex flex-row");
            // Each AddInputText call gets its own outer sequence number, and its inner frames sit
            // in a region, so rows can reuse helper calls without sequence clashes.
            AddInputText(builder, 4, "col-sm-6 p-2", "Name", _shippingAddressVM.Name, value => _shippingAddressVM.Name = value, () => _shippingAddressVM.Name);
            AddInputText(builder, 5, "col-sm-6 p-2", "Firm", _shippingAddressVM.Firm, value => _shippingAddressVM.Firm = value, () => _shippingAddressVM.Firm);
            builder.CloseElement();

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "d-flex flex-row");
            AddInputText(builder, 8, "col-sm-6 p-2", "Address Line 1", _shippingAddressVM.AddressLine1, value => _shippingAddressVM.AddressLine1 = value, () => _shippingAddressVM.AddressLine1);
            AddInputText(builder, 9, "col-sm-6 p-2", "Address Line 2", _shippingAddressVM.AddressLine2, value => _shippingAddressVM.AddressLine2 = value, () => _shippingAddressVM.AddressLine2);
            builder.CloseElement();

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "d-flex flex-row");
            AddInputText(builder, 12, "col-sm-3 p-2", "City", _shippingAddressVM.City, value => _shippingAddressVM.City = value, () => _shippingAddressVM.City);
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "col-sm-3 p-2");
            builder.AddMarkupContent(15, "<label class=\"form-label\">State</label>");
            builder.OpenComponent<InputSelect<string>>(16);
            builder.AddAttribute(17, "class", "form-select");
            // The select is read-only during a delete, as the text inputs are.
            builder.AddAttribute(18, "disabled", _isInputDisabled);
            builder.AddAttribute(19, "Value", _shippingAddressVM.State);
            builder.AddAttribute(20, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _shippingAddressVM.State = value));
            // The value expression lets the validator and summary tie errors on State to this
            // field.
            builder.AddAttribute(21, "ValueExpression", (Expression<Func<string>>)(() => _shippingAddressVM.State));
            builder.AddAttribute(22, "ChildContent", (RenderFragment)BuildStateOptions);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "d-flex flex-row");
            AddInputText(builder, 25, "col-sm-2 p-2", "Zip 5", _shippingAddressVM.Zip5, value => _shippingAddressVM.Zip5 = value, () => _shippingAddressVM.Zip5);
            AddInputText(builder, 26, "col-sm-2 p-2", "Zip 4", _shippingAddressVM.Zip4, value => _shippingAddressVM.Zip4 = value, () => _shippingAddressVM.Zip4);
            AddInputText(builder, 27, "col-sm-4 p-2", "Phone", _shippingAddressVM.Phone, value => _shippingAddressVM.Phone = value, () => _shippingAddressVM.Phone);
            // Email is shown only for recipient addresses; an address with any other Type shows
            // neither this field nor the default checkbox.
            if (_shippingAddressVM.Type == "TO")
            {
                AddInputText(builder, 28, "col-sm-4 p-2", "Email Address", _shippingAddressVM.EmailAddress, value => _shippingAddressVM.EmailAddress = value, () => _shippingAddressVM.EmailAddress);
            }
            // Only sender addresses can be marked as default; the checkbox writes IsDefault, which
            // ValidFromShippingAddressChanged carries into the rebuilt model.
            if (_shippingAddressVM.Type == "FROM")
            {
                builder.OpenElement(29, "div");
                builder.AddAttribute(30, "class", "col-sm-4 p-2");
                builder.AddMarkupContent(31, "<label class=\"form-label\">Use as default</label>");
                builder.OpenComponent<DxCheckBox<bool>>(32);
                builder.AddAttribute(33, "disabled", _isInputDisabled);
                builder.AddAttribute(34, "Checked", _shippingAddressVM.IsDefault);
                builder.AddAttribute(35, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value => _shippingAddressVM.IsDefault = value));
                builder.AddAttribute(36, "CheckedExpression", (Expression<Func<bool>>)(() => _shippingAddressVM.IsDefault));
                builder.CloseComponent();
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "d-flex flex-row justify-content-end");
            builder.OpenElement(39, "button");
            // Passes the current model at click time, so ExecuteOperation sees the latest edits.
            builder.AddAttribute(40, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await ExecuteOperation(_shippingAddressVM)));
            builder.AddAttribute(41, "type", "submit");
            builder.AddAttribute(42, "class", "btn btn-primary");
            builder.AddMarkupContent(43, "<span class=\"text-white\"></span>");
            // The caption is the enum name, e.g. Update shows "Update".
            builder.AddContent(44, _operation.ToString());
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Renders one labelled InputText bound through setValue and valueExpression. OpenRegion
        /// gives each call its own sequence space, so the inner numbers 0–8 repeat safely across
        /// calls.
        /// </summary>
        private void AddInputText(RenderTreeBuilder builder, int sequence, string columnClass, string label, string value, Action<string> setValue, Expression<Func<string>> valueExpression)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", columnClass);
            builder.AddMarkupContent(2, $"<label class=\"form-label\">{label}</label>");
            builder.OpenComponent<InputText>(3);
            builder.AddAttribute(4, "class", "form-control");
            builder.AddAttribute(5, "disabled", _isInputDisabled);
            builder.AddAttribute(6, "Value", value);
            builder.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
            builder.AddAttribute(8, "ValueExpression", valueExpression);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }

        private void BuildStateOptions(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<option>- Select State -</option>");
            // Each loop pass reuses sequence numbers 1–3, the usual pattern for a loop, and Blazor
            // matches the options by position.
            foreach (string state in State.States)
            {
                builder.OpenElement(1, "option");
                builder.AddAttribute(2, "value", state);
                builder.AddContent(3, state);
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Gives the validation component the current model, the two callbacks that perform the
        /// save, and the popup it lives in, then captures the component so ExecuteOperation can
        /// start validation.
        /// </summary>
        private void BuildAddressValidation(RenderTreeBuilder builder)
        {
            builder.OpenComponent<AddressValidationComponent>(0);
            builder.AddAttribute(1, "ShippingAddressVM", _shippingAddressVM);
            builder.AddAttribute(2, "ToShippingAddressChanged", EventCallback.Factory.Create<ToShippingAddress>(this, ValidToShippingAddressChanged));
            builder.AddAttribute(3, "FromShippingAddressChanged", EventCallback.Factory.Create<FromShippingAddress>(this, ValidFromShippingAddressChanged));
            builder.AddAttribute(4, "ValidateAddressDxPopup", _validateAddressDxPopup);
            builder.AddComponentReferenceCapture(5, component => _addressValidation = (AddressValidationComponent)component);
            builder.CloseComponent();
        }

        #endregion
    }
}

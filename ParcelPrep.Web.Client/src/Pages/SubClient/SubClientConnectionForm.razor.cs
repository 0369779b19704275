/*
 * A Blazor component builds, in code, a form for a carrier connection's credentials. The fields it
 * shows depend on Form.Type (FedEx, Psv, UPS or USPS), and each input writes straight back into
 * the IntegrationConnectionVM held in Form. A host can swap that model through SetUpForm. Connect
 * validates through the EditContext captured while rendering, then SubmitModal sends Form to
 * AddConnection and reports the outcome with toasts. Closing and submitting go through the
 * cascaded Dialog.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using DevExpress.Blazor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using ParcelPrep.Web.Client.Internal;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared;

namespace ParcelPrep.Web.Client.Pages.SubClient
{
    /// <summary>
    /// Limits the component to users in the System Administrator role.
    /// </summary>
    [Authorize(Roles = "System Administrator")]
    public class SubClientConnectionForm : ComponentBase
    {
        /// <summary>
        /// The model bound to the EditForm and to every input. Every field shown, whatever the
        /// type, reads from and writes into this one object.
        /// </summary>
        public IntegrationConnectionVM Form { get; set; } = new IntegrationConnectionVM();

        private DevExpress.Blazor.DxPopup confirmDxPopup;
       

        private bool isSubmitDisabled = true;

        /// <summary>
        /// Set each time the EditForm renders its child content, so it is null before the first
        /// render. The Connect handler treats null as valid.
        /// </summary>
        private EditContext? currentEditContext;

        [Inject] private Microsoft.JSInterop.IJSRuntime JSRuntime { get; set; }
        [Inject] private SessionStorageAccessor _sessionStorageAccessor { get; set; }
        [Inject] private IAuthorizationService _authorizationService { get; set; }
        [Inject] private IAuthenticationManager _authenticationManager { get; set; }
        [Inject] public IntegrationManager? Integration { get; set; }
        [Inject] public ToastService? Toast { get; set; }
        /// <summary>
        /// Supplied by an enclosing dialog. CloseModal and SubmitModal hand closing and completion
        /// to it.
        /// </summary>
        [CascadingParameter] protected DialogBase? Dialog { get; set; }

        /// <summary>
        /// Raised only after a successful add whose type is neither UPS nor USPS.
        /// </summary>
        [Parameter] public EventCallback PushSubmition { get; set; }
        public SubClientConnectionForm()
        {
            this.confirmDxPopup = new DevExpress.Blazor.DxPopup();
        }
   
        /// <summary>
        /// Sends Form to AddConnection and branches on the result. A null Data is reported as
        /// failed authentication even when Succeeded is true. Any exception from the call, the JS
        /// interop, the callback or the dialog ends up in the catch. It shows a single error toast
        /// and skips Dialog.SubmitModal.
        /// </summary>
        public async void SubmitModal()
        {
            try
            {
            var result = await Integration.AddConnection(Form);
            if (result.Data != null)
            {
                if (result.Succeeded)
                {
                    // For UPS and USPS the dialog is closed first. Then result.Data is passed to
                    // window.open as the address of a new window.
                    if (Form.Type == "UPS" || Form.Type == "USPS")
                    {
                        await CloseModal();
                        // The opened window is not read back: it cannot be passed to .NET.
                        await JSRuntime.InvokeVoidAsync("open", result.Data, "_blank");
                    }
                    else
                        await PushSubmition.InvokeAsync();

                    // Shown for every type once its branch has finished.
                    Toast.ShowSuccess("Connection added successfully");
                }
                else
                    Toast.ShowError("Connection authentication has failed");
            }
            else
                Toast.ShowError("Connection authentication has failed");

            // Reached after a success and after either failure toast. For UPS and USPS this comes
            // after CloseModal has already run.
            Dialog.SubmitModal();
            }
            catch (Exception)
            {
                Toast.ShowError("Connection could not be added");
            }
        }

        /// <summary>
        /// Used by the Cancel button and by the UPS/USPS success path. Edits already typed stay in
        /// the Form object.
        /// </summary>
        public async Task CloseModal()
        {
            await Dialog.CloseModal();
        }

        /// <summary>
        /// Replaces the model so the fields for the new Type are rendered. Because Model changes,
        /// the EditForm starts a new EditContext, and the next render captures it.
        /// </summary>
        public void SetUpForm(IntegrationConnectionVM vm)
        {
            Form = vm;
            StateHasChanged();
        }

        /// <summary>
        /// Sequence numbers are fixed literals so Blazor can diff renders. The child content is a
        /// lambda so the EditContext passed in can be stored before the fields are built.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<EditForm>(0);
            builder.AddAttribute(1, "class", "pt-2");
            builder.AddAttribute(2, "Model", Form);
            builder.AddAttribute(3, "ChildContent", (RenderFragment<EditContext>)(context => { currentEditContext = context; return BuildFormContent; }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Each RenderTextRow call reuses sequence numbers 0 to 13. Wrapping it in its own region
        /// keeps those numbers from colliding with this method's numbers or with another row's. A
        /// new row needs its own OpenRegion/CloseRegion pair with an unused number.
        /// </summary>
        private void BuildFormContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();

            // FedEx and Psv both store their credentials in OAuthClientId and OAuthSecret. Psv
            // labels them as an API user name and password.
            if (Form.Type == "FedEx")
            {
                builder.OpenRegion(1);
                RenderTextRow(builder, "Client Id:", Form.OAuthClientId, value => Form.OAuthClientId = value, () => Form.OAuthClientId);
                builder.CloseRegion();
                builder.OpenRegion(2);
                RenderTextRow(builder, "Secret:", Form.OAuthSecret, value => Form.OAuthSecret = value, () => Form.OAuthSecret);
                builder.CloseRegion();
                builder.OpenRegion(3);
                RenderTextRow(builder, "Account Number:", Form.AccountNumber, value => Form.AccountNumber = value, () => Form.AccountNumber);
                builder.CloseRegion();
            }

            if (Form.Type == "Psv")
            {
                builder.AddMarkupContent(4, "<div class=\"mt-3 mb-3\"><img src=\"/images/Vision_logo_black.png\" asp-append-version=\"true\" width=\"178\"></div>");
                builder.OpenRegion(5);
                RenderTextRow(builder, "Base Url:", Form.BaseUrl, value => Form.BaseUrl = value, () => Form.BaseUrl);
                builder.CloseRegion();
                builder.OpenRegion(6);
                RenderTextRow(builder, "API User Name:", Form.OAuthClientId, value => Form.OAuthClientId = value, () => Form.OAuthClientId);
                builder.CloseRegion();
                builder.OpenRegion(7);
                RenderTextRow(builder, "API Password:", Form.OAuthSecret, value => Form.OAuthSecret = value, () => Form.OAuthSecret);
                builder.CloseRegion();
            }

            if (Form.Type == "UPS")
            {
                builder.OpenRegion(8);
                RenderTextRow(builder, "Account Number:", Form.AccountNumber, value => Form.AccountNumber = value, () => Form.AccountNumber);
                builder.CloseRegion();
            }

            // USPS first asks where uploads go. The radio pair sets UseEPA, and the fields below
            // depend on that answer.
            if (Form.Type == "USPS")
            {
                builder.OpenElement(9, "div");
                builder.AddAttribute(10, "class", "row mb-3");
                builder.OpenElement(11, "label");
                builder.AddAttribute(12, "class", "col-sm-3 col-form-label");
                builder.AddContent(13, "Upload in:");
                builder.CloseElement();
                builder.OpenRegion(14);
                RenderUploadRadio(builder, true, "EPA");
                builder.CloseRegion();
                builder.OpenRegion(15);
                RenderUploadRadio(builder, false, "Permit");
                builder.CloseRegion();
                // Shows any validation error for UseEPA under the radio pair, inside the same row.
                builder.OpenComponent<ValidationMessage<bool?>>(16);
                builder.AddAttribute(17, "For", (Expression<Func<bool?>>)(() => Form.UseEPA));
                builder.CloseComponent();
                builder.CloseElement();

                // UseEPA true shows the two payment account fields. False shows the four permit
                // fields. Null, before either radio is picked, shows neither group.
                if (Form.UseEPA.HasValue && Form.UseEPA.Value)
                {
                    builder.OpenRegion(18);
                    RenderTextRow(builder, "Merchant Payment Account :", Form.MerchantEPA, value => Form.MerchantEPA = value, () => Form.MerchantEPA);
                    builder.CloseRegion();
                    builder.OpenRegion(19);
                    RenderTextRow(builder, "Platform Payment Account :", Form.PlatformEPA, value => Form.PlatformEPA = value, () => Form.PlatformEPA);
                    builder.CloseRegion();
                }
                else if (Form.UseEPA.HasValue && !Form.UseEPA.Value)
                {
                    builder.OpenRegion(20);
                    RenderTextRow(builder, "Merchant Permit Number:", Form.MerchantPermitNumber, value => Form.MerchantPermitNumber = value, () => Form.MerchantPermitNumber);
                    builder.CloseRegion();
                    builder.OpenRegion(21);
                    RenderTextRow(builder, "Merchant Permit Zip Code:", Form.MerchantPermitZipCode, value => Form.MerchantPermitZipCode = value, () => Form.MerchantPermitZipCode);
                    builder.CloseRegion();
                    builder.OpenRegion(22);
                    RenderTextRow(builder, "Platform Permit Number:", Form.PlatformPermitNumber, value => Form.PlatformPermitNumber = value, () => Form.PlatformPermitNumber);
                    builder.CloseRegion();
                    builder.OpenRegion(23);
                    RenderTextRow(builder, "Platform Permit Zip Code:", Form.PlatformPermitZipCode, value => Form.PlatformPermitZipCode = value, () => Form.PlatformPermitZipCode);
                    builder.CloseRegion();
                }
            }

            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "d-flex flex-row");

            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "flex-grow-1");
            builder.OpenElement(28, "button");
            // Cancel only closes the dialog. It does not validate or save anything.
            builder.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(CloseModal)));
            builder.AddAttribute(30, "class", "btn btn-secondary");
            builder.AddMarkupContent(31, "<span class=\"oi oi-circle-x me-2\"></span> Cancel");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(32, "div");
            builder.OpenElement(33, "button");
            // Connect calls SubmitModal directly rather than through EditForm submission, so the
            // DataAnnotations rules are checked here before AddConnection.
            builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(() => { if (currentEditContext?.Validate() != false) SubmitModal(); })));
            builder.AddAttribute(35, "class", "btn btn-primary");
            builder.AddMarkupContent(36, "<span class=\"oi oi-circle-check me-2\"></span> Connect");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Renders a label, a text input and its validation message. value is what the input
        /// displays, and setValue writes edits back into Form. valueExpression names the field, so
        /// the EditContext can track it and ValidationMessage can find its errors.
        /// </summary>
        private void RenderTextRow(RenderTreeBuilder builder, string label, string value, Action<string> setValue, Expression<Func<string>> valueExpression)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row mb-3");

            builder.OpenElement(2, "label");
            builder.AddAttribute(3, "class", "col-sm-4 col-form-label");
            builder.AddContent(4, label);
            builder.CloseElement();

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "col-sm-8");
            builder.OpenComponent<InputText>(7);
            builder.AddAttribute(8, "class", "form-control");
            builder.AddAttribute(9, "Value", value);
            // Passing this as the receiver makes the component re-render after each change. That
            // is what reveals dependent fields.
            builder.AddAttribute(10, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
            builder.AddAttribute(11, "ValueExpression", valueExpression);
            builder.CloseComponent();
            builder.OpenComponent<ValidationMessage<string>>(12);
            builder.AddAttribute(13, "For", valueExpression);
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Both radios share a group name and read Form.UseEPA as the group value. Picking one
        /// stores its optionValue. For example, clicking "EPA" sets UseEPA to true, and the next
        /// render shows the payment account fields.
        /// </summary>
        private void RenderUploadRadio(RenderTreeBuilder builder, bool optionValue, string caption)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-sm-4");
            builder.OpenComponent<DxRadio<bool?>>(2);
            builder.AddAttribute(3, "GroupName", "priorities-radio-group");
            builder.AddAttribute(4, "Value", (bool?)optionValue);
            builder.AddAttribute(5, "GroupValue", Form.UseEPA);
            builder.AddAttribute(6, "GroupValueChanged", EventCallback.Factory.Create<bool?>(this, new Action<bool?>(value => Form.UseEPA = value)));
            builder.AddAttribute(7, "GroupValueExpression", (Expression<Func<bool?>>)(() => Form.UseEPA));
            // The caption is the only child content of the radio.
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(content => content.AddContent(9, caption)));
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}

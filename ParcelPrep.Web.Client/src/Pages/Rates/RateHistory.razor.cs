/*
 * A system-administrator page that lists rate groups in one of two modes, system rates or client
 * rates, chosen by IsSystemRates. On first render it reads a session storage flag to pick the
 * starting mode, and a switch lets the user change it afterwards. The render tree builds a
 * heading, the switch, an upload dialog that hosts a RateUploadComponent, and one ActiveGroupBase
 * for the current mode whose content is the Import and template-download buttons. The references
 * captured during rendering are what OnImportClick later uses to open the dialog and load the
 * uploader.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Shared;

namespace ParcelPrep.Web.Client.Pages.Rates
{
    [Authorize(Roles = "System Administrator")]
    [Route("/rates/history")]
    public class RateHistory : ComponentBase
    {
        /// <summary>
        /// Chooses the heading text, which ActiveGroupBase is rendered, the dialog header and the
        /// flag passed to the uploader. It starts false (client rates) until the session flag or
        /// the switch sets it.
        /// </summary>
        private bool IsSystemRates ;

        [Inject]
        private RatesClient   rateClient { get; set; }
        [Inject]
        private ToastService toast { get; set; }
        [Inject]
        private SessionStorageAccessor _sessionStorageAccessor { get; set; }
        [Inject]
        private IAuthorizationService _authorizationService { get; set; }
        [Inject]
        private IAuthenticationManager _authenticationManager { get; set; }
        /// <summary>
        /// These four start as detached instances and are replaced by the reference captures in the
        /// render methods once the real components render. Only the group for the current mode is
        /// captured on each render, so the other field keeps whatever instance it last held.
        /// </summary>
        private ActiveGroupBase _systemBase = new();
        private ActiveGroupBase _clientBase = new();
        private DialogBase      _rateUploadDialog = new();
        private RateUploadComponent _rateUploadComponent = new();

        protected override async Task OnInitializedAsync()
        {

        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // The flag is read only once. Any value other than the exact string "true", including
            // null, leaves the page in client mode.
            if (firstRender)
            {
                var isSystemRate = await _sessionStorageAccessor.GetValueAsync<string>("ISSYSTEMRATE");

                if (isSystemRate != null)
                    if (isSystemRate == "true")
                    {
                        IsSystemRates= true;
                        // A state change made in OnAfterRenderAsync does not trigger a render by
                        // itself, so this call is needed to rebuild the tree with the system
                        // group.
                        StateHasChanged();
                    }
            }
            await base.OnAfterRenderAsync(firstRender);
        }

        private async Task DownloadXLSXTemplate()
        {
            var res = await rateClient.DownloadTemplateAsync();
            // Only failure is reported here. A successful result gets no message from this method.
            if (!res.Succeeded)
                toast.ShowToast("Could not download rate import template file", ToastLevel.Error);
        }

        private async Task OnImportClick()
        {
            await _rateUploadDialog.ShowModal();
            // The search passed in comes from the group for the current mode. The Import button is
            // disabled while that search is null.
            _rateUploadComponent.Load(IsSystemRates ? _systemBase.CurrentSearch : _clientBase.CurrentSearch, IsSystemRates);
            _rateUploadDialog.HeaderText = IsSystemRates ? "System Rates File Upload" : "Rates File Upload";
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "h3");
            builder.AddContent(1, IsSystemRates ? "System" : string.Empty);
            builder.AddContent(2, " Rates");
            builder.CloseElement();

            // The outer view shows its content only to the System Administrator role. The inner
            // view sets no roles, so it only wraps the switch in one more authorization check.
            builder.OpenComponent<AuthorizeView>(3);
            builder.AddAttribute(4, "Roles", "System Administrator");
            builder.AddAttribute(5, "ChildContent", (RenderFragment<AuthenticationState>)(adminState => adminBuilder =>
            {
                adminBuilder.OpenComponent<AuthorizeView>(6);
                adminBuilder.AddAttribute(7, "ChildContent", (RenderFragment<AuthenticationState>)(context => RenderSystemRatesSwitch));
                adminBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<DialogBase>(8);
            builder.AddAttribute(9, "showFooterDefaultActions", false);
            builder.AddAttribute(10, "ChildContent", (RenderFragment)RenderUploadDialogContent);
            // Captures the rendered dialog so OnImportClick and the cascaded value refer to the
            // live component.
            builder.AddComponentReferenceCapture(11, value => _rateUploadDialog = (DialogBase)value);
            builder.CloseComponent();

            // The two branches use different sequence numbers, so the diff treats them as distinct
            // components. Flipping the mode removes one ActiveGroupBase and creates a fresh one
            // rather than reusing it.
            if (IsSystemRates)
            {
                builder.OpenComponent<ActiveGroupBase>(12);
                builder.AddAttribute(13, "ActiveGroupType", "SYSTEMRATES");
                builder.AddAttribute(14, "ActiveGroupTypeRoute", "rates");
                builder.AddAttribute(15, "ActiveGroupTypeDisplay", "System Rate");
                builder.AddAttribute(16, "ShowSubclientOption", true);
                builder.AddAttribute(17, "ChildContent", RenderRateButtons(true));
                builder.AddComponentReferenceCapture(18, value => _systemBase = (ActiveGroupBase)value);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<ActiveGroupBase>(19);
                builder.AddAttribute(20, "ActiveGroupType", "RATES");
                builder.AddAttribute(21, "ActiveGroupTypeRoute", "rates");
                builder.AddAttribute(22, "ActiveGroupTypeDisplay", "Rate");
                builder.AddAttribute(23, "ShowSubclientOption", true);
                builder.AddAttribute(24, "ChildContent", RenderRateButtons(false));
                builder.AddComponentReferenceCapture(25, value => _clientBase = (ActiveGroupBase)value);
                builder.CloseComponent();
            }
        }

        private void RenderSystemRatesSwitch(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row mb-3");
            builder.AddMarkupContent(2, "<label class=\"col-form-label col-sm-2 end-0 text-nowrap\">Show System Rates:</label>");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col-sm-6");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "form-check form-switch pt-2");
            builder.OpenElement(7, "input");
            builder.AddAttribute(8, "class", "form-check-input");
            builder.AddAttribute(9, "type", "checkbox");
            builder.AddAttribute(10, "role", "switch");
            builder.AddAttribute(11, "id", "flexSwitchCheckChecked");
            // Bound both ways: checked shows the current mode, and the binder below writes the
            // browser's new value back.
            builder.AddAttribute(12, "checked", BindConverter.FormatValue(IsSystemRates));
            // The callback's receiver is this component, so each toggle re-renders the page and
            // swaps which group is shown.
            builder.AddAttribute(13, "onchange", EventCallback.Factory.CreateBinder(this, new Action<bool>(value => IsSystemRates = value), IsSystemRates));
            // Tells the renderer that the browser updates checked itself, so the diff compares
            // against the value the user set.
            builder.SetUpdatesAttributeName("checked");
            builder.CloseElement();
            builder.AddMarkupContent(14, "<label class=\"form-check-label\" for=\"flexSwitchCheckChecked\"></label>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        private void RenderUploadDialogContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CascadingValue<DialogBase>>(0);
            // Cascades the captured dialog to the upload component inside it.
            builder.AddAttribute(1, "Value", _rateUploadDialog);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(uploadBuilder =>
            {
                uploadBuilder.OpenComponent<RateUploadComponent>(3);
                uploadBuilder.AddComponentReferenceCapture(4, value => _rateUploadComponent = (RateUploadComponent)value);
                uploadBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private RenderFragment RenderRateButtons(bool systemRates) => builder =>
        {
            builder.OpenElement(0, "button");
            builder.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnImportClick));
            // Evaluated at render time against the captured group. For example, before that group
            // has a CurrentSearch the button renders disabled, and it becomes enabled on a later
            // render once the search is set.
            builder.AddAttribute(2, "disabled", (systemRates ? _systemBase : _clientBase).CurrentSearch == null);
            builder.AddAttribute(3, "class", "btn btn-primary");
            builder.AddMarkupContent(4, "<span class=\"oi oi-plus me-2\"></span> Import");
            builder.CloseElement();
            builder.AddContent(5, " ");
            builder.OpenElement(6, "button");
            builder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DownloadXLSXTemplate));
            builder.AddAttribute(8, "type", "submit");
            builder.AddAttribute(9, "class", "btn btn-primary");
            builder.AddMarkupContent(10, "<span class=\"oi oi-cloud-download me-2 text-white\"></span> Download Excel Template");
            builder.CloseElement();
        };
    }
}

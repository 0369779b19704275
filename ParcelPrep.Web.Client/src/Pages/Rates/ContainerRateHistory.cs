/*
 * Renders a page with a heading, a modal dialog that hosts a container rate upload component, and
 * an active-group selector whose child content is an Import button. The fields start as instances
 * created with new, and the reference captures in the render tree replace them with the rendered
 * components after the first render. The Import button is disabled while the selector has no
 * current search. Clicking it shows the dialog and then passes that search to the upload
 * component.
 */
namespace ParcelPrep.Web.Client.Pages.Rates
{
    using ParcelPrep.Web.Client.Managers;
    using ParcelPrep.Web.Client.Pages.Core;
    using ParcelPrep.Web.Domain.Models;
    using ParcelPrep.Web.Shared;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;
    using RateClient = ParcelPrep.Web.Client.RatesClient;
    using System.Threading.Tasks;

    [Authorize(Roles = "System Administrator")]
    [Route("/containerrates/history")]
    public class ContainerRateHistory : ComponentBase
    {

        /// <summary>
        /// Replaced by the rendered selector through the capture at sequence 22; its CurrentSearch
        /// controls the button and is passed on import.
        /// </summary>
        ActiveGroupBase _clientBase = new ActiveGroupBase();
        DialogBase _rateUploadDialog = new DialogBase();
        ContainerRateUploadComponent _rateUploadComponent = new ContainerRateUploadComponent();

        [Inject] private RateClient rateClient { get; set; }
        [Inject] private ToastService toast { get; set; }
        [Inject] private SessionStorageAccessor _sessionStorageAccessor { get; set; }
        [Inject] private IAuthorizationService _authorizationService { get; set; }
        [Inject] private IAuthenticationManager _authenticationManager { get; set; }


        protected override async Task OnInitializedAsync()
        {


        }

        private async Task OnImportClick()
        {
            // The dialog is awaited open first, and only then is the upload component loaded with
            // the selector's current search.
            await _rateUploadDialog.ShowModal();
            _rateUploadComponent.Load(_clientBase.CurrentSearch);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The sequence numbers are fixed constants that Blazor uses to diff renders, so each
            // must stay unique and unchanged across renders.
            builder.AddMarkupContent(0, "<h3>Container Rates</h3>\r\n\r\n");
            builder.OpenComponent<DialogBase>(1);
            builder.AddAttribute(2, "showFooterDefaultActions", false);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(dialogContent =>
            {
                dialogContent.OpenComponent<CascadingValue<DialogBase>>(4);
                // Cascades the captured dialog to everything inside it, so a descendant taking a
                // cascading DialogBase receives this dialog.
                dialogContent.AddAttribute(5, "Value", _rateUploadDialog);
                dialogContent.AddAttribute(6, "ChildContent", (RenderFragment)(cascadedContent =>
                {
                    cascadedContent.OpenComponent<ContainerRateUploadComponent>(7);
                    cascadedContent.AddComponentReferenceCapture(8, component => _rateUploadComponent = (ContainerRateUploadComponent)component);
                    cascadedContent.CloseComponent();
                }));
                dialogContent.CloseComponent();
            }));
            builder.AddComponentReferenceCapture(9, component => _rateUploadDialog = (DialogBase)component);
            builder.CloseComponent();
            builder.AddMarkupContent(10, "\r\n\r\n");
            builder.OpenComponent<ActiveGroupBase>(11);
            builder.AddAttribute(12, "ActiveGroupType", "CONTAINERRATES");
            builder.AddAttribute(13, "ActiveGroupTypeRoute", "rates");
            builder.AddAttribute(14, "ActiveGroupTypeDisplay", "Container Rate");
            builder.AddAttribute(15, "ShowSubclientOption", false);
            builder.AddAttribute(16, "ChildContent", (RenderFragment)(groupContent =>
            {
                groupContent.OpenElement(17, "button");
                // The callback is created with this page as receiver, so the page re-renders after
                // OnImportClick completes.
                groupContent.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnImportClick));
                // Recomputed on every render, so the button enables once a re-render sees a
                // non-null CurrentSearch.
                groupContent.AddAttribute(19, "disabled", _clientBase.CurrentSearch == null);
                groupContent.AddAttribute(20, "class", "btn btn-primary");
                groupContent.AddMarkupContent(21, "<span class=\"oi oi-plus me-2\"></span> Import \r\n        ");
                groupContent.CloseElement();
            }));
            builder.AddComponentReferenceCapture(22, component => _clientBase = (ActiveGroupBase)component);
            builder.CloseComponent();
        }
    }
}

/*
 * Backs a dialog that publishes a sub-client. A parent calls LoadSubclient to fill the publish
 * request from a sub-client view model, the current user and a site name, then ShowModal to open
 * the dialog. On valid submit the request goes through the sub-client manager: success raises
 * OnModalSubmit and closes the dialog, while failure keeps it open with the first returned
 * message.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using ParcelPrep.Web.Client.Extensions;
using ParcelPrep.Web.Client.Internal;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Domain.Models;

namespace ParcelPrep.Web.Client.Pages.SubClient
{
    [Authorize(Roles = "System Administrator")]
    public partial class SubClientPublish
    {
        [Inject]
        private SessionStorageAccessor _sessionStorageAccessor { get; set; }
        [Inject]
        private IAuthorizationService _authorizationService { get; set; }
        [Inject]
        private IAuthenticationManager _authenticationManager { get; set; }
        [Inject]
        private ParcelPrep.Web.Client.Internal.SubClientManager _subclientClient { get; set; }

        private DialogBase? dialog = new();

        /// <summary>
        /// Raised only after a successful publish, before the dialog closes.
        /// </summary>
        public event Action OnModalSubmit;

        private SubClientPublishRequest request = new();
        private SubClientVM subclient = new();
        private string? ErrorMessage;

        public async Task LoadSubclient(SubClientVM vm, string siteName)
        {
            subclient = vm;

            // Takes the UTC calendar date with time zeroed, so 23:30 UTC yields that day at
            // midnight.
            request.LocalStartDate = DateTime.UtcNow.Date;
            // A sub-client without an Id is sent as 0.
            request.SubClientId = vm.Id.GetValueOrDefault();
            request.Timezone = vm.TimeZone;
            request.PublishedBy = (await _authenticationManager.CurrentUser()).Claims.GetCurrentUserId();
            request.SiteName = siteName;

            // Needed because the parent calls this, so the component does not re-render by itself.
            StateHasChanged();

        }

        public async Task ShowModal()
        {
            this.dialog?.ShowModal();
        }

        private async Task CloseModal()
        {
            this.dialog?.CloseModal();
        }

        private async Task OnValidSubmit()
        {
            var response = await _subclientClient.Publish(request);
            if (response.Succeeded)
            {
                OnModalSubmit?.Invoke();
                this.dialog?.CloseModal();
            }
            else
            {
                // Becomes null when the response carries no messages.
                ErrorMessage = response.Messages?.FirstOrDefault();
            }
        }

    }
}

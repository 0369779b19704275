/*
 * Drives the navigation menu: on startup it reads the signed-in user's sub-client claim, registers
 * itself with the postal scale manager so device updates can rerender it, and reports icon-menu
 * toggles to the parent through a callback.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using ParcelPrep.Web.Client.Extensions;
using ParcelPrep.Web.Client.Internal;
using ParcelPrep.Web.Client.Managers;

namespace ParcelPrep.Web.Client.Shared
{
    public partial class NavMenu
    {
        [Inject] SessionStorageAccessor _sessionStorageAccessor { get; set; }
        [Inject] private IAuthorizationService _authorizationService { get; set; }
        
        [Inject] private IAuthenticationManager _authenticationManager { get; set; }
        [Inject] public PostalScaleManager _postalScaleManager { get; set; }

        private bool HasSubClientDefined = true;
        private bool IconMenuActive { get; set; }
        private bool ShowEstimateItems;

        [Parameter]
        public EventCallback<bool> ShowIconMenu { get; set; }

        protected override async Task OnInitializedAsync()
        {
            var currentUser = await _authenticationManager.CurrentUser();
            var subClientName = currentUser.Claims.GetCurrentUserSubClientName();
            // Only a named sub-client counts; a missing claim or the value "ALL" both leave this
            // false.
            HasSubClientDefined = subClientName != "ALL" && subClientName != null;

            if (_postalScaleManager != null)
            {
                // Gives the manager a reference back to this menu before reconnecting devices.
                _postalScaleManager.NavMenuComponent = this;
                await _postalScaleManager.TryReconnectDevices();
            }
        }
        internal void ScaleStateHasChanged()
        {
            StateHasChanged();  // Rerender the NavMenu when device is updated
        }
        private async Task ToggleIconMenu()
        {
            IconMenuActive = !IconMenuActive;
            // The parent receives the new state, true when the icon menu has just been turned on.
            await ShowIconMenu.InvokeAsync(IconMenuActive);
        }
    }
}

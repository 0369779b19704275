/*
 * Lists rate estimate groups for the sub-client selected in the search component, offers template
 * and per-group estimate downloads, and shows a popup of events for one group. The search submit,
 * the modal submit and the Mapping callback all end in ViewGroups, which fetches the whole list
 * again and rerenders the page. InterfaceStage becomes "MAPEXCEL" when an import starts and goes
 * back to "INIT" when Mapping runs. subclientComponent.Search is shared state: it supplies the
 * sub-client for both loading and importing.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using ParcelPrep.Web.Client.Internal;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared;
using ParcelPrep.Web.Shared.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ParcelPrep.Web.Client.Pages.RateEstimateGroup
{
    [Authorize(Roles = "System Administrator,Financial User,Regular")]
    public partial class RateEstimationManager
    {
        [Inject]
        private SessionStorageAccessor _sessionStorageAccessor { get; set; }
        [Inject]
        private IAuthorizationService _authorizationService { get; set; }
        [Inject]
        private IAuthenticationManager _authenticationManager { get; set; }

        private SubClientComponent subclientComponent = new();

        [Inject]
        PackageContainerTypeClient _packageContainerTypeClient { get; set; }

        [Inject]
        RateEstimateClient _rateEstimateClient { get; set; }

        [Inject]
        ToastService _toastService { get; set; }

        /// <summary>
        /// Null until the first successful ViewGroups call. A failed load leaves the previous list
        /// in place.
        /// </summary>
        public List<RateEstimateManagementGridVM> groups;
        RateEstimationComponent _rateEstimateComponent = new RateEstimationComponent();
        DevExpress.Blazor.DxPopup rateEstimatePopup = new DevExpress.Blazor.DxPopup();
        DevExpress.Blazor.DxGrid rateEstimateGrid = new DevExpress.Blazor.DxGrid();
        RateEstimateGroupEvents eventComponent = new RateEstimateGroupEvents();
        DevExpress.Blazor.DxPopup eventPopup = new DevExpress.Blazor.DxPopup();
        private RateEstimateManagementGridVM selectedGroup;
        /// <summary>
        /// Holds only "INIT" or "MAPEXCEL" in this code.
        /// </summary>
        private string InterfaceStage = "INIT";
        private RateEstimateMapping excelMappingTool = new RateEstimateMapping();

        protected override async Task OnInitializedAsync()
        {
        }

        /// <summary>
        /// Called when an upload mapping completes. It resets the stage first, so the next render
        /// leaves mapping mode, then reloads without the processing toast.
        /// </summary>
        protected async Task Mapping(UploadRequest request)
        {
            InterfaceStage = "INIT";
            await ViewGroups(false);
        }

        /// <summary>
        /// Passes true, so after a modal submit the user sees the processing notice as well as the
        /// refresh toast.
        /// </summary>
        private async void _rateEstimateComponent_OnModalSubmit()
        {
            await ViewGroups(true);
        }

        /// <summary>
        /// The stage is set before the awaits, and StateHasChanged renders the new stage. The
        /// mapping tool first loads the sub-client by name and then receives the full search
        /// object.
        /// </summary>
        private async Task PopupImport()
        {
            InterfaceStage = "MAPEXCEL";
            await excelMappingTool.LoadSubClient(subclientComponent.Search.SubclientName);
            await excelMappingTool.SetSearch(subclientComponent.Search);
            this.StateHasChanged();
        }

        private async void OnValidSubmit(ActiveGroupSearch search)
        {
            await ViewGroups(false);
        }

        /// <summary>
        /// Only a failure produces a message. A successful download shows no toast.
        /// </summary>
        private async Task DownloadUploadXLSXTemplate()
        {
            var result = await _rateEstimateClient.RateEstimateTemplateDownload();

            if (!result.Succeeded)
            {
                _toastService.ShowToast("Could not download rate estimate template file", ToastLevel.Error);
            }
        }

        public async Task ViewGroups(bool showToast)
        {
            await _authenticationManager.CurrentUser().ConfigureAwait(true);

            // The grid always reloads for the sub-client currently in the search component;
            // on success, result.Data replaces the whole list.
            var result = await _rateEstimateClient.ViewRateEstimateGroup(subclientComponent.Search.SubclientName);
            if (!result.Succeeded)
            {
                _toastService.ShowToast("Could not load rate estimate groups", ToastLevel.Error);
                this.StateHasChanged();
                return;
            }
            groups = result.Data;
            if (showToast)
            {
                _toastService.ShowToast("Rate estimate request is being processed", ToastLevel.Info);
            }
            // This refresh toast shows on every successful call, so a submit shows two toasts: the
            // processing notice and then this one.
            _toastService.ShowToast("Rate estimate group has been refreshed", ToastLevel.Info);
            this.StateHasChanged();
        }

        private async Task ViewGroupEventResults(RateEstimateManagementGridVM rateEstimateGroup)
        {
            // Clearing before the popup opens keeps the previously viewed group's events from
            // showing while the new ones load.
            await eventComponent.Clear();

            this.selectedGroup = rateEstimateGroup;

            // The popup is shown before the events load, so it can appear empty until
            // LoadRateEstimateGroupEvents completes.
            await eventPopup.ShowAsync().ConfigureAwait(true);

            await eventComponent.LoadRateEstimateGroupEvents(rateEstimateGroup.Id).ConfigureAwait(true);
        }

        public async Task DownloadFile(int id)
        {
            // The request carries only the group id. For example, DownloadFile(7) asks for the
            // estimate of group 7.
            RateEstimateDownloadRequest request = new RateEstimateDownloadRequest
            {
                RateEstimateGroupId = id
            };
            var result = await _rateEstimateClient.RateEstimateDownload(request);

            if (!result.Succeeded){
                _toastService.ShowError("Could not download estimate");
            }
        }

    }
}

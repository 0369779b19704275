/*
 * Blazor page where a system administrator manages the bins of one active group: viewing, adding,
 * editing, deleting and publishing. On initialization it fetches the active group named by the
 * route Id, then loads that group's bins. On first render it attaches the dialog submit handlers:
 * confirmed deletions and finished edits reload the bin list, and submitting the publish dialog
 * navigates to the bin history page. DeleteBin stores the chosen bin's id in currentBinId before
 * showing the confirmation dialog, and CompleteModalDelete reads it after the user confirms.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Logging;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Pages.ActiveGroup;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Client.Pages.BinManagement
{
    [Authorize(Roles = "System Administrator")]
    [Route("/bins/management/{Id:int}")]
    public partial class BinManagement : IDisposable
    {
        /// <summary>
        /// Set by DeleteBin and read by CompleteModalDelete, so it must be assigned before the
        /// confirmation dialog opens.
        /// </summary>
        private int currentBinId = default;
        private List<BinVM> _bins = null!;
        private ActiveGroupVM _currentActiveGroup;
        private BinView _view = new();
        private BinCreation _edit = new();
        DialogBase binViewDialog = new();
        DialogBase binEditDialog = new();
        DialogBase confirmBinDeletion = new();
        DialogBase activeGroupDialog = new();
        /// <summary>
        /// The default start date is tomorrow at UTC midnight. For example, if the page is created
        /// at 15:00 UTC on one day, it is 00:00 UTC on the next.
        /// </summary>
        ActiveGroupPublishVM editContext = new()
        {
            StartDate = DateTime.UtcNow.Date.AddDays(1),
        };
        [Parameter]
        public int Id { get; set; }

        [Inject]
        protected BinsClient _binsClient { get; set; }

        [Inject]
        protected CoreClient _coreClient { get; set; }

        [Inject]
        protected ActiveGroupClient _activeGroupClient { get; set; }

        [Inject]
        protected NavigationManager _navigationManager { get; set; }

        [Inject]
        protected ToastService _toastService { get; set; }

        [Inject]
        protected UsersClient _usersClient { get; set; }

        [Inject]
        protected ILogger<BinManagement> _logger { get; set; } = default!;
        ActiveGroupPublish currentActiveGroupForm = new();
        protected override async Task OnInitializedAsync()
        {
            // The route Id is the active group id, and LoadBinsAsync uses it again to fetch the
            // bins.
            var result = await _activeGroupClient.GetActiveGroupById(Id);
            if (result.Succeeded)
            {
                _currentActiveGroup = result.Data;
                await LoadBinsAsync();
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        private async void CompleteModalDelete()
        {
            Result? result = await _binsClient.DeleteBin(currentBinId);

            // The list is reloaded and a toast shown only on success; a null or failed result only
            // triggers a re-render.
            if (result is not null && result.Succeeded)
            {
                await LoadBinsAsync();
                _toastService.ShowToast(result.Messages.FirstOrDefault()!, result.Succeeded ? ToastLevel.Success : ToastLevel.Error);
            }

            StateHasChanged();
        }

        protected override void OnAfterRender(bool firstRender)
        {
            // Handlers are attached only once, so that later renders do not stack extra
            // subscriptions and run each submit handler several times.
            if (firstRender)
            {
                activeGroupDialog.OnModalSubmit += () => CompleteModalPublish();
                confirmBinDeletion.OnModalSubmit += () => CompleteModalDelete();
                // After an add or edit dialog is submitted, the bins are fetched again and the
                // page is re-rendered so the grid shows the change.
                binEditDialog.OnModalSubmit += async () =>
                {
                    await LoadBinsAsync();
                    StateHasChanged();
                };
            }
        }

        private async Task Publish()
        {
            await activeGroupDialog.ShowModal();
        }

        private async void CompleteModalPublish()
        {
            _navigationManager.NavigateTo($"/bins/history", false, false);
        }

        private async Task ViewBin(BinVM vm)
        {
            await binViewDialog.ShowModal();
            await _view.LoadBin(vm);
        }

        private async Task EditBin(BinVM vm)
        {
            await binEditDialog.ShowModal();
            await _edit.LoadBin(vm);
        }
        private async Task DeleteBin(BinVM binToDelete)
        {
            // Reading Value throws if the bin's nullable Id has no value.
            currentBinId = binToDelete.Id.Value;
            confirmBinDeletion.SetDialogState(DialogType.Confirmation, "Are you sure you want to delete the selected bin?");
            await confirmBinDeletion.ShowModal();
        }

        public void Dispose() { }

        private async Task LoadBinsAsync()
        {
            // The whole list is replaced with the response's Data for the active group given by
            // the route.
            _bins = (await _binsClient.GetAllBinsByActiveGroupId(Id)).Data;
        }

        private async Task AddRow()
        {
            await binEditDialog.ShowModal();

            // A new bin is seeded with the route's active group id and that group's site id, so
            // the edit form creates it under this group.
            await _edit.LoadBin(new()
            {
                FkActiveGroupId = Id,
                SiteId = _currentActiveGroup.FkSiteId
            });
        }

        [Inject]
        private SessionStorageAccessor _sessionStorageAccessor { get; set; }

        [Inject]
        private IAuthorizationService _authorizationService { get; set; }

        [Inject]
        private IAuthenticationManager _authenticationManager { get; set; }
    }
}

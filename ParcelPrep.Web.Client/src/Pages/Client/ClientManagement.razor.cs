/*
 * Lists clients for administrators and opens dialogs to add, edit, view or publish one. The list
 * loads on initialization from ClientManager. Each action shows its dialog first, then loads the
 * chosen client into the child component bound by @ref. Edit hands over a JSON deep copy, so
 * abandoned edits leave the listed row unchanged. Submit events from the publish component and the
 * add/update dialog, wired after the first render, reload the list. EditSites leaves the page for
 * that client's site management route.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Client.Internal;
using ParcelPrep.Web.Client.Managers;
using System.Text.Json;

namespace ParcelPrep.Web.Client.Pages.Client
{
    [Authorize(Roles = "System Administrator")]
    [Route("/client/management")]
    public partial class ClientManagement
    {
        [Inject] private SessionStorageAccessor _sessionStorageAccessor { get; set; }
        [Inject] private IAuthorizationService _authorizationService { get; set; }
        [Inject] private IAuthenticationManager _authenticationManager { get; set; }

        [Inject] protected ClientManager _clientManager { get; set; }
        [Inject] protected NavigationManager _navigationManager { get; set; }

        private DialogBase _addOrUpdateDialog = new();
        private DialogBase _clientViewDialog = new();

        private ClientAddOrUpdate _addOrUpdate = new();
        private ClientPublish _publish = new();
        private ClientView _view = new();

        /// <summary>
        /// Stays null until the first load finishes, and each reload replaces it with the returned
        /// Data.
        /// </summary>
        private List<ClientVM> _clients;

        protected override async Task OnInitializedAsync()
        {
            await LoadClientsAsync();
        }

        protected override void OnAfterRender(bool firstRender)
        {
            if (firstRender)
            {
                // @ref fields are assigned only after rendering, so the handler is attached on the
                // first render. After that, a successful save or publish reloads the list.
                _publish.OnModalSubmit += addOrUpdateDialog_OnModalSubmit;
                _addOrUpdateDialog.OnModalSubmit += addOrUpdateDialog_OnModalSubmit;
            }
        }

        private async Task Publish(ClientVM vm)
        {
            await _publish.ShowModal();
            await _publish.LoadClient(vm);
        }

        private async Task Edit(ClientVM vm)
        {
            await _addOrUpdateDialog.ShowModal();
            // Serializing and then deserializing makes a detached copy, so the form never edits
            // the object shown in the list.
            await _addOrUpdate.LoadClient(JsonSerializer.Deserialize<ClientVM>(JsonSerializer.Serialize(vm)));
        }

        private async Task AddRow()
        {
            await _addOrUpdateDialog.ShowModal();
            // A fresh ClientVM has no Id, so the form takes its insert path on submit.
            await _addOrUpdate.LoadClient(new ClientVM());
        }

        /// <summary>
        /// Runs as an event callback outside Blazor's own handler flow, so after the reload it
        /// explicitly asks for a re-render.
        /// </summary>
        private async void addOrUpdateDialog_OnModalSubmit()
        {
            await LoadClientsAsync();
            StateHasChanged();
        }

        private async Task LoadClientsAsync()
        {
            _clients = (await _clientManager.GetClients()).Data;
        }

        private async Task View(ClientVM vm)
        {
            await _clientViewDialog.ShowModal();
            await _view.LoadClient(vm);
        }

        private async Task EditSites(ClientVM vm)
        {
            // The client's Id becomes a route segment. For example, Id 7 navigates to
            // /site/management/7.
            _navigationManager.NavigateTo($"/site/management/{vm.Id}");
        }
    }
}

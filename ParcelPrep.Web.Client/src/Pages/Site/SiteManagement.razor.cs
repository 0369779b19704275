/*
 * Page for managing one client's sites: on start it fetches that client's sites through
 * SiteManager into a list, and it opens add/edit, view and publish dialogs for single rows. Submit
 * events from the publish dialog and the add/edit dialog share one handler, which fetches the list
 * again and re-renders. The handlers are subscribed once, after the first render.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Client.Pages.Core;

namespace ParcelPrep.Web.Client.Pages.Site
{
    [Route("/site/management/{Id:int}")]
    [Authorize(Roles = "System Administrator")]
    public partial class SiteManagement
    {
        #region Parameters

        /// <summary>
        /// Route value that also becomes FkClientId on new rows added in AddRow.
        /// </summary>
        [Parameter] public int Id { get; set; }

        #endregion Parameters

        [Inject] protected SiteManager _siteManager { get; set; }
        [Inject] protected NavigationManager _navigationManager { get; set; }

        private DialogBase _addOrUpdateDialog = new();
        private DialogBase _siteViewDialog = new();
        private SiteAddOrUpdate _addOrUpdate = new();
        private SiteView _view = new();
        private SitePublish _publish = new();

        /// <summary>
        /// Stays null until the first GetSites call finishes; it holds only the Data part of the
        /// result.
        /// </summary>
        private List<SiteVM> _sites;


        protected async override Task OnInitializedAsync()
        {
            await LoadSubclientsAsync();
        }

        protected override void OnAfterRender(bool firstRender)
        {
            // Subscribing only on the first render keeps one handler per event; without it, each
            // render would add another and every submit would reload several times.
            if (firstRender)
            {
                _publish.OnModalSubmit += addOrUpdateDialog_OnModalSubmit;
                _addOrUpdateDialog.OnModalSubmit += addOrUpdateDialog_OnModalSubmit;
            }
        }

        private async Task Publish(SiteVM vm)
        {
            // The dialog is shown before the site is loaded into it.
            await _publish.ShowModal();
            await _publish.LoadSite(vm);
        }

        private async Task Edit(SiteVM vm)
        {
            await _addOrUpdateDialog.ShowModal();
            // The JSON round trip hands the dialog a separate copy, so unsaved edits never alter
            // the row in _sites.
            await _addOrUpdate.LoadSite(JsonSerializer.Deserialize<SiteVM>(JsonSerializer.Serialize(vm)));
        }

        /// <summary>
        /// Async void because it is an event handler; StateHasChanged is needed since the event
        /// does not come from the page's own UI.
        /// </summary>
        private async void addOrUpdateDialog_OnModalSubmit()
        {
            await LoadSubclientsAsync();
            StateHasChanged();
        }

        private async Task LoadSubclientsAsync()
        {
            // Id is the client id, so this loads that client's sites.
            _sites = (await _siteManager.GetSites(Id)).Data;
        }

        private async Task AddRow()
        {
            await _addOrUpdateDialog.ShowModal();
            // The new site is preset with this page's client id so it is saved under the same
            // client.
            await _addOrUpdate.LoadSite(new SiteVM()
            {
                FkClientId = Id,
            });
        }

        private async Task View(SiteVM vm)
        {
            await _siteViewDialog.ShowModal();
            await _view.LoadSite(vm);
        }


        private async Task EditSubclients(int? siteId)
        {
            // For siteId 7 this navigates to "/subclient/management/7".
            _navigationManager.NavigateTo($"{"/subclient/management"}/{siteId}");
        }
    }
}

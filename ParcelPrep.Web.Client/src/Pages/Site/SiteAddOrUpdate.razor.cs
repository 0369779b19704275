/*
 * Backs the form for creating or editing a site. A caller can fill the form with an existing site
 * through LoadSite. On valid submit, a null or zero Id inserts through SiteManager and any other
 * Id updates. Success shows a toast and submits the cascading dialog; failure shows an error
 * message.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared;

namespace ParcelPrep.Web.Client.Pages.Site
{
    [Authorize(Roles = "System Administrator")]

    public partial class SiteAddOrUpdate
    {
        private string ErrorMessage;
        private SiteVM form = new SiteVM();
        private IEnumerable<SelectItemVM> _timezones = DisplayModelUtility.GetTimezones();

        [CascadingParameter] private DialogBase Dialog { get; set; }

        [Inject] protected ToastService _toastService { get; set; }

        [Inject] protected SiteManager _siteManager { get; set; }

        protected async Task OnValidSubmit()
        {
            ErrorMessage = string.Empty;

            var result = new DaldeZoCore.Common.Models.Result();

            if (form.Id == 0 || form.Id == null)
            {
                // A new site gets a fresh GUID string as CosmosId, an empty PublishedBy and
                // DateTime.MinValue as its start date before it is inserted.
                form.CosmosId = System.Guid.NewGuid().ToString();
                form.PublishedBy = string.Empty;
                form.StartDateUtc = DateTime.MinValue;
                result = await _siteManager.InsertSite(form);
            }
            else
            {
                result = await _siteManager.UpdateSite(form);
            }

            if (result.Succeeded)
            {
                _toastService.ShowToast("The site information has been saved", ToastLevel.Success);
                // With no cascading dialog, the null-conditional call does nothing.
                Dialog?.SubmitModal();
            }
            else
            {
                ErrorMessage = result.Messages.FirstOrDefault(); //Only show one error
            }
        }


        internal async Task LoadSite(SiteVM vm)
        {
            // The form now holds the caller's object, so edits change that object directly;
            // StateHasChanged re-renders the component with its values.
            form = vm;
            StateHasChanged();
        }

        private async Task CloseModal()
        {
            Dialog?.CloseModal();
        }
    }

}

/*
 * Drives a dialog form that adds a new sub-client or updates an existing one, sending the bound
 * view model to the sub-client manager. A parent fills the form through LoadSubclient, and the two
 * toggle handlers keep each fee pair to a single active value. Submitting inserts or updates,
 * depending on the Id, then either shows a success toast and submits the dialog or shows the first
 * error message.
 */
using System.Linq.Expressions;
using DaldeZoCore.Common.Models;
using ParcelPrep.Web.Client.Extensions;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Client.Internal;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared;
using DevExpress.Blazor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using ParcelPrep.Web.Client.Managers;
using AutoMapper;
using System.Security.Claims;
using Microsoft.AspNetCore.Components.Authorization;

namespace ParcelPrep.Web.Client.Pages.SubClient
{
    [Authorize(Roles = "System Administrator")]
    public partial class SubClientAddOrUpdate
    {
        SubClientVM form = new SubClientVM();
        private string ErrorMessage;


        /// <summary>
        /// Supplied by the hosting dialog; every use goes through ?., so without one, saving and
        /// closing only skip the dialog call.
        /// </summary>
        [CascadingParameter]
        private DialogBase Dialog { get; set; }

        [Inject]
        protected ToastService _toastService { get; set; }
        [Inject]
        private SessionStorageAccessor _sessionStorageAccessor { get; set; }
        [Inject]
        protected SubClientManager _subclientManager { get; set; }
        [Inject]
        protected RecurlySubscriptionAddOnClient _recurlySubscriptionAddOnClient { get; set; }
        [Inject]
        IAuthorizationService _authorizationService { get; set; }
        [Inject]
        IAuthenticationManager _authenticationManager { get; set; }

        IEnumerable<ParcelPrep.Web.Shared.SelectItemVM> _timezones = DisplayModelUtility.GetTimezones();

        protected async Task OnValidSubmit()
        {
            ErrorMessage = string.Empty;
            Result result = new();

            // A null or zero Id means a new record: a null Id gives GetValueOrDefault(0) = 0, so
            // it takes the insert path.
            if (form.Id.GetValueOrDefault(0) == 0)
            {
                // Commercial rates are kept only while system rates are enabled, so both branches
                // clear the flag otherwise.
                if (form.IsSystemRateEnabled == false)
                {
                    form.IsUsingCommercialRates = false;
                }

                // Every insert gets a fresh GUID string as CosmosId, an empty PublishedBy and
                // StartDateUTC set to DateTime.MinValue.
                form.CosmosId = Guid.NewGuid().ToString();
                form.PublishedBy = string.Empty;
                form.StartDateUTC = DateTime.MinValue;
                result = await _subclientManager.InsertSubClient(form);
            }
            else
            {
                if (form.IsSystemRateEnabled == false)
                {
                    form.IsUsingCommercialRates = false;
                }

                result = await _subclientManager.UpdateSubClient(form);
            }

            if (result.Succeeded)
            {
                _toastService.ShowToast($"The subclient information has been saved", ToastLevel.Success);
                Dialog?.SubmitModal();
            }
            else
            {
                // Only the first message is shown; if Messages is empty, FirstOrDefault gives null
                // and no text appears.
                ErrorMessage = !result.Succeeded ? result.Messages.FirstOrDefault() : "";

            }
        }

        internal async Task LoadSubclient(SubClientVM vm)
        {
            form = vm;
            // Asks for a re-render so the inputs show the values of the loaded model.
            StateHasChanged();
        }

        /// <summary>
        /// Percentage and flat markup are exclusive: turning percentage on clears the flat fee, and
        /// turning it off clears the percentage.
        /// </summary>
        private async Task OnSubClientToggle(bool value)
        {
            form.IsSubClientUsingPercentage = value;
            if (value)
            {
                form.SubClientMarkupFlatFee = null;
            }
            else
            {
                form.SubClientMarkupPercentage = null;
            }
        }

        /// <summary>
        /// Processing fees follow the same rule: one mode's value is cleared when the other is
        /// chosen.
        /// </summary>
        private async Task OnInternalToggle(bool value)
        {
            form.IsInternalPercentageFee = value;
            if (value)
            {
                form.ProcessingFlatFee = null;
            }
            else
            {
                form.ProcessingPercentage = null;
            }
        }

        private async Task CloseModal()
        {
            // Closes the dialog without submitting, unlike the SubmitModal call after a successful
            // save.
            Dialog?.CloseModal();
        }
    }
}

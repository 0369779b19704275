/*
 * Backs the dialog form that creates or updates a client. OnValidSubmit treats a missing or zero
 * Id as a new client: it fills in the fields a new record needs and inserts it. Any other Id is
 * sent as an update. On success it shows a toast and tells the cascading dialog the form was
 * submitted. On failure it shows the first returned message. LoadClient swaps in the model the
 * form edits, and CloseModal dismisses the dialog.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared;
using ParcelPrep.Web.Client.Internal;
using DaldeZoCore.Common.Models;
using Microsoft.AspNetCore.Components.Web;
using ParcelPrep.Web.Client.Managers;

namespace ParcelPrep.Web.Client.Pages.Client
{
    [Authorize(Roles = "System Administrator")]
    public partial class ClientAddOrUpdate
    {
        [Inject] private SessionStorageAccessor _sessionStorageAccessor { get; set; }
        [Inject] private IAuthorizationService _authorizationService { get; set; }
        [Inject] private IAuthenticationManager _authenticationManager { get; set; }

        [CascadingParameter] private DialogBase Dialog { get; set; }

        [Inject] protected ToastService _toastService { get; set; }
        [Inject] protected ClientManager _clientManager { get; set; }

        private string ErrorMessage;

        private ClientVM form = new ClientVM();
        private IEnumerable<SelectItemVM> _timezones = DisplayModelUtility.GetTimezones();

        protected async Task OnValidSubmit()
        {
            ErrorMessage = string.Empty;

            Result result = new();
            // A null Id and an Id of 0 both mean a new client. For example, null gives (null ?? 0)
            // == 0, which takes the insert branch.
            if ((form.Id ?? 0) == 0)
            {
                // A new record gets a fresh GUID string as CosmosId, an empty PublishedBy and
                // DateTime.MinValue as its start date before it is inserted.
                form.CosmosId = Guid.NewGuid().ToString();
                form.PublishedBy = string.Empty;
                form.StartDateUTC = DateTime.MinValue;

                result = await _clientManager.InsertClient(form);
            }
            else
            {
                result = await _clientManager.UpdateClient(form);
            }

            if (result.Succeeded)
            {
                _toastService.ShowToast("The client information has been saved", ToastLevel.Success);

                // SubmitModal lets the dialog's owner react to the save. Without a cascading
                // Dialog, only the toast appears.
                if (Dialog != null)
                    Dialog?.SubmitModal();
            }
            else
            {
                // Only the first message is shown. If Messages is empty, ErrorMessage becomes
                // null.
                ErrorMessage = result.Messages.FirstOrDefault();
            }
        }

        internal async Task LoadClient(ClientVM vm)
        {
            // The form edits this exact object, so callers that must keep their own copy unchanged
            // pass in a clone.
            form = vm;
            // The call comes from the parent rather than a UI event, so a re-render is requested
            // here to show the new model.
            StateHasChanged();
        }

        private async Task CloseModal()
        {
            if (Dialog != null)
                Dialog?.CloseModal();
        }
    }
}

/*
 * Code-behind for a dialog form that creates or edits one bin: a parent calls LoadBin to set the
 * model, and OnValidSubmit saves it, inserting or updating depending on its Id. On success it
 * shows a toast and submits the cascaded dialog; on failure it sets ErrorMessage and leaves the
 * dialog open.
 */
#pragma warning disable 1591

namespace ParcelPrep.Web.Client.Pages.BinManagement
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Components;
    using Core;
    using ParcelPrep.Web.Domain.Models;
    using ParcelPrep.Web.Shared;
    using DaldeZoCore.Common.Models;


    public partial class BinCreation
    {
        BinVM bin = new BinVM();

        /// <summary>
        /// Cleared at the start of each submit so an earlier failure message does not linger.
        /// </summary>
        string ErrorMessage;

        [CascadingParameter]
        private DialogBase Dialog { get; set; }

        [Inject] protected NavigationManager _navigationManager { get; set; }
        [Inject] protected BinsClient client { get; set; }
        [Inject] protected CoreClient _coreClient { get; set; }
        [Inject] protected UsersClient _usersClient { get; set; }
        [Inject] protected ActiveGroupClient _activeGroupClient { get; set; }
        [Inject] protected ToastService _toastService { get; set; }

        protected async override Task OnInitializedAsync()
        {
        }

        private async Task OnValidSubmit()
        {
            ErrorMessage = string.Empty;
            Result result = new Result();

            // A missing Id counts as 0, so Id null or 0 goes to InsertBin and Id 5 goes to
            // UpdateBin.
            if (bin.Id.GetValueOrDefault(0) == 0)
                result = await client.InsertBin(bin);
            else
                result = await client.UpdateBin(bin);

            if (result.Succeeded)
            {
                _toastService.ShowToast("The bin information has been saved", ToastLevel.Success);
                // Null-conditional, so outside a dialog a successful save only shows the toast.
                Dialog?.SubmitModal();
            }
            else
            {
                ErrorMessage = "The bin information could not be saved";
            }
        }

        private void CloseModal()
        {
            Dialog?.CloseModal();
        }

        public async Task LoadBin(BinVM bin)
        {
            this.bin = bin;

            // Needed because LoadBin is called from outside this component's own event handling,
            // so Blazor would not re-render on its own.
            StateHasChanged();
        }

        #region Form Options

        /// <summary>
        /// Option lists are built once, when the component instance is created.
        /// </summary>
        private IEnumerable<SelectItemVM> _serviceTypes = DisplayModelUtility.GetContainerServiceTypes();

        private IEnumerable<SelectItemVM> _destinationTypes = DisplayModelUtility.GetDestinationTypes();

        private IEnumerable<SelectItemVM> _containerTypes = DisplayModelUtility.GetContainerTypes();

        private IEnumerable<SelectItemVM> _carriers = DisplayModelUtility.GetCarriers(true);

        #endregion
    }
}

/*
 * Drives a pickup scheduling form by building one SchedulePickupRequest from several sources and
 * sending it through PickupManager on submit. Address fields come from the child address
 * component's callbacks, company fields from the selected active group, and package rows from the
 * chosen carrier. OnInitialized must run before OnSubmit, because the EditContext it creates over
 * the request is what submission validates. Two flags, active and valid, track the address panel
 * and are toggled by the address callbacks. A successful response raises a toast with the request
 * number, and a failed one leaves its message in ErrorMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Logging;
using ParcelPrep.Web.Client.Internal;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.Pickups;
using ParcelPrep.Web.Shared;
using DaldeZoCore.Common.Models;
using ParcelPrep.Web.Shared.Models;

namespace ParcelPrep.Web.Client.Pages.Pickups
{

    [Authorize(Roles = "System Administrator,Financial User,Regular")]
    [Route("/pickup/schedule")]
    public partial class PickupScheduleComponent : ComponentBase
    {
        #region public components
        [Inject]
        private ServiceTypesClient _serviceTypesClient { get; set; }
        [Inject]
        private SessionStorageAccessor _sessionStorageAccessor { get; set; }
        [Inject]
        private IAuthorizationService _authorizationService { get; set; }
        [Inject]
        private IAuthenticationManager _authenticationManager { get; set; }
        [Inject]
        PickupManager _pickupManagement { get; set; }
        [Inject]
        ToastService toastService { get; set; }

        [CascadingParameter]
        DialogBase dxPopup { get; set; }

        #endregion

        #region Private Elements

        /// <summary>
        /// EC is built over this same instance, so replacing the object rather than its fields
        /// would leave validation pointing at the old request.
        /// </summary>
        private SchedulePickupRequest form = new SchedulePickupRequest();

        private PickupAddressComponent fromShippingAddressComponent = new PickupAddressComponent();
        private PickupAddressVM fromShippingAddress = new PickupAddressVM();
        /// <summary>
        /// A fresh Guid per component instance keeps this form id unique when several copies are
        /// rendered.
        /// </summary>
        private string fromShippingAddressFormId = Guid.NewGuid().ToString();

        private bool fromShippingAddressActive = true;
        private bool fromShippingAddressValid = true;

        private string ErrorMessage;

        /// <summary>
        /// The carrier options are built once, when the component is constructed.
        /// </summary>
        private IEnumerable<SelectItemVM> _carriers = DisplayModelUtility.GetCarriers(false);

        /// <summary>
        /// Starts empty and changes only when FEDEX is chosen as the carrier.
        /// </summary>
        private List<SelectItemVM> _serviceTypes = new List<SelectItemVM>();

        private ActiveGroupSearch _activedGroupSearch = new ActiveGroupSearch();
        /// <summary>
        /// Cleared on the first submit and never set back to true in this class.
        /// </summary>
        private bool IsFirstSubmit = true;

        EditContext EC;

        #endregion
        #region override method 
        protected override void OnInitialized()
        {
            EC = new EditContext(form);
        }
        #endregion

        #region private methods
        protected async Task OnSubmit()
        {
            IsFirstSubmit = false;
            ErrorMessage = string.Empty;
            // The company fields are copied again before validation, so they hold the current
            // group's subclient name even if LoadActiveGroup has not run since the last edit.
            form.ClientConsolidationFacility = _activedGroupSearch.SubclientName;
            form.CompanyName = _activedGroupSearch.SubclientName;
            EC.NotifyValidationStateChanged();

            // The child validates its own context so that its messages show, but only EC.Validate
            // below decides whether the request is sent.
            fromShippingAddressComponent.ValidateEditContext();

            if (EC.Validate())
            {
                // The times come from the time part of the date values in 24-hour form, so 2:05 PM
                // becomes "14:05". Both dates must be non-null here, or .Value throws.
                form.PickupDateInfo.PickupReadyTime = form.PickupDateInfo.PickupReadyDate.Value.ToString("HH:mm");
                form.PickupDateInfo.PickupCloseTime = form.PickupDateInfo.PickupCloseDate.Value.ToString("HH:mm");
                SchedulePickupResponse response = await _pickupManagement.SchedulePickup(form);

                if (response.IsSuccessful)
                {
                    // On success the popup, when there is one, is closed before the toast, so the
                    // number is shown outside the form.
                    if (dxPopup != null)
                        await dxPopup.CloseModal();
                    toastService.ShowSuccess($"Pickup schedule has been requested with number: {response.PickupRequestNumber}. Please allow a few minutes for pickup to show in the grid below");
                }
                else
                {
                    // On failure the popup stays open, so the user can correct the form and submit
                    // again.
                    ErrorMessage = response.Message;
                }
            }
            // Runs on every path, including failed validation, so the validation and error
            // messages are redrawn.
            StateHasChanged();
        }

        /// <summary>
        /// Stores the selected group and fills both the consolidation facility and the company name
        /// from its SubclientName.
        /// </summary>
        public async Task LoadActiveGroup(ActiveGroupSearch search)
        {
            _activedGroupSearch = search;
            form.ClientConsolidationFacility = _activedGroupSearch.SubclientName;
            form.CompanyName = _activedGroupSearch.SubclientName;
            StateHasChanged();
        }
        /// <summary>
        /// Flattens the address view model into the request's own fields, fixes the country to "US"
        /// and blanks the floor, extension and urbanization. The address is then marked valid and
        /// the panel inactive.
        /// </summary>
        private async Task FromShippingAddressChanged(PickupAddressVM fromShippingAddress)
        {
            this.fromShippingAddress = fromShippingAddress;
            fromShippingAddressValid = true;
            fromShippingAddressActive = false;
            form.AddressLine = fromShippingAddress.FromAddressLine1;
            form.FirstName = fromShippingAddress.FirstName;
            form.LastName = fromShippingAddress.LastName;
            form.Email = fromShippingAddress.Email;
            form.Phone = fromShippingAddress.FromPhone;
            form.City = fromShippingAddress.FromCity;
            form.CountryCode = "US";
            form.Zip5 = fromShippingAddress.FromZip5;
            form.ResidentialIndicator = fromShippingAddress.IsResidential;
            form.State = fromShippingAddress.FromState;
            form.Floor = string.Empty;
            form.PhoneExt = string.Empty;
            form.Urbanization = string.Empty;
            form.CompanyName = _activedGroupSearch.SubclientName;
            StateHasChanged();
        }

        private async Task OnCarrierChanged(string value)
        {
            // Choosing the carrier that is already selected does nothing, so existing package rows
            // and their edits are kept.
            if (form.Carrier != value)
            {
                form.Carrier = value;
                // A carrier change discards all package rows and rebuilds them from two parallel
                // lists that pair display text with a service code by index. For example, UPS
                // gives four rows, the first being "Ground" with "UPS_GROUND", and an unrecognised
                // carrier leaves Packages empty.
                form.Packages = new List<SchedulePickupPackage>();
                List<string> tempServiceDisplayList = new List<string>();
                List<string> tempServiceList = new List<string>();
                if (value == "USPS")
                {
                    tempServiceDisplayList = new List<string> { "Priority Mail Express", "Priority Mail", "Express Mail", "Ground Advantage", "Returns", "International", "Other" };
                    tempServiceList = new List<string> { "Priority_Mail_Express", "Priority_Mail", "Express_Mail", "Ground_Advantage", "Returns", "International", "Other" };
                }
                else if (value == "UPS")
                {
                    tempServiceDisplayList = new List<string> { "Ground", "Next Day Air", "Next Day Air Saver", "Second Day Air" };
                    tempServiceList = new List<string> { "UPS_GROUND", "UPS_NEXT_DAY_AIR", "UPS_NEXT_DAY_AIR_SAVER", "UPS_SECOND_DAY_AIR" };
                }
                else if (value == "FEDEX")
                {
                    // Only FEDEX refreshes _serviceTypes, because only FEDEX rows render a
                    // dropdown; its single row starts on the Ground option value.
                    _serviceTypes = new List<SelectItemVM> { new SelectItemVM { Text = "Ground", Value = "FEDEX_GROUND" }, new SelectItemVM { Text = "Express", Value = "FEDEX_2_DAY" } }.ToList();
                    tempServiceDisplayList = new List<string> { "Ground" };
                    tempServiceList = new List<string> { "FEDEX_GROUND" };
                }
                // Both lists must be the same length, because the display list sets the count and
                // the code list is indexed with it.
                for (int i = 0; i < tempServiceDisplayList.Count; i++)
                {
                    form.Packages.Add(new SchedulePickupPackage { ServiceTypeDisplay = tempServiceDisplayList[i], ServiceType = tempServiceList[i] });
                }
                StateHasChanged();
            }
        }

        /// <summary>
        /// Marks the address invalid and makes the panel inactive without changing any request
        /// fields.
        /// </summary>
        private async Task FromShippingAddressInvalidated()
        {
            fromShippingAddressValid = false;
            fromShippingAddressActive = false;
            StateHasChanged();
        }

        /// <summary>
        /// Reopening the panel re-runs the child's address check, so the valid flag reflects the
        /// address as it stands now.
        /// </summary>
        private void EditFromShippingAddress()
        {
            fromShippingAddressValid = fromShippingAddressComponent.ValidateFromShippingAddress();
            fromShippingAddressActive = true;
            StateHasChanged();
        }

        /// <summary>
        /// Sets only the valid flag and leaves the panel's active state unchanged.
        /// </summary>
        private void InvalidateFromShippingAddress()
        {
            fromShippingAddressValid = false;
            StateHasChanged();
        }

        #endregion
    }
}

/*
 * Backs a dialog form, limited to the System Administrator role, that creates or edits a service
 * rule. LoadServiceRule sets the rule being edited, and a valid submit inserts or updates it and
 * then either submits the dialog or shows the first returned message.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared;
using DaldeZoCore.Common.Models;


namespace ParcelPrep.Web.Client.Pages.ServiceRules
{

    [Authorize(Roles = "System Administrator")]
    public partial class ServiceRuleAddOrUpdate
    {
        private ServiceRuleVM form = new ServiceRuleVM();
        /// <summary>
        /// Service and carrier option lists are built once for each component instance.
        /// </summary>
        private IEnumerable<SelectItemVM> _services = DisplayModelUtility.GetServiceTypes();
        private IEnumerable<SelectItemVM> _carriers = DisplayModelUtility.GetCarriers(true);
        string ErrorMessage = null!;

        /// <summary>
        /// Cascaded from an enclosing dialog; when absent, submit and close leave the page as it
        /// is.
        /// </summary>
        [CascadingParameter]
        private DialogBase? Dialog { get; set; }

        #region Services


        [Inject]
        private SessionStorageAccessor _sessionStorageAccessor { get; set; }

        [Inject]
        private IAuthorizationService _authorizationService { get; set; }

        [Inject]
        private IAuthenticationManager _authenticationManager { get; set; }
        [Inject]
        protected ServiceRuleClient _serviceRuleClient { get; set; }
        #endregion Services
        protected async Task OnValidSubmit()
        {
            ErrorMessage = string.Empty;// clear the lable for updated request
            Result result = new Result();

            // A null or zero Id means a new rule, so Id null inserts and Id 7 updates.
            if ((form.Id ?? 0) == 0)
            {
                result = await _serviceRuleClient.InsertRule(form);
            }
            else
            {
                result = await _serviceRuleClient.UpdateRule(form);

            }
            if (result.Succeeded)
            {
                Dialog?.SubmitModal();
            }
            else
            {
                // Only the first message is shown.
                ErrorMessage = result.Messages!.FirstOrDefault()!;
            }
        }

        /// <summary>
        /// Replaces the form with the given rule and completes synchronously despite returning a
        /// Task.
        /// </summary>
        internal async Task LoadServiceRule(ServiceRuleVM serviceRuleVM)
        {
            form = serviceRuleVM;
        }

        private async Task CloseModal()
        {
            Dialog?.CloseModal();
        }
    }
}

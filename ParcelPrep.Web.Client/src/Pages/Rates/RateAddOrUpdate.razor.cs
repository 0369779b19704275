/*
 * Drives a form for creating or editing a rate, and only the System Administrator role can reach
 * it. OnInitializedAsync fetches the service and container dropdown lists, and LoadRate fetches
 * them again. The IsContainer flag decides which lists are requested. Changing the service
 * refreshes the container list and resets the chosen container. Submitting inserts or updates
 * depending on the form's Id, then closes the surrounding dialog on success or shows the first
 * error message.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using ParcelPrep.Web.Client.Internal;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Domain.Models;
using System.ComponentModel.DataAnnotations;
using System.Net.Http.Headers;
using System.Security.Claims;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DaldeZoCore.Common.Models;
using System.Linq;
using ParcelPrep.Web.Shared;
using DaldeZoCore.ParcelPrepExtensions;
using BlazorTable;
using System.Net.Http.Json;

namespace ParcelPrep.Web.Client.Pages.Rates
{
    [Authorize(Roles = "System Administrator")]
    [Route("/rates/create")]
    public partial class RateAddOrUpdate
    {
        /// <summary>
        /// Holds the text of the first failure message from the last submit, or null when the
        /// failed result carried no messages.
        /// </summary>
        private string ErrorMessage;
        /// <summary>
        /// Supplied by an enclosing dialog; the null-conditional calls below let the form work
        /// without one.
        /// </summary>
        [CascadingParameter] private DialogBase Dialog { get; set; } = default!;
        [Inject] private SessionStorageAccessor _sessionStorageAccessor { get; set; } = default!;
        [Inject] private IAuthorizationService _authorizationService { get; set; } = default!;
        [Inject] private IAuthenticationManager _authenticationManager { get; set; } = default!;
        [Parameter] public bool IsContainer { get; set; } = false;
        [Inject] private PackageContainerTypeClient _packageContainerTypeClient { get; set; } = default!;

        [Inject] protected RatesClient _rateClient { get; set; } = default!;
        [Inject] private ServiceTypesClient _serviceTypesClient { get; set; } = default!;
        [Inject] protected ToastService _toastService { get; set; }
        /// <summary>
        /// Container mode asks for service types with the extra true flag and the PMOD container
        /// group, while normal mode starts with the PRIORITY_MAIL group.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            Console.WriteLine($"Is this a container? {IsContainer}");
            if (IsContainer)
            {
                _services = await _serviceTypesClient.GetServiceTypes("USPS", Constants.RateType.Other, true);
                _containers = await _packageContainerTypeClient.GetPackageContainerTypes("USPS", "PMOD");
            }
            else
            {
                _services = await _serviceTypesClient.GetServiceTypes("USPS", Constants.RateType.Other);
                _containers = await _packageContainerTypeClient.GetPackageContainerTypes("USPS", "PRIORITY_MAIL");
            }
        }
        protected async Task OnValidSubmit()
        {
            // Clears the previous error so a failed earlier attempt does not stay on screen after
            // a new submit.
            ErrorMessage = string.Empty;
            Result result = new Result();
            // A null or zero Id means a new rate, so for example Id 0 goes to InsertRate and Id 7
            // goes to UpdateRate.
            if (form.Id.GetValueOrDefault(0) == 0)
            {
                result = await _rateClient.InsertRate(form);
            }
            else
            {
                result = await _rateClient.UpdateRate(form);
            }
            if (result.Succeeded)
            {
                _toastService.ShowToast("The rate information has been saved", ToastLevel.Success);
                Dialog?.SubmitModal();
            }
            else
            {
                // FirstOrDefault yields null when the failed result has no messages.
                ErrorMessage = result.Messages.FirstOrDefault();
            }
        }
        /// <summary>
        /// Stores the new service, then reloads the containers that fit it and resets ContainerType
        /// so a container from the old service cannot stay selected.
        /// </summary>
        private async Task OnServiceChanged(string value)
        {
            if (IsContainer)
            {
                form.ServiceType = value;
                _containers = await _packageContainerTypeClient.GetPackageContainerTypes("USPS", "PMOD");
                form.ContainerType = null;
            }
            else
            {
                form.ServiceType = value;
                // Outside container mode, the selected service value is used as the container
                // group key.
                _containers = await _packageContainerTypeClient.GetPackageContainerTypes("USPS", value);
                // When the lookup returns exactly one container and a service is chosen,
                // ContainerType is set to PACKAGE whatever that entry holds; otherwise the user
                // must choose again.
                if (_containers.Count() == 1 && !string.IsNullOrEmpty(form.ServiceType))
                {
                    form.ContainerType = "PACKAGE";
                }
                else
                {
                    form.ContainerType = null;
                }

            }

            // Requests a re-render after the awaited lookups so the new container list and
            // selection appear.
            StateHasChanged();
        }
        /// <summary>
        /// Reloads the same lists as OnInitializedAsync before taking vm as the form, so its
        /// service and container values have matching dropdown entries.
        /// </summary>
        internal async Task LoadRate(RateVM vm)
        {
            if (IsContainer)
            {
                _services = await _serviceTypesClient.GetServiceTypes("USPS", Constants.RateType.Other, true);
                _containers = await _packageContainerTypeClient.GetPackageContainerTypes("USPS", "PMOD");
            }
            else
            {
                _services = await _serviceTypesClient.GetServiceTypes("USPS", Constants.RateType.Other);
                _containers = await _packageContainerTypeClient.GetPackageContainerTypes("USPS", "PRIORITY_MAIL");
            }
            form = vm;
            
            // Needed because this method is called through a component reference rather than a UI
            // event, so Blazor would not re-render on its own.
            StateHasChanged();
        }

        private void CloseModal()
        {
            Dialog?.CloseModal();
        }

        /// <summary>
        /// Its Id decides between insert and update on submit.
        /// </summary>
        private RateVM form = new RateVM();
        private IEnumerable<SelectItemVM> _services = new List<SelectItemVM>();
        private IEnumerable<SelectItemVM> _carriers = DisplayModelUtility.GetCarriers(true);
        private IEnumerable<SelectItemVM> _containers = new List<SelectItemVM>();
        private IEnumerable<SelectItemVM> _rateTypes = DisplayModelUtility.GetRateTypes();
    }
}

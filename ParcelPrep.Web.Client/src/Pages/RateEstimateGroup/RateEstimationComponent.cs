/*
 * Code-behind for a Blazor form that builds a rate-estimate request from a carrier and service (or
 * a service level), a package container type and an uploaded .csv or .xlsx file, then sends it
 * through the rate-estimate client. All selections and the file bytes accumulate in one
 * RateEstimateRequest instance, which Load also fills with client, subclient and site names.
 * Changing the carrier or service reloads the dependent service-type and container-type lists.
 * _inputFileId receives a new Guid whenever a file is rejected or removed, or a submit fails.
 */
using DevExpress.Blazor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using ParcelPrep.Web.Client.Internal;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DaldeZoCore.Common.Models;
using DaldeZoCore.ParcelPrepExtensions;
using DaldeZoCore.ParcelPrepExtensions.Utilities;
using static DaldeZoCore.ParcelPrepExtensions.Constants;

namespace ParcelPrep.Web.Client.Pages.RateEstimateGroup
{
    public partial class RateEstimationComponent
    {
        private string FileToProcessMessage;

        [Inject] private PackageContainerTypeClient _packageContainerTypeClient { get; set; }

        [Inject] private Managers.SessionStorageAccessor _sessionStorageAccessor { get; set; }

        [Inject]
        private IAuthorizationService _authorizationService { get; set; }

        [Inject]
        private Managers.IAuthenticationManager _authenticationManager { get; set; }

        [Inject]
        private RateEstimateClient _rateEstimateClient { get; set; }

        public bool loading { get; set; } = false;

        [Inject]
        private ServiceTypesClient _serviceTypesClient { get; set; }

        public bool submittingForm { get; set; } = false;

        public event Action OnModalSubmit;

        [Parameter]
        public EventCallback<UploadRequest> UploadRequestCallback { get; set; }

        [CascadingParameter]
        private DxPopup PopUp { get; set; }

        /// <summary>
        /// Starts as a random Guid per component instance and is replaced on each rejection,
        /// removal or failed submit.
        /// </summary>
        private string _inputFileId = Guid.NewGuid().ToString();

        private RateEstimateRequest rateEstimateRequest;

        private IEnumerable<SelectItemVM> _carriers = DisplayModelUtility.GetCarriers(false);

        private IEnumerable<SelectItemVM> _serviceTypes = new List<SelectItemVM>();

        private IEnumerable<SelectItemVM> _packageTypes = new List<SelectItemVM>();

        private ActiveGroupSearch currentSubClient;

        private string ErrorMessage;

        private bool useServiceLevel;

        private bool showSignatureRequired;

        [Inject]
        protected Microsoft.AspNetCore.Components.NavigationManager navigationManager { get; set; }

        public RateEstimationComponent()
        {
            rateEstimateRequest = new RateEstimateRequest();
            currentSubClient = new ActiveGroupSearch();
        }

        private async Task OnCarrierChanged(string value)
        {
            // Reselecting the same carrier skips the reload, so an already chosen service is kept.
            if (rateEstimateRequest.Carrier != value)
            {
                rateEstimateRequest.Carrier = value;
                // The previous service may not exist for the new carrier, so it is cleared and the
                // container type falls back to "PACKAGE".
                rateEstimateRequest.ServiceType = null;
                rateEstimateRequest.PackageContainerType = "PACKAGE";
                _serviceTypes = await _serviceTypesClient.GetServiceTypes(rateEstimateRequest.Carrier, Constants.RateType.None, false, true);
                StateHasChanged();
            }
        }

        private async Task UseServiceLevelCheckChanged(bool value)
        {
            useServiceLevel = value;
            // Service-level mode clears carrier and service, loads container types for USPS
            // PRIORITY_MAIL and shows the signature option. Both branches reset SignatureRequired
            // to false, so a choice made in one mode never carries into the other.
            if (useServiceLevel)
            {
                rateEstimateRequest.Carrier = string.Empty;
                rateEstimateRequest.ServiceType = string.Empty;

                _packageTypes = await _packageContainerTypeClient.GetPackageContainerTypes("USPS", "PRIORITY_MAIL");

                showSignatureRequired = true;
                rateEstimateRequest.SignatureRequired = false;
            }
            else
            {
                rateEstimateRequest.ServiceLevel = string.Empty;

                showSignatureRequired = false;
                rateEstimateRequest.SignatureRequired = false;
            }
        }

        public async Task LoadFile(UploadRequest request)
        {
            rateEstimateRequest.UploadRequest = request;
            StateHasChanged();
        }

        public async Task LoadMappingLayer(TransformUploadRequest request)
        {
            rateEstimateRequest.Request = request;
            StateHasChanged();
        }

        private async Task OnValidSubmit()
        {
            this.ErrorMessage = string.Empty;
            // The null-conditional covers both a missing UploadRequest and the empty one left by
            // RemoveUploadedFile or a failed submit, since neither has Data.
            if (rateEstimateRequest.UploadRequest?.Data == null)
            {
                FileToProcessMessage = "Please select a valid file";
                _inputFileId = Guid.NewGuid().ToString();
                return;
            }

            submittingForm = true;
            var result = await _rateEstimateClient.RateEstimateRequest(rateEstimateRequest);
            if (result.Succeeded)
            {
                // On success, OnModalSubmit subscribers run before the parent callback. The fresh
                // request then also drops the client, subclient and site names set by Load.
                OnModalSubmit?.Invoke();
                await UploadRequestCallback.InvokeAsync();
                // Reset properties
                rateEstimateRequest = new RateEstimateRequest();
            }
            else
            {
                // Only the first message is shown; FirstOrDefault yields null when Messages is
                // empty.
                this.ErrorMessage = result.Messages.FirstOrDefault();
                _inputFileId = Guid.NewGuid().ToString();
                // The file is discarded and must be chosen again, while the carrier, service and
                // other selections stay.
                rateEstimateRequest.UploadRequest = new UploadRequest();
            }

            submittingForm = false;
        }

        public async Task CloseModal()
        {
            navigationManager.NavigateTo($"/rateestimate/history", true);
        }

        public async Task Load(ActiveGroupSearch currentSubClient, string clientName)
        {
            this.currentSubClient = currentSubClient;

            // With a null currentSubClient, both names become null while ClientName is still set.
            rateEstimateRequest.SubClientName = currentSubClient?.SubclientName;
            rateEstimateRequest.SiteName = currentSubClient?.SiteName;

            rateEstimateRequest.ClientName = clientName;

            StateHasChanged();
        }

        private async Task OnServiceLevelChanged(string value)
        {
            rateEstimateRequest.ServiceLevel = value;
        }

        private async Task OnServiceChanged(string value)
        {
            rateEstimateRequest.ServiceType = value;

            _packageTypes = await _packageContainerTypeClient.GetPackageContainerTypes(rateEstimateRequest.Carrier, value);
            // When exactly one container type comes back and a service is chosen, "PACKAGE" is
            // preselected. Otherwise the field is cleared so the user must pick one. For example,
            // an empty service value always leads to null.
            if (_packageTypes.Count() == 1 && !String.IsNullOrEmpty(rateEstimateRequest.ServiceType))
            {
                rateEstimateRequest.PackageContainerType = "PACKAGE";
            }
            else
            {
                rateEstimateRequest.PackageContainerType = null;
            }
        }
        private async Task OnPackageContainerTypeChange(string value)
        {
            rateEstimateRequest.PackageContainerType = value;
        }

        /// <summary>
        /// Being async void, callers cannot await it. The final StateHasChanged re-renders once the
        /// read finishes or the file is rejected.
        /// </summary>
        private async void LoadFiles(
       InputFileChangeEventArgs e)
        {
            loading = true;
            FileToProcessMessage = string.Empty;
            string extension = System.IO.Path.GetExtension(e.File.Name);
            // 1024 * 1024 * 100 = 104,857,600 bytes. The same limit is passed to OpenReadStream.
            var maxFileSize = 1024 * 1024 * 100;
            if (e.File.Size > maxFileSize)
            {
                _inputFileId = Guid.NewGuid().ToString();
                FileToProcessMessage = "Uploaded file is too large, please try again with a smaller file";
            }
            else if (extension != ".csv" && extension != ".xlsx")
            {
                _inputFileId = Guid.NewGuid().ToString();
                FileToProcessMessage = "Please upload a valid file";
            }
            else
            {
                var buffer = new byte[e.File.Size];
                var stream = e.File.OpenReadStream(maxFileSize);
                var totalRead = 0;
                // ReadAsync may return fewer bytes than requested, so reading repeats until the
                // buffer is full or the stream reports 0 bytes.
                while (totalRead < buffer.Length)
                {
                    var read = await stream.ReadAsync(buffer.AsMemory(totalRead));
                    if (read == 0)
                        break;
                    totalRead += read;
                }
                rateEstimateRequest.UploadRequest = new UploadRequest
                {
                    Data = buffer,
                    FileName = e.File.Name,
                    Extension = System.IO.Path.GetExtension(e.File.Name)
                };
            }
            loading = false;
            StateHasChanged();
        }

        private async Task RemoveUploadedFile()
        {
            _inputFileId = Guid.NewGuid().ToString();
            rateEstimateRequest.UploadRequest = new UploadRequest();
        }
    }
}

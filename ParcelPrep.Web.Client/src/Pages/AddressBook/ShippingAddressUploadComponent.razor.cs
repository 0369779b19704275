/*
 * Modal component for uploading a shipping address spreadsheet. LoadFiles checks a picked file's
 * size and extension and keeps an accepted file with a read stream over it. OnValidSubmit stamps
 * the form with the current user's id and client name from their claims, uploads stream, file and
 * form together, and closes the dialog on success or lists the messages on failure. AfterUpload
 * receives the result either way. A file must be accepted by LoadFiles before submitting does
 * anything beyond showing a prompt.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using ParcelPrep.Web.Client.Extensions;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Domain.Models;
using System.Net.Http.Headers;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Client.Pages.AddressBook
{
    [Authorize(Roles = "System Administrator,Financial User,Regular")]
    public partial class ShippingAddressUploadComponent
    {
        [Inject]
        private SessionStorageAccessor _sessionStorageAccessor { get; set; }

        [Inject]
        private IAuthorizationService _authorizationService { get; set; }

        [Inject]
        private ShippingAddressClient _shippingAddressClient { get; set; }

        [Inject]
        private IAuthenticationManager _authenticationManager { get; set; }

        [Inject]
        private NavigationManager _navigationManager { get; set; }

        [Parameter]
        public EventCallback<Result<bool>> AfterUpload { get; set; }

        [CascadingParameter]
        private DialogBase Dialog { get; set; }

        private bool _loading;
        private bool _submittingForm;
        private string _inputFileId;
        private string _fileToProcessMessage;
        private StreamContent? _current;
        private IBrowserFile? _currentFile;

        private ShippingAddressUpload _shippingAddressForm;

        private List<string> _errorMessages;

        public ShippingAddressUploadComponent()
        {
            _shippingAddressForm = new ShippingAddressUpload();
            _errorMessages = new List<string>();
        }

        private async Task OnValidSubmit()
        {
            // Errors from an earlier attempt are cleared before each try.
            _errorMessages = new List<string>();

            // Without an accepted file the method returns before setting _submittingForm, so the
            // form never enters the submitting state.
            if (_currentFile is null)
            {
                _fileToProcessMessage = "Please select a valid file";
                _inputFileId = Guid.NewGuid().ToString();
                return;
            }

            _submittingForm = true;

            var user = await _authenticationManager.CurrentUser();

            _shippingAddressForm.AddedBy = user.Claims.GetCurrentUserId();
            _shippingAddressForm.ClientName = user.Claims.GetCurrentUserClientName();

            var result = await _shippingAddressClient.UploadShippingAddressFileRequest(_current, _currentFile, _shippingAddressForm);

            if (result.Succeeded)
            {
                CloseModal();
            }
            else
            {
                _errorMessages = result.Messages;
            }

            // After every upload attempt the selection is cleared and _inputFileId gets a fresh
            // value, so another upload needs a new file pick.
            _inputFileId = Guid.NewGuid().ToString();
            _currentFile = null;
            _submittingForm = false;

            // AfterUpload fires on both success and failure, after the dialog may already be
            // closed.
            await AfterUpload.InvokeAsync(result);
        }

        /// <summary>
        /// Clears the file prompt and the error list but keeps any selected file.
        /// </summary>
        public void OnCloseModal()
        {
            _fileToProcessMessage = string.Empty;
            _errorMessages = new List<string>();
        }

        private void CloseModal()
        {
            Dialog?.CloseModal();
        }

        private void LoadFiles(InputFileChangeEventArgs e)
        {
            _loading = true;

            _fileToProcessMessage = string.Empty;
            var extension = Path.GetExtension(e.File.Name);

            // The limit is 1,024,000 bytes (1000 × 1024). A 1,500,000-byte file is rejected here.
            const long maxFileSize = 1024000;

            if (e.File.Size > maxFileSize)
            {
                _inputFileId = Guid.NewGuid().ToString();
                _fileToProcessMessage = "Uploaded file is too large, please try again with a smaller file";
            }
            else
            if (extension != ".xlsx")
            {
                _inputFileId = Guid.NewGuid().ToString();
                _fileToProcessMessage = "Please upload a valid file";
            }
            else
            {
                _currentFile = e.File;
                // OpenReadStream is given the same limit, so the read stays within the size
                // already checked above.
                _current = new(_currentFile.OpenReadStream(maxFileSize));
            }

            _loading = false;
            // Called explicitly because LoadFiles changes state shown in the markup.
            StateHasChanged();
        }
    }
}

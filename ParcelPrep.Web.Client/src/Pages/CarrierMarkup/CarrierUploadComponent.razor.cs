/*
 * Administrator-only dialog content that takes a carrier markup spreadsheet and sends it to the
 * server. LoadFiles runs when a file is picked: it checks the file is at most 1 MiB and ends in
 * .xlsx, then reads it into memory as an UploadRequest on the form model. OnValidSubmit then
 * checks that a named file is present, stamps it with the current user's id and uploads it through
 * CarrierMarkupClient. On success the browser fully reloads at the history page. On failure the
 * first server message is shown and the held file is cleared. A rejected or removed file also gets
 * a new GUID in _inputFileId.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared.Constants.Role;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Extensions;

namespace ParcelPrep.Web.Client.Pages.CarrierMarkup
{
    [Authorize(Roles = RoleConstants.AdministratorRole)]
    public partial class CarrierUploadComponent
    {
        [Inject]
        private CarrierMarkupClient _carrierMarkupClient { get; set; }
        [Inject]
        private NavigationManager _navigationManager { get; set; }
        [CascadingParameter]
        private ParcelPrep.Web.Client.Pages.Core.DialogBase Dialog { get; set; }
        [Inject] private SessionStorageAccessor _sessionStorageAccessor { get; set; }
        [Inject] private IAuthorizationService _authorizationService { get; set; }
        [Inject]
        private IAuthenticationManager _authenticationManager { get; set; }

        private CarrierMarkupVM carrierMarkupForm = new CarrierMarkupVM();

        /// <summary>
        /// Holds problems with file selection, kept apart from ErrorMessage, which holds the
        /// server's reply to a failed upload.
        /// </summary>
        private string FileToProcessMessage;
        public bool loading { get; set; }
        private string _inputFileId = Guid.NewGuid().ToString();
        public bool submittingForm { get; set; }

        private string ErrorMessage;

        private async Task OnValidSubmit()
        {
            ErrorMessage = string.Empty;

            // Catches both a file never picked and the empty UploadRequest left after a failure or
            // removal, since neither has a file name.
            if (carrierMarkupForm.CarrierMarkupFile == null || string.IsNullOrEmpty(carrierMarkupForm.CarrierMarkupFile.FileName))
            {
                FileToProcessMessage = $"Please select a valid file";
                this._inputFileId = Guid.NewGuid().ToString();
                return;
            }

            submittingForm = true;

            var currentUser = await _authenticationManager.CurrentUser();
            carrierMarkupForm.AddedBy = currentUser.Claims.GetCurrentUserId();

            var result = await _carrierMarkupClient.UploadCarrierMarkupFileRequest(carrierMarkupForm);

            if (result.Succeeded)
            {
                // forceLoad makes the browser fully reload at the history route rather than
                // navigate inside the running app.
                _navigationManager.NavigateTo("/carrierMarkups/history", forceLoad: true);
            }
            else
            {
                // Null when the failed result has no messages.
                ErrorMessage = result.Messages.FirstOrDefault();
                this._inputFileId = Guid.NewGuid().ToString();
                // An empty UploadRequest has no file name, so OnValidSubmit refuses it and the
                // markup hides the "Loaded file" line.
                carrierMarkupForm.CarrierMarkupFile = new ParcelPrep.Web.Domain.Models.UploadRequest();
            }

            // Only the failure path reaches this line with effect, because the success path has
            // already started a full page reload.
            submittingForm = false;
        }

        public async Task CloseModal()
        {
            Dialog?.CloseModal();
        }

        /// <summary>
        /// Blazor does not await an async void handler, so the StateHasChanged at the end is what
        /// re-renders the page after the read.
        /// </summary>
        private async void LoadFiles(InputFileChangeEventArgs e)
        {
            loading = true;
            FileToProcessMessage = string.Empty;
            var extension = Path.GetExtension(e.File.Name);
            // 1,048,576 bytes; a file of exactly that size passes, because the check below uses a
            // strict greater-than.
            var maxFileSize = 1024 * 1024;

            if (e.File.Size > maxFileSize)
            {
                _inputFileId = Guid.NewGuid().ToString();
                FileToProcessMessage = $"Uploaded file is too large, please try again with a smaller file";
            }
            else if (extension != ".xlsx")
            {
                this._inputFileId = Guid.NewGuid().ToString();
                FileToProcessMessage = $"Please upload a valid file";
            }
            else
            {
                var buffer = new byte[e.File.Size];
                // maxAllowedSize must be passed because the stream's default limit is lower than 1
                // MiB and reading a larger file would throw.
                using var stream = e.File.OpenReadStream(maxAllowedSize: maxFileSize);
                var totalRead = 0;
                // ReadAsync can return fewer bytes than asked for, so reads repeat until the
                // buffer is full. A return of 0 means the stream has ended, and any bytes not yet
                // filled stay zero.
                while (totalRead < buffer.Length)
                {
                    var read = await stream.ReadAsync(buffer.AsMemory(totalRead));
                    if (read == 0) break;
                    totalRead += read;
                }

                carrierMarkupForm.CarrierMarkupFile = new UploadRequest
                {
                    Data = buffer,
                    FileName = e.File.Name,
                    Extension = Path.GetExtension(e.File.Name)
                };
            }

            loading = false;
            StateHasChanged();
        }
        private async Task RemoveUploadedFile()
        {
            this._inputFileId = Guid.NewGuid().ToString();
            // An empty UploadRequest, like the one left after a failed upload, so OnValidSubmit
            // refuses to send until a new file is loaded.
            carrierMarkupForm.CarrierMarkupFile = new ParcelPrep.Web.Domain.Models.UploadRequest();
        }
    }
}

/*
 * Lets a System Administrator pick an .xlsx file, checks its size and extension, reads it into
 * memory and submits it with user and site details through the rates client, then navigates to the
 * rate management page for the id the server returns. LoadFiles fills
 * containerRateForm.FileToProcess, and OnValidSubmit reads it; a failed upload or
 * RemoveUploadedFile replaces it with an empty request. Changing _inputFileId rebuilds the file
 * input, which clears the browser's selection. Load must supply the current sub-client before
 * submitting, or the submit uploads nothing. The loading and submittingForm flags drive the badge
 * and the disabled state of the submit button.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DaldeZoCore.Common.Models;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Client.Extensions;
using ParcelPrep.Web.Client.Managers;
using Microsoft.AspNetCore.Authorization;


namespace ParcelPrep.Web.Client.Pages.Rates
{
    [Authorize(Roles = "System Administrator")]
    public class ContainerRateUploadComponent : ComponentBase
    {

        /// <summary>
        /// Used as the key of the InputFile in BuildRenderTree. Assigning a new GUID makes Blazor
        /// discard and recreate the control, which empties its selected file.
        /// </summary>
        string _inputFileId = Guid.NewGuid().ToString();

        private string FileToProcessMessage;
        /// <summary>
        /// Set only by Load. While it is null, OnValidSubmit skips the upload without showing any
        /// message.
        /// </summary>
        private ActiveGroupSearch _currentSubClient;
        private string ErrorMessage;
        [Inject] private RatesClient _rateClient { get; set; }
        [Inject] private NavigationManager _navigationManager { get; set; }
        [Inject] private SessionStorageAccessor _sessionStorageAccessor { get; set; }
        [Inject] private Microsoft.AspNetCore.Authorization.IAuthorizationService _authorizationService { get; set; }
        [Inject] private IAuthenticationManager _authenticationManager { get; set; }
        /// <summary>
        /// Cascaded from an enclosing dialog. CloseModal tolerates its absence through the
        /// null-conditional call.
        /// </summary>
        [CascadingParameter] private DialogBase Dialog { get; set; }

        public bool loading { get; set; } = false;
        public bool submittingForm { get; set; } = false;

        /// <summary>
        /// Form model bound to the EditForm. Its FileToProcess is replaced on each accepted file
        /// and reset to an empty UploadRequest after a failed upload or a removal.
        /// </summary>
        ContainerRateUpload containerRateForm = new ContainerRateUpload();

        // Submit the form
        async Task OnValidSubmit()
        {
            // Clears the previous server error so it does not linger over a new attempt.
            ErrorMessage = string.Empty;

            // FileToProcess is null only before any file has loaded. After a failed upload or a
            // removal it holds an empty UploadRequest, which has no file name.
            if (containerRateForm.FileToProcess == null || string.IsNullOrEmpty(containerRateForm.FileToProcess.FileName))
            {
                FileToProcessMessage = "Please select a valid file";
                _inputFileId = Guid.NewGuid().ToString();
                return;
            }
            else
            {    
                submittingForm = true;
                // With no sub-client loaded, submittingForm goes true and straight back to false,
                // and nothing is sent.
                if(_currentSubClient != null) { 

                    var user = await this._authenticationManager.CurrentUser();                 

                    // Stamps the upload type, the user id and client name from the current user's
                    // claims, and the site from the loaded sub-client.
                    containerRateForm.Type = "CONTAINERRATES";
                    containerRateForm.AddedBy = user.Claims.GetCurrentUserId();
                    containerRateForm.ClientName = user.Claims.GetCurrentUserClientName();
                    containerRateForm.SiteName = _currentSubClient.SiteName;

                    var response = await _rateClient.UploadContainerRates(containerRateForm);

                    if (response.Succeeded)
                    {
                        // response.Data becomes the last route segment, so a returned id of 42
                        // navigates to "rates/management/42" without a full page reload.
                        _navigationManager.NavigateTo($"rates/management/{response.Data}", false);
                    }
                    else
                    {
                        // Only the first server message is shown. If the list is empty,
                        // FirstOrDefault gives null and the error span renders empty.
                        ErrorMessage = response.Messages.FirstOrDefault(); 
                        // Resets both the input control and the stored file, so the user must
                        // choose the file again before retrying.
                        _inputFileId = Guid.NewGuid().ToString();
                        containerRateForm.FileToProcess = new UploadRequest();
                    }
                }
                
                // Also reached after a successful navigation, so the flag is cleared on every path
                // past the file check.
                submittingForm = false;
            }
        }

        //close modal
        public async Task CloseModal()
        {
            Dialog?.CloseModal();
        }

        /// <summary>
        /// Must run before submitting; it stores the sub-client whose SiteName is sent with the
        /// upload.
        /// </summary>
        public void Load(ActiveGroupSearch currentSubClient)
        {
            _currentSubClient = currentSubClient;
        }


        /// <summary>
        /// Being async void, this binds as an Action, so the event callback returns at the first
        /// await. The render that follows shows the loading badge, and the explicit StateHasChanged
        /// at the end renders the final state.
        /// </summary>
        private async void LoadFiles(InputFileChangeEventArgs e)
        {
            loading = true;

            FileToProcessMessage = string.Empty;
            // Path.GetExtension keeps the leading dot, for example "rates.xlsx" gives ".xlsx". The
            // comparison below is case-sensitive, so ".XLSX" is rejected.
            var extension = Path.GetExtension(e.File.Name);
            // Limit in bytes. The check is strictly greater-than, so a file of exactly 1024000
            // bytes passes; the same limit is given to OpenReadStream.
            long maxFileSize = 1024000;

            if (e.File.Size > maxFileSize)
            {
                //Reset Input file control
                _inputFileId = Guid.NewGuid().ToString();

                FileToProcessMessage = "Uploaded file is too large, please try again with a smaller file";
            }
            else if (extension != ".xlsx")
            {
                //Reset Input file control
                _inputFileId = Guid.NewGuid().ToString();
                // Neither rejection branch touches FileToProcess, so a previously accepted file
                // stays loaded and listed.
                FileToProcessMessage = "Please upload a valid file";
            }
            else
            {
                // The size is already bounded by maxFileSize here, so the buffer is at most
                // 1024000 bytes.
                byte[] buffers = new byte[e.File.Size];
                // A single ReadAsync may return fewer bytes than requested, so reading repeats
                // until the buffer is full or the stream ends.
                using var stream = e.File.OpenReadStream(maxAllowedSize: maxFileSize);
                int totalRead = 0;
                while (totalRead < buffers.Length)
                {
                    int read = await stream.ReadAsync(buffers, totalRead, buffers.Length - totalRead);
                    // If the stream ends early, the loop stops and the buffer keeps its full
                    // length with the unread tail left as zeros.
                    if (read == 0) break;
                    totalRead += read;
                }
                // Replaces any earlier file. The extension is recomputed from the same name, so it
                // equals the value already checked.
                containerRateForm.FileToProcess = new UploadRequest
                {
                    Data = buffers,
                    FileName = e.File.Name,
                    Extension = Path.GetExtension(e.File.Name)
                };
            }

            loading = false;
            StateHasChanged();
        }


        /// <summary>
        /// Bound to the Remove button. An empty UploadRequest has no FileName, so the loaded-file
        /// row disappears and a submit is refused.
        /// </summary>
        private async Task RemoveUploadedFile() {

            //Reset Input file control
            _inputFileId = Guid.NewGuid().ToString();
            containerRateForm.FileToProcess = new UploadRequest();
        }

        /// <summary>
        /// Builds the form by hand. Each sequence number is a fixed constant tied to its source
        /// position, which lets Blazor's diff match elements across renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h3>File Upload</h3>\r\n\r\n");

            builder.OpenComponent<EditForm>(1);
            builder.AddAttribute(2, "Model", containerRateForm);
            // Fires only after the EditContext validation of containerRateForm succeeds.
            builder.AddAttribute(3, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmit));
            builder.AddAttribute(4, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
            {
                // Error message row
                formBuilder.OpenElement(5, "div");
                formBuilder.AddAttribute(6, "class", "row mb-3");
                formBuilder.OpenElement(7, "span");
                formBuilder.AddAttribute(8, "class", "text-danger");
                formBuilder.AddContent(9, ErrorMessage);
                formBuilder.CloseElement();
                formBuilder.CloseElement();
                formBuilder.AddMarkupContent(10, "\r\n    ");

                // File selection row
                formBuilder.OpenElement(11, "div");
                formBuilder.AddAttribute(12, "class", "row mb-3");
                formBuilder.AddMarkupContent(13, "<label class=\"col-sm-4 col-form-label\">File To Process (xlsx):</label>\r\n        ");
                formBuilder.OpenElement(14, "div");
                formBuilder.AddAttribute(15, "class", "col-sm-8");

                formBuilder.OpenComponent<InputFile>(16);
                formBuilder.AddAttribute(17, "class", "form-control");
                formBuilder.AddAttribute(18, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, LoadFiles));
                // Keys the InputFile by _inputFileId, so a new id yields a fresh, empty control on
                // the next render.
                formBuilder.SetKey(_inputFileId);
                formBuilder.CloseComponent();

                // Uses the same test as OnValidSubmit, so this row shows exactly when a submit
                // would pass the file check.
                if (containerRateForm.FileToProcess != null && !string.IsNullOrEmpty(containerRateForm.FileToProcess.FileName))
                {
                    formBuilder.OpenElement(19, "p");
                    formBuilder.AddAttribute(20, "class", "pt-2");
                    formBuilder.OpenElement(21, "span");
                    formBuilder.AddAttribute(22, "class", "me-2");
                    formBuilder.AddMarkupContent(23, "<b>Loaded file: </b> ");
                    formBuilder.AddContent(24, containerRateForm.FileToProcess.FileName);
                    formBuilder.CloseElement();
                    formBuilder.AddMarkupContent(25, " \r\n                    ");
                    formBuilder.OpenElement(26, "button");
                    formBuilder.AddAttribute(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, RemoveUploadedFile));
                    formBuilder.AddAttribute(27, "type", "button");
                    formBuilder.AddAttribute(28, "class", "btn btn-danger text-white");
                    formBuilder.AddMarkupContent(29, "<span class=\"oi oi-trash me-2\"></span> Remove\r\n                    ");
                    formBuilder.CloseElement();
                    formBuilder.CloseElement();
                }

                formBuilder.OpenElement(30, "span");
                formBuilder.AddAttribute(31, "class", "text-danger");
                formBuilder.AddContent(32, FileToProcessMessage);
                // The badge renders inside the message span while LoadFiles is reading the file.
                if (loading)
                {
                    formBuilder.AddMarkupContent(33, "<span class=\"badge rounded-pill bg-warning text-dark\">loading file...</span>");
                }
                formBuilder.CloseElement();
                formBuilder.CloseElement();
                formBuilder.CloseElement();
                formBuilder.AddMarkupContent(34, "\r\n\r\n    ");

                // Action buttons
                formBuilder.OpenElement(35, "div");
                formBuilder.AddAttribute(36, "class", "d-flex justify-content-end");
                formBuilder.OpenElement(37, "button");
                formBuilder.AddAttribute(38, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseModal));
                formBuilder.AddAttribute(39, "type", "button");
                formBuilder.AddAttribute(40, "class", "btn btn-secondary me-4");
                formBuilder.AddContent(41, "Cancel");
                formBuilder.CloseElement();
                formBuilder.AddMarkupContent(42, "\r\n        ");
                formBuilder.OpenElement(43, "button");
                // The submit button is disabled while a file is being read or an upload is
                // running, so a second click cannot start another upload in the meantime.
                formBuilder.AddAttribute(44, "disabled", loading || submittingForm);
                formBuilder.AddAttribute(45, "type", "submit");
                formBuilder.AddAttribute(46, "class", "btn btn-primary text-nowrap");
                formBuilder.AddMarkupContent(47, "<span class=\"oi oi-plus me-2\"></span> ");
                formBuilder.AddContent(48, submittingForm ? "Loading..." : "Upload Container Rates");
                formBuilder.CloseElement();
                formBuilder.CloseElement();
            }));
            builder.CloseComponent();
        }
    }
}

/*
 * Lets a system administrator upload an .xlsx rate file for a client group, usually inside a
 * dialog. A Load overload is called first to set the target group and rate type. The file picker's
 * change handler checks the file's size and extension and reads its bytes into
 * rateForm.FileRequest. On submit, the form fills in the uploader and the client, sub-client and
 * site names, sends the request through RatesClient, and then either navigates to the new rate set
 * or shows the first error. The markup is built by hand in BuildRenderTree, and the flags loading
 * and submittingForm drive the busy states.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading.Tasks;
using DaldeZoCore.Common.Models;
using ParcelPrep.Web.Domain.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Authorization;
using ParcelPrep.Web.Client.Extensions;
using ParcelPrep.Web.Client.Managers;
using DaldeZoCore.ParcelPrepExtensions.Models;
using ParcelPrep.Web.Client.Pages.Core;
using DevExpress.Blazor;

namespace ParcelPrep.Web.Client.Pages.Rates
{
    [Authorize(Roles = "System Administrator")]
    public class RateUploadComponent : ComponentBase
    {
        [Inject]
        private RatesClient _rateClient { get; set; }
        [Inject]
        private NavigationManager _navigationManager { get; set; }
        [Inject]
        private SessionStorageAccessor _sessionStorageAccessor { get; set; } = default!;
        [Inject]
        private IAuthorizationService _authorizationService { get; set; } = default!;
        [Inject]
        private IAuthenticationManager _authenticationManager { get; set; } = default!;

        /// <summary>
        /// Used as the render key of the InputFile. Assigning a new GUID makes Blazor throw away
        /// and rebuild the picker, which clears the file the browser has selected.
        /// </summary>
        private string _inputFileId = Guid.NewGuid().ToString();
        public bool loading { get; set; } = false;
        public bool submittingForm { get; set; } = false;
        public string CurrentClientName { get; set; }
        public string CurrentType { get; set; }
        private string FileToProcessMessage;
        private StreamContent _current;
        private IBrowserFile _currentFile;
        private bool _isSystemRates;
        private ActiveGroupSearch _currentSubClient;
        RateUpload rateForm = new();
        private string ErrorMessage;

        [CascadingParameter]
        private DialogBase Dialog { get; set; }
        /// <summary>
        /// Runs only after EditForm validation passes. Without a Load call, _currentSubClient stays
        /// null, so nothing is sent and only the submitting flag is set and then cleared.
        /// </summary>
        private async Task OnValidSubmit()
        {

            ErrorMessage = string.Empty;

            if (rateForm.FileRequest is null || string.IsNullOrEmpty(rateForm.FileRequest.FileName))
            {
                // The picker is reset as well so the user starts again from an empty selection.
                FileToProcessMessage = "Please select a valid file";
                _inputFileId = Guid.NewGuid().ToString();
                return;
            }

            submittingForm = true;

            if (_currentSubClient is not null)
            {
                var currentUser = await _authenticationManager.CurrentUser();
                rateForm.AddedBy = currentUser.Claims.GetCurrentUserId();
                // CurrentClientName is set only by the ActiveGroupGlobal overload of Load, so the
                // GLOBAL branch can only follow that overload.
                if (CurrentClientName == "GLOBAL")
                {

                    rateForm.ClientName = "GLOBAL";
                    rateForm.SubClientName = "GLOBAL";
                    rateForm.SiteName = "GLOBAL";
                }
                else
                {

                    // A sub-client upload names no client, so the user's own client is taken.
                    rateForm.ClientName = CurrentClientName ?? currentUser.Claims.GetCurrentUserClientName();
                    rateForm.SubClientName = _currentSubClient.SubclientName;
                    rateForm.SiteName = _currentSubClient.SiteName;
                }


                // The request carries the file bytes already buffered by LoadFiles, plus the Type
                // chosen in Load.
                var result = await _rateClient.UploadRateFileRequest(rateForm);

                if (result.Succeeded)
                {
                    // The relative route takes result.Data as its id, so a returned id of 42 leads
                    // to rates/management/42.
                    _navigationManager.NavigateTo($"rates/management/{result.Data}");
                }
                else
                {
                    // FirstOrDefault gives null when the server sends no messages, and the error
                    // row is then left empty.
                    ErrorMessage = result.Messages.FirstOrDefault();
                    _inputFileId = Guid.NewGuid().ToString();
                    // Clearing the request hides the loaded-file row, so the user has to choose
                    // the file again before retrying.
                    rateForm.FileRequest = new UploadRequest();
                }
            }

            // This also runs after a successful NavigateTo, because that call does not end the
            // method.
            submittingForm = false;
        }


        public async Task CloseModal()
        {
            // The null-conditional makes this a no-op when the component is not hosted in a
            // DialogBase.
            Dialog?.CloseModal();

        }

        /// <summary>
        /// Used for a sub-client upload; IsSystemRates picks the group type and the submit button's caption.
        /// </summary>
        public void Load(ActiveGroupSearch currentSubClient, bool IsSystemRates)
        {
            _currentSubClient = currentSubClient;
            _isSystemRates = IsSystemRates;
            rateForm.Type = IsSystemRates ? "SYSTEMRATES" : "RATES";
        }
        /// <summary>
        /// Wraps the global group in an ActiveGroupSearch so that the null check in OnValidSubmit
        /// passes, and it keeps the rate type exactly as given. _isSystemRates is not touched, so
        /// the button caption keeps its earlier value.
        /// </summary>
        public void Load(ActiveGroupGlobal currentSubClient, string type)
        {
            _currentSubClient = new ActiveGroupSearch()
            {
                SiteName = currentSubClient.SiteName,
                SubclientDescription = currentSubClient.SubClientName

            };
            rateForm.ClientName = currentSubClient.ClientName;
            rateForm.Type = type;
            CurrentClientName = currentSubClient.ClientName;
        }

        /// <summary>
        /// This method is async void, so the EventCallback treats it as synchronous and re-renders
        /// before the read has finished. The StateHasChanged call at the end is what shows the
        /// final state.
        /// </summary>
        private async void LoadFiles(InputFileChangeEventArgs e)
        {
            loading = true;
            FileToProcessMessage = string.Empty;
            var extension = Path.GetExtension(e.File.Name);
            // 1024 * 1024 = 1,048,576 bytes. A file of 1,048,577 bytes takes the first branch.
            long maxFileSize = 1024 * 1024; //1mb


            // Checking the size here keeps OpenReadStream, which receives the same limit, from
            // rejecting the stream later.
            if (e.File.Size > maxFileSize)
            {
                _inputFileId = Guid.NewGuid().ToString();
                FileToProcessMessage = "Uploaded file is too large, please try again with a smaller file";
            }
            else if (extension != ".xlsx")
            {
                _inputFileId = Guid.NewGuid().ToString();
                FileToProcessMessage = "Please upload a valid file";
            }
            else
            {
                // The buffer is sized from the size the browser reports for the file.
                var buffer = new byte[e.File.Size];

                await using (var stream = e.File.OpenReadStream(maxFileSize))
                {
                    var totalRead = 0;
                    // ReadAsync may return fewer bytes than asked for, so the loop keeps reading
                    // until the buffer is full. If the stream ends early (a read returns 0), the
                    // rest of the buffer stays zero.
                    while (totalRead < buffer.Length)
                    {
                        var read = await stream.ReadAsync(buffer.AsMemory(totalRead));
                        if (read == 0)
                        {
                            break;
                        }
                        totalRead += read;
                    }
                }

                    rateForm.FileRequest = new UploadRequest() { Data = buffer, FileName = e.File.Name, Extension = Path.GetExtension(e.File.Name) };
            }




            loading = false;
            StateHasChanged();
        }

        private async Task RemoveUploadedFile()
        {
            _inputFileId = Guid.NewGuid().ToString();
            // An empty UploadRequest has no FileName, which hides the loaded-file row and makes
            // OnValidSubmit refuse to submit.
            rateForm.FileRequest = new UploadRequest();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<EditForm>(0);
            builder.AddAttribute(1, nameof(EditForm.Model), rateForm);
            builder.AddAttribute(2, nameof(EditForm.OnValidSubmit), EventCallback.Factory.Create<EditContext>(this, OnValidSubmit));
            // The EditContext passed in is ignored, and the whole form body comes from
            // RenderFormContent.
            builder.AddAttribute(3, nameof(EditForm.ChildContent), (RenderFragment<EditContext>)(context => new RenderFragment(RenderFormContent)));
            builder.CloseComponent();
        }

        /// <summary>
        /// The sequence numbers are fixed constants so Blazor's diff can match elements between
        /// renders. The conditional block uses its own range (30–39).
        /// </summary>
        private void RenderFormContent(RenderTreeBuilder builder)
        {
            // Error message row
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "row mb-3");
            builder.OpenElement(12, "span");
            builder.AddAttribute(13, "class", "text-danger");
            builder.AddContent(14, ErrorMessage);
            builder.CloseElement();
            builder.CloseElement();

            // File selection row
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "row mb-3");
            builder.AddMarkupContent(22, "<label class=\"col-sm-4 col-form-label\">File To Process (xlsx):</label>");
            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "col-sm-8");

            builder.OpenComponent<InputFile>(25);
            builder.AddAttribute(26, "class", "form-control");
            builder.AddAttribute(27, nameof(InputFile.OnChange), EventCallback.Factory.Create<InputFileChangeEventArgs>(this, LoadFiles));
            // The key must be set while the InputFile component is still open, so it applies to
            // that component.
            builder.SetKey(_inputFileId);
            builder.CloseComponent();

            // Shown only after LoadFiles has accepted a file, and hidden again after a reset.
            if (rateForm.FileRequest is not null && !string.IsNullOrEmpty(rateForm.FileRequest.FileName))
            {
                builder.OpenElement(30, "p");
                builder.AddAttribute(31, "class", "pt-2");
                builder.OpenElement(32, "span");
                builder.AddAttribute(33, "class", "me-2");
                builder.AddMarkupContent(34, "<b>Loaded file: </b> ");
                builder.AddContent(35, rateForm.FileRequest.FileName);
                builder.CloseElement();
                builder.OpenElement(36, "button");
                builder.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, RemoveUploadedFile));
                builder.AddAttribute(37, "type", "button");
                builder.AddAttribute(38, "class", "btn btn-danger text-white");
                builder.AddMarkupContent(39, "<span class=\"oi oi-trash me-2\"></span> Remove");
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(40, "span");
            builder.AddAttribute(41, "class", "text-danger");
            builder.AddContent(42, FileToProcessMessage);
            // The badge sits inside the message span, so it can appear next to a validation
            // message.
            if (loading)
            {
                builder.AddMarkupContent(43, "<span class=\"badge rounded-pill bg-warning text-dark\">loading file...</span>");
            }
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            // Action buttons
            builder.OpenElement(50, "div");
            builder.AddAttribute(51, "class", "d-flex justify-content-end");

            builder.OpenElement(52, "button");
            builder.AddAttribute(53, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseModal));
            builder.AddAttribute(54, "type", "button");
            builder.AddAttribute(55, "class", "btn btn-secondary me-4");
            builder.AddContent(56, "Cancel");
            builder.CloseElement();

            // The caption says "System Rates" only after the ActiveGroupSearch overload of Load is
            // called with true.
            var uploadText = submittingForm ? "Loading..." : "Upload " + (_isSystemRates ? "System Rates" : "Rates");

            builder.OpenElement(60, "button");
            // Disabling the button during a read or an upload blocks a submit while the buffer is
            // incomplete, and blocks a second request while one is pending.
            builder.AddAttribute(61, "disabled", loading || submittingForm);
            builder.AddAttribute(62, "type", "submit");
            builder.AddAttribute(63, "class", "btn btn-primary text-nowrap");
            builder.AddMarkupContent(64, "<span class=\"oi oi-plus me-2\"></span> ");
            builder.AddContent(65, uploadText);
            builder.CloseElement();

            builder.CloseElement();
        }
    }
}

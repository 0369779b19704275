/*
 * Edits one track notification configuration inside a dialog. LoadConfiguration fills the form
 * from a given configuration: site and subclient selections, checked categories and any stored
 * logo. OnFilesUploading reads a newly picked image into FileBytes. On a valid submit, the
 * subclients chosen here are checked against the client's other configurations. If any overlap,
 * _confirmConfigurationOverwrite asks first, and its submit event re-enters SaveConfiguration.
 * Otherwise the save runs at once. SaveConfiguration uploads the logo under a fresh GUID name,
 * saves the configuration, then removes the logo file it replaced.
 */
using DevExpress.Blazor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using ParcelPrep.Web.Client.Extensions;
using ParcelPrep.Web.Client.Internal;
using ParcelPrep.Web.Client.Managers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared;
using ParcelPrep.Web.Shared.Models;
using DaldeZoCore.Common.Utilities;

namespace ParcelPrep.Web.Client.Pages.TrackNotificationConfiguration
{
    [Authorize(Roles = $"{Roles.System_Administrator},{Roles.Regular},{Roles.NoFinancialInfo}")]
    [Route(ClientPages.TrackNotificationConfigurationEdit)]
    public partial class EditTrackNotificationConfiguration : ComponentBase
    {
        /// <summary>
        /// Confirmation dialog for overlapping subclients; its OnModalSubmit is wired to
        /// CompleteModalOverwrite in OnAfterRender.
        /// </summary>
        private DialogBase _confirmConfigurationOverwrite = new DialogBase();
        /// <summary>
        /// Cleared at the start of each submit and set when the logo upload or the save fails.
        /// </summary>
        private string ErrorMessage;

        /// <summary>
        /// Cascaded from the enclosing dialog; it is null-checked before each use, so the page also
        /// works without one.
        /// </summary>
        [CascadingParameter]
        DialogBase Dialog { get; set; }

        [Inject]
        protected NavigationManager _navigationManager { get; set; }

        [Inject]
        protected TrackNotificationConfigurationClient client { get; set; }

        [Inject]
        private SessionStorageAccessor _sessionStorageAccessor { get; set; }

        [Inject]
        protected ToastService _toastService { get; set; }
        /// <summary>
        /// LoadConfiguration replaces this with the caller's own object, so form edits change that
        /// instance directly.
        /// </summary>
        private TrackNotificationConfigurationVM configuration = new TrackNotificationConfigurationVM();

        private SubClientMultiSelectComponent subclientComponent = new SubClientMultiSelectComponent();

        private List<MultiSelectVM> _categories = new List<MultiSelectVM>();

        [Inject]
        private IAuthorizationService _authorizationService { get; set; }

        [Inject]
        private IAuthenticationManager _authenticationManager { get; set; }

        private bool UploadVisible { get; set; } = true;
        private bool UploadComplete { get; set; }
        private string FileType { get; set; }
        private int FileSize { get; set; }
        private int TotalBytesRead { get; set; }
        /// <summary>
        /// Holds either the downloaded stored logo or the bytes of a newly picked file; an empty
        /// array means no logo.
        /// </summary>
        private byte[] FileBytes { get; set; } = Array.Empty<byte>();

        private readonly List<string> AllowedFileExtensions = new List<string>
        {
            ".jpg", ".jpeg", ".png"
        };

        protected override void OnAfterRender(bool firstRender)
        {
            if (firstRender)
            {
                // Subscribing only on the first render attaches the handler once; each extra
                // subscription would run the save again for a single confirmation.
                _confirmConfigurationOverwrite.OnModalSubmit += CompleteModalOverwrite;
            }
        }

        private async Task OnValidSubmit()
        {
            ErrorMessage = string.Empty;

            var user = await _authenticationManager.CurrentUser();
            configuration.ClientName = user.Claims.GetCurrentUserClientName();

            configuration.SiteNames = subclientComponent.Search.SiteNames.ToList();
            configuration.SubClientNames = subclientComponent.Search.SubclientNames.ToList();

            // Fetches every configuration of the same client, so conflicts are found only within
            // that client.
            List<TrackNotificationConfigurationVM> configurations = (await client.GetTrackNotificationConfigurations(configuration.ClientName)).Data!;

            List<string> conflictedSubclients = new();
            // Collects subclients selected here that another configuration, with a different Id,
            // already names. For example, another configuration with {A,B} and this one with {B,C}
            // gives [B]. A name held by two other configurations is listed twice.
            foreach (var config in configurations)
            {
                if (config.Id != configuration.Id)
                {
                    foreach (var name in config.SubClientNames)
                    {
                        if (configuration.SubClientNames.Contains(name))
                        {
                            conflictedSubclients.Add(name);
                        }
                    }
                }
            }

            if (conflictedSubclients.Count > 0)
            {
                // The save is deferred here and happens only through CompleteModalOverwrite when
                // the dialog is confirmed.
                _confirmConfigurationOverwrite.SetDialogState(DialogType.Confirm, "Are you sure you want to overwrite the track notification configuration for these subclients " + string.Join(',', conflictedSubclients) + "?");
                await _confirmConfigurationOverwrite.ShowModal();
            }
            else
                await SaveConfiguration();
        }

        private async Task SaveConfiguration()
        {
            configuration.CategoryNames = _categories.Where(x => x.IsChecked).Select(x => x.Value).ToList();

            // The extension comes from the MIME type, e.g. "image/png" gives "png".
            string fileExtension = (FileBytes.Length > 1 ? GetImageExtensionFromMimeType(FileType!) : string.Empty);
            // A new GUID is made on every save that has logo bytes. The name therefore always
            // differs from the previous one, and the logo is uploaded again even when it was only
            // downloaded unchanged.
            string uniqueFileName = FileBytes.Length > 1 ? Guid.NewGuid().ToString() ?? "" : string.Empty;

            string previousLogoFileName = configuration.LogoFileName;
            configuration.LogoFileName = uniqueFileName + "." + fileExtension;
            if (previousLogoFileName != configuration.LogoFileName)
            {
                if (uniqueFileName.HasValue())
                {
                    var uploadResult = await client!.UploadTrackingNotificationLogo(new UploadRequest()
                    {
                        Data = FileBytes,
                        Extension = fileExtension,
                        FileName = uniqueFileName
                    });
                    // On upload failure the method returns before saving, so the stored
                    // configuration keeps pointing at its previous logo.
                    if (!uploadResult.Succeeded)
                    {
                        ErrorMessage = "The tracking notification logo could not be saved.";
                        return;
                    }
                }
            }

            var result = await client!.SaveTrackNotificationConfiguration(configuration);

            if (result.Succeeded)
            {
                // The old logo is removed only once the configuration no longer names it.
                if (previousLogoFileName.HasValue() && previousLogoFileName != configuration.LogoFileName)
                {
                    await client!.RemoveTrackingNotificationLogo(previousLogoFileName);
                }
                _toastService.ShowToast("The track notification configuration information has been saved", ToastLevel.Success);
                // Tells the hosting dialog the edit finished; skipped when no dialog is cascaded.
                Dialog?.SubmitModal();
            }
            else if (result.Messages.Count > 0)
            {
                // Only the first server message is shown.
                ErrorMessage = $"The track notification configuration information could not be saved: {result.Messages.First()}.";
            }
            else
            {
                ErrorMessage = "The track notification configuration information could not be saved.";
            }
        }

        /// <summary>
        /// Clearing FileBytes means the next save creates no GUID and uploads nothing.
        /// </summary>
        private void RemoveCustomImage()
        {
            UploadComplete = false;
            TotalBytesRead = 0;
            FileBytes = Array.Empty<byte>();
            StateHasChanged();
        }

        /// <summary>
        /// For example, "image/jpeg" gives "jpeg"; a string without a slash gives an empty
        /// extension.
        /// </summary>
        private string GetImageExtensionFromMimeType(string mimeType)
        {
            var parts = mimeType.Split('/');
            return parts.Length > 1 ? parts[1] : string.Empty;
        }

        /// <summary>
        /// Takes the last dot-separated segment, e.g. "a.b.png" gives "png"; a name without a dot
        /// gives an empty string.
        /// </summary>
        private string GetImageExtensionFromFileName(string fileName)
        {
            var parts = fileName.Split(".");
            return parts.Length > 1 ? parts[parts.Length - 1] : string.Empty;
        }

        /// <summary>
        /// This is async void because it is an event handler, so exceptions are caught here rather
        /// than lost. InvokeAsync marshals the re-render onto the renderer's context.
        /// </summary>
        private async void CompleteModalOverwrite()
        {
            //Re-performing entire save operation a second time because this is not called from an OnSubmitEvent, causing values in the form to hit their annotations on submit and invalidate the save
            try
            {
                await SaveConfiguration();
            }
            catch (Exception)
            {
                ErrorMessage = "The track notification configuration information could not be saved.";
            }
            await InvokeAsync(StateHasChanged);
        }

        private void CloseModal()
        {
            //Let me close the modal
            if (Dialog != null)
                Dialog.CloseModal();
        }

        /// <summary>
        /// The site and subclient lists are copied, so changing the selection does not alter the
        /// configuration's lists before submit copies them back.
        /// </summary>
        public async Task LoadConfiguration(TrackNotificationConfigurationVM trackNotificationConfiguration)
        {
            configuration = trackNotificationConfiguration;
            subclientComponent.Search.SiteNames = new List<string>(configuration.SiteNames);
            subclientComponent.Search.SubclientNames = new List<string>(configuration.SubClientNames);

            _categories = (await client.GetTrackNotificationCategories()).Data;
            // Pre-checks each category the configuration already names.
            _categories.ForEach(x => x.IsChecked = configuration.CategoryNames.Contains(x.Value));
            // A logo shown for an earlier configuration is cleared, so it is not carried into this one.
            RemoveCustomImage();
            if (trackNotificationConfiguration.LogoFileName.HasValue())
            {
                var result = (await client.DownloadTrackingNotificationLogo(trackNotificationConfiguration.LogoFileName));
                // A failed download leaves no logo shown. FileType is rebuilt from the stored
                // name, e.g. "x.png" becomes "image/png", so SaveConfiguration can derive "png"
                // again.
                FileBytes = result.Succeeded ? result.Data! : Array.Empty<byte>();
                if (FileBytes.Length > 0)
                {
                    UploadComplete = true;
                    FileType = "image/" + GetImageExtensionFromFileName(trackNotificationConfiguration.LogoFileName);
                }
            }
            StateHasChanged();
        }

        /// <summary>
        /// Only the first selected file is read.
        /// </summary>
        private async Task OnFilesUploading(FilesUploadingEventArgs args)
        {
            Console.WriteLine($"OnFilesUploading {DateTime.UtcNow}");
            UploadComplete = false;

            IFileInputSelectedFile file = args.Files[0];
            // The size is cast to int because it sizes the byte buffer and the read counts.
            FileSize = (int)file.Size;

            FileBytes = new byte[FileSize];
            FileType = file.Type;
            var stream = file.OpenReadStream(file.Size);
            TotalBytesRead = 0;

            try
            {
                int bytesRead;
                // Each read fills the buffer from TotalBytesRead onward. The requested count
                // reaches zero once the buffer is full, and ReadAsync then returns 0, ending the
                // loop. A re-render after each chunk shows the progress.
                while ((bytesRead = await stream.ReadAsync(FileBytes, TotalBytesRead, FileSize - TotalBytesRead)) != 0)
                {
                    TotalBytesRead += bytesRead;
                    await InvokeAsync(StateHasChanged);
                }
            }
            finally
            {
                // The stream is closed even if a read throws; in that case UploadComplete stays
                // false.
                stream.Close();
            }
            UploadComplete = true;
            StateHasChanged();
        }
    }
}

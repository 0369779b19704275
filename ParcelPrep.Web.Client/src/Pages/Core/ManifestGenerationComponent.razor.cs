/*
 * Renders a "Generate Manifest" button that, after a confirmation dialog, asks the web job service
 * to queue an EVS manifest for one site. Whether the button is enabled comes from the time since
 * the site's last completed EVS manifest. That check runs on each parameter set and then on a
 * timer, so the parent's EnableManifestGeneration value is overwritten. The dialog's submit event
 * is wired after first render, once the reference capture has set _confirmation, and runs
 * QueueManifestGeneration. Before queueing, that method checks a per-site time in session storage,
 * whether the site has an EVS web job, and the package count; it shows a toast for each outcome
 * and raises ManifestQueued on success.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using ParcelPrep.Web.Client.Extensions;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Shared;
using System.Net;
using DaldeZoCore.Common.Utilities;

namespace ParcelPrep.Web.Client.Pages.Core;

/// <summary>
/// A razor component to queue manifest generation in the background.
/// </summary>
[Authorize(Roles = "System Administrator,Financial User,Regular")]
public class ManifestGenerationComponent : ComponentBase, IDisposable
{
    [Inject] private SessionStorageAccessor _sessionStorageAccessor { get; set; } = default!;
    [Inject] private IAuthorizationService _authorizationService { get; set; } = default!;
    [Inject] private IAuthenticationManager _authenticationManager { get; set; } = default!;
    [Parameter] public string SiteName { get; set; } = string.Empty;
    /// <summary>
    /// This one duration gates both the enablement check and the session-storage guard applied on
    /// submit.
    /// </summary>
    [Parameter] public TimeSpan DurationBeforeEnableManifestGeneration { get; set; } = TimeSpan.FromMinutes(30);
    /// <summary>
    /// Replaced by the computed result on each parameter set and timer tick, so a value passed by
    /// the parent does not persist.
    /// </summary>
    [Parameter] public bool EnableManifestGeneration { get; set; } = true;
    [Parameter] public TimeSpan DurationBetweenCheckLastManifestGeneration { get; set; } = TimeSpan.FromMinutes(5);
    [Parameter] public TimeSpan DurationBeforeFirstCheckLastManifestGeneration { get; set; } = TimeSpan.Zero;
    [Parameter] public EventCallback ManifestQueued { get; set; }
    [Inject] protected WebJobClient webJobClient { get; set; } = default!;
    [Inject] protected SiteManager siteClient { get; set; } = default!;
    [Inject] protected PackageManager packageManager { get; set; } = default!;
    [Inject] public ToastService toastService { get; set; } = default!;

    /// <summary>
    /// Placeholder instance; the reference capture in BuildRenderTree replaces it with the rendered
    /// dialog.
    /// </summary>
    private DialogBase _confirmation = new();
    private Timer? _timer;

    protected override async Task OnInitializedAsync()
    {
        // Called here so the button state is computed before the timer starts; the framework also
        // calls OnParametersSetAsync after initialization, so the check runs again then.
        await OnParametersSetAsync();
        // The timer re-checks the last manifest time every
        // DurationBetweenCheckLastManifestGeneration, starting after
        // DurationBeforeFirstCheckLastManifestGeneration (zero by default, so it fires at once).
        // A reference is kept so the timer is disposed with the component.
        _timer = new Timer(async (_) =>
        {
            try
            {
                // HasValue short-circuits, so no request is made for an empty site name;
                // StateHasChanged then repaints the button with the new state.
                EnableManifestGeneration = StringUtility.HasValue(SiteName) && await ShouldEnableManifestGeneration();
                StateHasChanged();
            }
            catch (Exception)
            {
                // A failed check keeps the current state until the next one.
            }
        }, null, DurationBeforeFirstCheckLastManifestGeneration, DurationBetweenCheckLastManifestGeneration);
    }

    public void Dispose()
    {
        _timer?.Dispose();
    }

    protected override void OnAfterRender(bool firstRender)
    {
        if (firstRender)
        {
            // Subscribes only on first render because _confirmation holds the rendered dialog only
            // after the reference capture has run; subscribing earlier would attach to the
            // placeholder instance.
            _confirmation.OnModalSubmit += QueueManifestGeneration;
        }
    }

    protected override async Task OnParametersSetAsync()
    {
        EnableManifestGeneration = await ShouldEnableManifestGeneration();
        await base.OnParametersSetAsync();
    }

    private async Task<bool> ShouldEnableManifestGeneration()
    {
        var lastCreatedDate = await webJobClient.GetLastCreateDateForCompletedEvsManifest(SiteName);
        var timeSinceLastManifestGeneration = DateTime.UtcNow.Subtract(lastCreatedDate);
        // Strictly greater: with the 30-minute default, a manifest 20 minutes ago keeps the button
        // disabled, 45 minutes enables it, and exactly 30 stays disabled.
        var areBeforeEnableDurationPassed = timeSinceLastManifestGeneration > DurationBeforeEnableManifestGeneration;
        return StringUtility.HasValue(SiteName) && areBeforeEnableDurationPassed;
    }

    private async Task ShowConfirmation()
    {
        await _confirmation.ShowModal();
    }

    /// <summary>
    /// Declared async void to match the OnModalSubmit handler, so the whole body sits in a
    /// try/catch and any failure resets the button to enabled with an error toast.
    /// </summary>
    private async void QueueManifestGeneration()
    {
        try
        {
        var shouldQueueManifest = true;

        // If the key is missing or unparsable, TryParse leaves DateTime.MinValue, making the
        // elapsed time huge so the guard below passes.
        _ = DateTime.TryParse(await _sessionStorageAccessor.GetValueAsync<string>($"{"LASTMANIFESTTIME"}-{SiteName}"),
            out var lastManifestGeneration);

        var now = DateTime.UtcNow;
        // Example: a stored time 10 minutes ago against 30 minutes gives 10 < 30, so the request
        // is refused and the button disabled; at exactly 30 minutes it proceeds.
        if (now.Subtract(lastManifestGeneration) < DurationBeforeEnableManifestGeneration)
        {
            toastService.ShowError($"Last manifest generation occurred at {lastManifestGeneration}. Skipping manifest generation.");
            EnableManifestGeneration = false;
            shouldQueueManifest = false;
        }

        if (shouldQueueManifest && !await WebJobExistsForSite(SiteName))
        {
            toastService.ShowError($"An EVS web job does not exist for site {SiteName}");
            EnableManifestGeneration = true;
            shouldQueueManifest = false;

        }

        var estimatedPackageCount = await GetEstimatedPackageCount(SiteName);
        if (shouldQueueManifest && estimatedPackageCount == 0)
        {
            toastService.ShowToast($"No packages available to manifest for site {SiteName}", ToastLevel.Info);
            EnableManifestGeneration = true;
            shouldQueueManifest = false;
        }

        if (shouldQueueManifest)
        {
            var nowDate = DateTime.UtcNow;
            // This stored time is what the session guard above reads on the next submit for this
            // site.
            await _sessionStorageAccessor.SetValueAsync($"{"LASTMANIFESTTIME"}-{SiteName}", nowDate.ToString());
            // The user ID falls back to "SYSTEM_UI" when the claims yield none; the date sent is
            // the site's local calendar date.
            var result = await webJobClient.QueueManifestGeneration(SiteName, (await _authenticationManager.CurrentUser()).Claims.GetCurrentUserId() ?? "SYSTEM_UI",
                (await siteClient.GetSiteLocalTime(SiteName)).Date);
            // Only HTTP 200 counts as success; any other status re-enables the button so the user
            // can retry.
            if (result.StatusCode == HttpStatusCode.OK)
            {
                toastService.ShowSuccess($"Manifest generation for {SiteName} queued with an estimated package count of {estimatedPackageCount}.");
                EnableManifestGeneration = false;
                await ManifestQueued.InvokeAsync();
            }
            else
            {
                toastService.ShowError($"Failed to queue manifest generation for {SiteName}");
                EnableManifestGeneration = true;
            }
        }

        // A single re-render after all branches shows whichever button state was set above.
        StateHasChanged();
        }
        catch (Exception)
        {
            toastService.ShowError($"Failed to queue manifest generation for {SiteName}");
            EnableManifestGeneration = true;
            StateHasChanged();
        }
    }

    /// <summary>
    /// Returns false without a call when the name is empty; the job type checked is "EVS".
    /// </summary>
    private async Task<bool> WebJobExistsForSite(string siteName) =>
        StringUtility.HasValue(siteName) && await webJobClient.WebJobExistsForSite(siteName, "EVS");

    private async Task<int> GetEstimatedPackageCount(string siteName)
    {
        var siteLocalDate = (await siteClient.GetSiteLocalTime(SiteName)).Date;
        await siteClient.GetSiteLocalTimeStartOfDayInUtc(SiteName, siteLocalDate);
        await siteClient.GetSiteLocalTimeEndOfDayInUtc(SiteName, siteLocalDate);
        // The returned value is the EVS package count for SiteName, which is also quoted in the
        // success toast.
        return await packageManager.GetPackageCountForEvs(SiteName);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "text-nowrap");
        builder.OpenElement(2, "button");
        // Bound to the negation, so a false EnableManifestGeneration greys out the button.
        builder.AddAttribute(3, "disabled", !EnableManifestGeneration);
        // Clicking only opens the dialog; queueing happens on its submit event.
        builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowConfirmation));
        builder.AddAttribute(5, "class", "btn btn-primary text-nowrap");
        builder.AddMarkupContent(6, "\r\n        Generate Manifest\r\n    ");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(7, "\r\n\r\n\r\n");
        builder.OpenComponent<DialogBase>(8);
        builder.AddAttribute(9, "DeclineButtonText", "Cancel");
        builder.AddAttribute(10, "DialogType", DialogType.Confirmation);
        builder.AddAttribute(11, "ConfirmButtonText", "Submit");
        builder.AddAttribute(12, "HeaderText", "Are you sure?");
        builder.AddAttribute(13, "BodyText", "Are you sure you are ready to submit the manifest? This process cannot be executed again for at least 30 minutes.");
        // Stores the rendered dialog, which ShowConfirmation and the submit subscription in
        // OnAfterRender both rely on.
        builder.AddComponentReferenceCapture(14, value => _confirmation = (DialogBase)value);
        builder.CloseComponent();
    }
}

/*
 * Keeps the event list for one import package group, fetched through the injected client when a
 * load is requested and set back to null by Clear.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

using ParcelPrep.Web.Domain.Models;

namespace ParcelPrep.Web.Client.Pages.PackageGroup
{
    public partial class PackageGroupEvents
    {
        [Inject]
        private PackageGroupClient PackageGroupClient { get; set; } = null!;

        private List<ImportPackageGroupEventsVM> events = null!;

        public async Task LoadPackageGroupEvents(int importPackageGroupId)
        {
            events = (await PackageGroupClient.GetGroupEvents(importPackageGroupId)).Data!;
            // Needed because a caller outside the component's own event handlers does not trigger
            // a Blazor re-render by itself.
            StateHasChanged();
        }

        public async Task Clear()
        {
            events = null!;
        }
    }
}

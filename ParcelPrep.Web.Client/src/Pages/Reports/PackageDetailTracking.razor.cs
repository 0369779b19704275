/*
 * Loads the given package's tracking events once, when the component initializes, by passing the
 * Package parameter's Id to the injected PackageManager and keeping the result's Data for the
 * detail grid.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Domain.Models;

namespace ParcelPrep.Web.Client.Pages.Reports
{
    public partial class PackageDetailTracking
    {
        [Inject]
        protected PackageManager packageManager { get; set; }

        [Parameter]
        public bool KeyboardNavigationEnabled { get; set; }
        [Parameter]
        public PackageDetailVM Package { get; set; }

        private List<PackageDetailEventsVM> DetailGridData { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Package must already be set by the parent, because a null Package throws here.
            DetailGridData = (await packageManager.GetPackageDetailTracking(this.Package.Id)).Data;
        }
    }
}

/*
 * A Sync button that asks the server to sync PSV invoices for the given sub-client. A timer polls
 * the server for the invoice sync status and shows progress beside the button. Both the click
 * handler and the timer callback write to syncDisabled and syncDisplay, which BuildRenderTree
 * reads. The timer starts in OnInitializedAsync and stops when the component is disposed.
 */
using System;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Domain.Models.OrderIntegrations;
using System.Threading;
using System.Threading.Tasks;
using DaldeZoCore.Common.Utilities;

namespace ParcelPrep.Web.Client.Pages.OrderManage
{
    public class PsvSyncButtonComponent : ComponentBase, IDisposable
    {
        [Inject] OrderIntegrationsClient orderIntegrationsClient { get; set; }
        [Inject] SessionStorageAccessor _sessionStorageAccessor { get; set; }
        [Inject] IAuthorizationService _authorizationService { get; set; }
        [Inject] IAuthenticationManager _authenticationManager { get; set; }
        [Parameter]
        public string SubClientName { get; set; }
        private Timer timer { get; set; }
        /// <summary>
        /// Set true while a manual sync is pending or the last status is not completed. It disables
        /// the button.
        /// </summary>
        private bool syncDisabled { get; set; }
        /// <summary>
        /// Progress text beside the button. It is empty while idle.
        /// </summary>
        private string syncDisplay { get; set; } = string.Empty;
        protected override async Task OnInitializedAsync()
        {
            // The callback runs on a thread-pool thread every 3000 ms, starting at once (due time
            // 0); the component disposes the timer when it is removed, so polling stops once the
            // component leaves the page.
            timer = new Timer(async (_) =>
            {
                await GetSyncStatus();
                // The timer callback is not a Blazor event, so the component has to request the
                // re-render itself.
                StateHasChanged();
            }, null, 0, 3000);
            await base.OnInitializedAsync();
        }

        public void Dispose()
        {
            // The null check covers disposal before initialization has created the timer.
            timer?.Dispose();
        }

        private async Task TriggerPsvSyncInvoices()
        {
            var result = await orderIntegrationsClient.SyncPsvInvoices(SubClientName);
            // The status is used only when the call succeeded and the payload reports success.
            // Otherwise the state is left as it was.
            var mResult = result.Succeeded && result.Data.IsSuccessful ? result.Data.PsvSyncStatusVM : null;
            if(mResult != null)
            {
                // This disables the button at once after the request. The next poll then brings in
                // the full status and progress text.
                syncDisabled = mResult.ManualSyncRequested;
            }
        }

        private async Task GetSyncStatus()
        {
            // With no sub-client name the poll returns early and leaves the button state and text
            // as they were.
            if (StringUtility.HasNoValue(SubClientName)) return;
            var resp = await orderIntegrationsClient.GetSyncStatusForSubClientAndType(new PsvSyncStatusRequest
            {
                SubClientName = SubClientName,
                SyncType = "Invoice"
            });
            if (resp.Succeeded)
            {
                var syncStatus = resp.Succeeded && resp.Data.IsSuccessful ? resp.Data.PsvSyncStatusVM : new PsvSyncStatusVM();
                // The button is enabled only when no manual sync is requested and Status is
                // exactly "SYNC_COMPLETED".
                syncDisabled = syncStatus.ManualSyncRequested || syncStatus.Status != "SYNC_COMPLETED";
                syncDisplay = syncDisabled ? "Sync In Progress" : string.Empty;
                if (syncDisabled)
                {
                    // For example, 40 processed of 100 gives "Sync In Progress: Processed 40 of
                    // 100 Records".
                    syncDisplay += $": Processed {syncStatus.ProcessedRecords} of {syncStatus.TotalRecords} Records";
                }
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "button");
            // A false value makes Blazor leave out the disabled attribute entirely.
            builder.AddAttribute(1, "disabled", syncDisabled);
            builder.AddAttribute(2, "type", "submit");
            // Because the callback targets this component, it re-renders once the sync request
            // completes.
            builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await TriggerPsvSyncInvoices()));
            builder.AddAttribute(4, "class", "btn btn-primary");
            builder.AddMarkupContent(5, "<span class=\"oi oi-loop-circular me-2\"></span>\r\n    ");
            builder.AddContent(6, "Sync");
            builder.CloseElement();
            builder.AddMarkupContent(7, "\r\n");
            builder.OpenElement(8, "span");
            builder.AddAttribute(9, "class", "ps-2");
            builder.AddContent(10, syncDisplay);
            builder.CloseElement();
        }
    }
}

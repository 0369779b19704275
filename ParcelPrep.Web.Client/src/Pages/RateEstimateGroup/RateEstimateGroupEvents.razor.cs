/*
 * Shows the events of one rate estimate group in a DevExpress grid. A parent calls
 * LoadRateEstimateGroupEvents with a group id, which fetches the events through the rate estimate
 * client, stores them and asks for a re-render. Clear swaps in an empty list without re-rendering.
 * BuildRenderTree shows a loading message while the list is null; otherwise it shows a grid whose
 * three columns are built by AddColumn.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ParcelPrep.Web.Client.Managers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using ParcelPrep.Web.Domain.Models;
using Microsoft.AspNetCore.Components.Rendering;
using DevExpress.Blazor;


namespace ParcelPrep.Web.Client.Pages.RateEstimateGroup
{
    public class RateEstimateGroupEvents : ComponentBase
    {
        #region Injecting
        
        private List<RateEstimateEventsVM> events = new List<RateEstimateEventsVM>();

        [Inject] RateEstimateClient rateEstimateClient { get; set; }

        [Inject] SessionStorageAccessor _sessionStorageAccessor { get; set; }

        [Inject] IAuthorizationService _authorizationService { get; set; }

        [Inject] IAuthenticationManager _authenticationManager { get; set; }

        #endregion
        
        public async Task LoadRateEstimateGroupEvents(int fkRateEstimateGroupId)
        {
            // The response's Data replaces the list; if it is null, the next render shows the
            // loading text instead of the grid.
            events = (await rateEstimateClient.ViewRateEstimateGroupEvents(fkRateEstimateGroupId)).Data;
            // Queues a render so the grid picks up the new list.
            this.StateHasChanged();
        }

        public async Task Clear()
        {
            // There is no StateHasChanged here, so the grid keeps its old rows until something
            // else triggers a render.
            events = new List<RateEstimateEventsVM>();
        }
        override protected void BuildRenderTree(RenderTreeBuilder __builder)
        {
            if (events == null)
            {
                __builder.AddMarkupContent(18, "<p>Loading...</p>");
                return;
            }

            RenderFragment columns = columnBuilder =>
            {
                // Each AddColumn call uses sequence numbers sequence through sequence+4, so the
                // starts 3, 8 and 13 keep the ranges apart: Message uses 3–7 and Status uses 8–12.
                AddColumn(columnBuilder, 3, "Message", "Message", null);
                AddColumn(columnBuilder, 8, "Status", "Status", null);
                AddColumn(columnBuilder, 13, "LocalCreatedDate", "Created Date", "{0:MM/dd/yyyy hh:mm tt}");
            };

            __builder.OpenComponent<DxGrid>(0);
            __builder.AddAttribute(1, "Data", events);
            __builder.AddAttribute(2, "Columns", columns);
            __builder.CloseComponent();
        }

        private static void AddColumn(RenderTreeBuilder builder, int sequence, string fieldName, string caption, string displayFormat)
        {
            builder.OpenComponent<DxGridDataColumn>(sequence);
            builder.AddAttribute(sequence + 1, "FieldName", fieldName);
            // When no format is given, sequence+2 is simply left unused, so Caption and MinWidth
            // keep the same sequence numbers.
            if (displayFormat != null)
            {
                builder.AddAttribute(sequence + 2, "DisplayFormat", displayFormat);
            }
            builder.AddAttribute(sequence + 3, "Caption", caption);
            builder.AddAttribute(sequence + 4, "MinWidth", 100);
            builder.CloseComponent();
        }
    }
}

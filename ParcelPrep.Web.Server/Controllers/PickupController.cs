/*
 * Serves carrier pickups over HTTP for authorized callers, passing each request to the pickup
 * processor. The grid reads through a reports database context that is opened for each request,
 * and DevExtreme load options shape the result. Viewing takes the sub-client and site from the
 * caller's claims. Scheduling first calls the processor. Only when that succeeds, and a sub-client
 * is found for the request's consolidation facility, does it write a Pickup row with an OPEN
 * event, so later grid and view reads can find it. Cancelling passes straight through.
 */
using DaldeZoCore.Common.Utilities;
using DevExtreme.AspNet.Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models.Pickups;
using ParcelPrep.Web.Shared.Utility;

namespace ParcelPrep.Web.Server.Controllers
{
    /// <summary>
    /// Carrier pickups: the grid, one pickup with its events, schedule and cancel.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("Pickup/[action]")]
    public class PickupController : ControllerBase
    {
        private readonly IPickupProcessor pickupProcessor;
        private readonly IPickupRepository pickupRepository;
        /// <summary>
        /// Makes a new reports context on each call, so no context is shared between requests;
        /// GetPickups disposes the one it creates.
        /// </summary>
        private readonly IReportsDbContextFactory reportsDbContextFactory;
        private readonly ISubClientRepository subClientRepository;

        public PickupController(IPickupProcessor pickupProcessor, IPickupRepository pickupRepository, IReportsDbContextFactory reportsDbContextFactory, ISubClientRepository subClientRepository)
        {
            this.pickupProcessor = pickupProcessor;
            this.pickupRepository = pickupRepository;
            this.reportsDbContextFactory = reportsDbContextFactory;
            this.subClientRepository = subClientRepository;
        }

        [HttpGet]
        public async Task<IActionResult> GetPickups(string subClientName, DataSourceLoadOptions loadOptions)
        {
            // Disposed when the method returns, which is after LoadAsync has been awaited, so the
            // grid's load options are applied while the context is still open.
            using var context = this.reportsDbContextFactory.CreateDbContext();
            // DataSourceLoader applies the grid's filtering, sorting, grouping and paging to what
            // the processor returns for the given sub-client name.
            return this.Ok(await DataSourceLoader.LoadAsync(await this.pickupProcessor.GetPickups(context, subClientName), loadOptions));
        }

        /// <summary>
        /// The pickup is looked up within the caller's own sub-client and site.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> ViewPickup(int id)
        {
            // Only the id comes from the query string; both names are read from the signed-in
            // user's claims through the extension helpers.
            return this.Ok((object)await this.pickupProcessor.ViewPickup(id, this.User.Claims.GetSubClientName(), this.User.Claims.GetSiteName()));
        }

        /// <summary>
        /// The package API answers with the confirmation number only, so the scheduled pickup is
        /// recorded here, in the sub-client's local time, for the grid and the view to find.
        /// </summary>
        [HttpPost]
        public async Task<SchedulePickupResponse> SchedulePickup(SchedulePickupRequest request)
        {
            var response = await this.pickupProcessor.SchedulePickup(request);
            // The lookup runs even when scheduling failed; its result is only used inside the
            // branch below.
            var subClient = await this.subClientRepository.GetCurrentSubClient(request.ClientConsolidationFacility);
            // Nothing is stored unless the response reports success and the sub-client has a
            // positive Id; in every case the response is returned unchanged.
            if (response?.IsSuccessful == true && subClient.Id > 0)
            {
                var info = request.PickupDateInfo;
                // PickupDate is nullable and .Value is read without a check; .Date drops any time
                // part, so the clock times below start from midnight.
                var date = info.PickupDate.Value.Date;
                // For example, a PickupReadyTime of "09:30" gives 9 h 30 min past midnight of the
                // pickup day. A string TimeSpan.Parse cannot read throws here, after the pickup
                // has already been scheduled by the processor.
                var ready = date + TimeSpan.Parse(info.PickupReadyTime);
                var close = date + TimeSpan.Parse(info.PickupCloseTime);
                // Each local time is stored next to its UTC form, converted with the sub-client's
                // time zone; a missing weight is stored as 0.
                await this.pickupRepository.InsertAsync(new Pickup
                {
                    FkSubClientId = subClient.Id,
                    Carrier = request.Carrier,
                    CompanyName = request.CompanyName,
                    ContactName = $"{request.FirstName} {request.LastName}",
                    FirstName = request.FirstName,
                    LastName = request.LastName,
                    Address1 = request.AddressLine,
                    Room = request.Room,
                    City = request.City,
                    State = request.State,
                    Zip5 = request.Zip5,
                    Urbanization = request.Urbanization,
                    PickupRequestNumber = response.PickupRequestNumber,
                    PickupPoint = request.PickupPoint,
                    TotalWeightInPounds = request.TotalWeightInPounds ?? 0,
                    LocalPickupDate = date,
                    PickupDateUtc = TimeZoneUtility.GetUTCFromLocalTime(date, subClient.TimeZone),
                    LocalPickupReadyDate = ready,
                    PickupReadyUtcDate = TimeZoneUtility.GetUTCFromLocalTime(ready, subClient.TimeZone),
                    LocalPickupCloseDate = close,
                    PickupCloseUtcDate = TimeZoneUtility.GetUTCFromLocalTime(close, subClient.TimeZone),
                    FkPickupEvents = { new PickupEvent { Status = "OPEN", Description = "Pickup has been scheduled" } },
                });
            }

            return response;
        }

        [HttpPost]
        public async Task<CancelPickupResponse> CancelPickup(CancelPickupRequest request)
        {
            // This controller writes nothing to the pickup repository for a cancel; the request
            // and response pass straight through.
            return await this.pickupProcessor.CancelPickup(request);
        }
    }
}

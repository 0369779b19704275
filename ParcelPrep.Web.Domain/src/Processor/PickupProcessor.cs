/*
 * Schedules and cancels carrier pickups by posting JSON to a remote pickup API, and reads stored
 * pickups for display. The schedule and cancel calls share one HttpClient whose base address is
 * read from configuration when the processor is built. Each request also reads an API key header
 * from configuration at call time. Cancelling writes a CANCELLED pickup event before calling the
 * API and deletes it again when the API rejects the cancellation or the call throws. Viewing loads
 * a pickup with its events and converts event times to the sub-client's time zone, while the grid
 * query returns an untracked projection for the caller to enumerate.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Interfaces;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.Pickups;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using DaldeZoCore.Common.Models;
using DaldeZoCore.Common.Utilities;

namespace ParcelPrep.Web.Domain.Processor
{
    public class PickupProcessor : IPickupProcessor
    {
        private readonly HttpClient httpClient;
        private readonly IConfiguration configuration;
        private readonly ILogger<PickupProcessor> logger;
        private readonly IMapper mapper;
        private readonly IPickupEventsRepository pickupEventsRepository;
        private readonly IPickupRepository pickupRepository;

        public PickupProcessor(ILogger<PickupProcessor> logger, IConfiguration configuration, IPickupRepository pickupRepository, IMapper mapper, IPickupEventsRepository pickupEventsRepository)
        {
            this.configuration = configuration;
            this.logger = logger;
            this.pickupEventsRepository = pickupEventsRepository;
            this.pickupRepository = pickupRepository;
            this.mapper = mapper;

            // The base address is built from this setting, so the API URL setting has to be
            // present and hold an absolute URI for construction to succeed.
            var createPackageBaseUrl = configuration.GetSection(Constants.ConfigSettings.CreatePackageApiURL)?.Value;
            httpClient = new HttpClient
            { BaseAddress = new Uri(createPackageBaseUrl ?? string.Empty) };
        }

        public async Task<SchedulePickupResponse> SchedulePickup(SchedulePickupRequest request)
        {
            try
            {
                // Packages without a quantity are removed in place, so the caller's list changes
                // too; packages with quantities 2, null and 1 leave two packages to post.
                request.Packages.RemoveAll(x => !x.Quantity.HasValue);
                var httpRequest = new HttpRequestMessage(HttpMethod.Post, $"/api/Pickup/SchedulePickup");
                httpRequest.Headers.Add("X-Api-Key", configuration.GetSection(Constants.ConfigSettings.CreatePackageApiKey)?.Value);
                // Property names are camel-cased for this endpoint, while CancelPickup serializes
                // with JsonUtility's default options.
                httpRequest.Content = new StringContent(JsonUtility<SchedulePickupRequest>.Serialize(request, new JsonSerializerOptions { PropertyNamingPolicy = JsonNamingPolicy.CamelCase }), null, "application/json");
                var response = await httpClient.SendAsync(httpRequest);
                // No status code is checked, so the returned object comes only from what the
                // response body contains.
                return await response.Content.ReadFromJsonAsync<SchedulePickupResponse>();
            }
            catch (Exception ex)
            {
                logger.LogError($"SchedulePickup " + ex.Message);
                // Network errors and unreadable bodies both end up here, so callers get a response
                // with only Message set instead of an exception.
                return new SchedulePickupResponse { Message = "Could not create a pickup at this time" };
            }
        }

        public async Task<CancelPickupResponse> CancelPickup(CancelPickupRequest request)
        {
            // These are declared outside the try so the catch can undo the insert, and the flag
            // stops a delete when InsertAsync itself failed.
            PickupEvent pickupEventCancelRequested = null;
            bool cancelEventInserted = false;
            try
            {
                pickupEventCancelRequested = new PickupEvent()
                {
                    CreateDateUtc = DateTime.UtcNow,
                    Description = "Pickup has been cancelled",
                    FkPickupId = request.SqlId,
                    Status = "CANCELLED"
                };

                // The event is written before the API call, so both the rejection branch and the
                // catch below delete it by the Id on this same object.
                await pickupEventsRepository.InsertAsync(pickupEventCancelRequested);
                cancelEventInserted = true;

                var httpRequest = new HttpRequestMessage(HttpMethod.Post, $"/api/Pickup/CancelPickup");
                httpRequest.Headers.Add("X-Api-Key", configuration.GetSection(Constants.ConfigSettings.CreatePackageApiKey)?.Value);
                httpRequest.Content = new StringContent(JsonUtility<CancelPickupRequest>.Serialize(request), null, "application/json");
                var response = await httpClient.SendAsync(httpRequest);
                var cancelResponse = await response.Content.ReadFromJsonAsync<CancelPickupResponse>();

                // A rejected cancellation removes the event again, but the API's response is still
                // returned to the caller unchanged.
                if (!cancelResponse.IsSuccessful)
                {
                    await pickupEventsRepository.DeleteAsync(pickupEventCancelRequested.Id);
                }

                return cancelResponse;
            }
            catch (Exception ex)
            {
                // On an exception after the insert, the event is deleted so it does not stay in
                // the history.
                logger.LogError($"CancelPickup " + ex.Message);
                if (cancelEventInserted)
                {
                    await pickupEventsRepository.DeleteAsync(pickupEventCancelRequested.Id);
                }
                return new CancelPickupResponse { Message = "Could not create a pickup at this time" };
            }
        }

        public async Task<IResult<PickupViewVM>> ViewPickup(int Id, string subClientName, string siteName)
        {
            var pickup = await pickupRepository.GetPickupWithEvents(Id, subClientName, siteName);
            var pickupVM = mapper.Map<PickupViewVM>(pickup);

            // Each event's local date is converted from its UTC creation time using the time zone
            // carried on the mapped view model.
            pickupVM.Events.ForEach(e => e.LocalEventDate = TimeZoneUtility.GetLocalTimeFromUTC(e.CreateDateUtc, pickupVM.SubClientTimeZone));

            // An Id of 0 marks a pickup as not found and gives a failed result; any other Id
            // returns the mapped view model.
            return pickup.Id == 0 ? Result<PickupViewVM>.Fail("Could not view pickup") :
                Result<PickupViewVM>.Success(pickupVM);
        }

        public async Task<IQueryable<PickupGridItemVM>> GetPickups(ReportsDbContext ctx, string subClientName)
        {
            try
            {
                // Passing Constants.ALL as the name disables the sub-client filter. Status is
                // Cancelled when a cancel date is set or any event has the Cancelled status, and
                // Open otherwise. EF Core runs the query only when the caller enumerates it.
                return ctx.Pickups.AsNoTracking()
                            .Where(p => p.FkSubClient.Name == subClientName || subClientName == Constants.ALL)
                            .Select(p => new PickupGridItemVM
                            {
                                Id = p.Id,
                                PickupCloseDate = p.LocalPickupCloseDate,
                                PickupDate = p.LocalPickupDate,
                                PickupPoint = p.PickupPoint,
                                PickupReadyDate = p.LocalPickupReadyDate,
                                PickupRequestNumber = p.PickupRequestNumber,
                                Status = p.CancelDateUtc.HasValue || p.FkPickupEvents.Any(x => x.Status == Constants.PickupSqlEvent.Cancelled) ? Constants.PickupSqlEvent.Cancelled : Constants.PickupSqlEvent.Open,
                                Carrier = p.Carrier,
                                SubClientDescription = p.FkSubClient.Description
                            });
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"GetPickups failed: {ex.Message}.");
                // Callers have to check for null here, since a failure returns null rather than an
                // empty query.
                return null;
            }
        }
    }
}

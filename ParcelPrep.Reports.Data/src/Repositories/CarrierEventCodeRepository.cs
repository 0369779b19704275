/*
 * Looks up carrier event codes by carrier and by their stop-the-clock, undeliverable and
 * acceptance flags. The carrier flag filters go through the base query, which swallows errors. The
 * other methods query their own context and let exceptions propagate.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Repositories
{
    public class CarrierEventCodeRepository : BaseRepository<CarrierEventCode>, ICarrierEventCodeRepository
    {
        public CarrierEventCodeRepository(IReportsDbContextFactory factory,
            ILogger<CarrierEventCodeRepository> logger) : base(factory, logger)
        {
        }

        public async Task<List<CarrierEventCode>> GetAllStopTheClockEventCodes(string carrier)
        {
            return await QueryAsync(x => x.Carrier == carrier && x.IsStopTheClock == true);
        }

        /// <summary>
        /// A code qualifies when it belongs to the carrier and is flagged stop-the-clock,
        /// undeliverable or both.
        /// </summary>
        public async Task<List<CarrierEventCode>> GetAllStopTheClockAndUndeliverableEventCodes(string carrier)
        {
            return await QueryAsync(x => x.Carrier == carrier && (x.IsStopTheClock == true || x.IsUndeliverable == true));
        }

        /// <summary>
        /// Returns the codes of every carrier, unfiltered.
        /// </summary>
        public async Task<List<CarrierEventCode>> GetAllEventCodes()
        {
            using var context = factory.CreateDbContext();
            return context.CarrierEventCodes.ToList();
        }

        public async Task<List<CarrierEventCode>> GetAllEventCodes(string carrier)
        {
            using var context = factory.CreateDbContext();
            return context.CarrierEventCodes.Where(x => x.Carrier == carrier).ToList();
        }

        /// <summary>
        /// Returns acceptance codes across all carriers, since no carrier filter is applied.
        /// </summary>
        public async Task<List<CarrierEventCode>> GetAcceptanceEventCodes()
        {
            using var context = factory.CreateDbContext();

            return await context.CarrierEventCodes.Where(x => x.IsAcceptance == true).ToListAsync();
        }
    }
}

/*
 * Repository for PickupEvent records that adds no queries; its constructor just hands the context
 * factory and logger to BaseRepository.
 */
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Repositories
{
    public class PickupEventsRepository : BaseRepository<PickupEvent>, IPickupEventsRepository
    {
        public PickupEventsRepository(IReportsDbContextFactory factory, ILogger<PickupEventsRepository> logger) : base(factory, logger)
        {
        }
    }
}

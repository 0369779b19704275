/*
 * Returns the most recently processed line item, either for one subclient with optional carrier
 * and type filters or for postage across a list of subclients; a missing match yields a new empty
 * LineItem rather than null.
 */
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;
using DaldeZoCore.Common.Utilities;

namespace ParcelPrep.Reports.Data.Repositories
{
    public class LineItemRepository : BaseRepository<LineItem>, ILineItemRepository
    {
        public LineItemRepository(IReportsDbContextFactory factory, ILogger<LineItemRepository> logger)
            : base(factory, logger) { }

        public async Task<LineItem> GetMostRecentByProcessedDateUtc(int fkSubClientId, string carrier, string type)
        {
            using var context = factory.CreateDbContext();
            var queryable = context.LineItems.AsQueryable();
            // A filter is added only when HasValue is true, so passing a carrier with an empty
            // type matches every type for that carrier.
            if (StringUtility.HasValue(carrier))
            {
                queryable = queryable.Where(li => li.Carrier == carrier);
            }
            if (StringUtility.HasValue(type))
            {
                queryable = queryable.Where(li => li.Type == type);
            }
            // Rows are sorted newest ProcessedDateUtc first, and the subclient condition sits in
            // FirstOrDefaultAsync, so the first matching row is the latest for that subclient.
            return await queryable.OrderByDescending(x => x.ProcessedDateUtc).FirstOrDefaultAsync(x => x.FkSubClientId == fkSubClientId) ?? new();
        }

        public async Task<LineItem> GetMostRecentPostageByProcessedDateUtc(List<int> fkSubClientIds, string carrier)
        {
            using var context = factory.CreateDbContext();
            // Type is fixed to POSTAGE; rows with a null subclient are excluded before the int
            // cast, so only rows whose subclient id is in fkSubClientIds are checked.
            return await context.LineItems.Where(x => x.Type == "POSTAGE" && x.Carrier == carrier).OrderByDescending(x => x.ProcessedDateUtc).FirstOrDefaultAsync(x => x.FkSubClientId != null && fkSubClientIds.Contains((int)x.FkSubClientId)) ?? new();
        }
    }
}

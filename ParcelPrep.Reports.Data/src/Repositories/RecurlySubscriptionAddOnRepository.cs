/*
 * Reads and writes add-on rows keyed by sub-client and type, with each call opening its own
 * context from the factory and disposing it before returning. The two getters filter by
 * sub-client, and one also filters by type. The upsert walks a batch and, for each item, updates,
 * deletes or inserts the matching row, saving that item before moving to the next.
 */
using Microsoft.Extensions.Logging;
using Microsoft.EntityFrameworkCore;

using DaldeZoCore.Common.Utilities;

using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Reports.Data.Interfaces;

namespace ParcelPrep.Reports.Data.Repositories;

public class RecurlySubscriptionAddOnRepository : BaseRepository<RecurlySubscriptionAddOn>, IRecurlySubscriptionAddOnRepository
{
    private readonly ILogger<RecurlySubscriptionAddOnRepository> logger;

    public RecurlySubscriptionAddOnRepository(IReportsDbContextFactory factory, ILogger<RecurlySubscriptionAddOnRepository> logger)
        : base(factory, logger)
    {
        this.logger = logger;
    }

    public async Task<RecurlySubscriptionAddOn> GetSubClientRecurlySubscriptionAddOnByType(int subClientId, string type)
    {
        using (var context = factory.CreateDbContext())
        {
            // Returns an empty new instance instead of null when nothing matches;
            // SingleOrDefaultAsync throws if two rows share the same sub-client and type.
            return await context.RecurlySubscriptionAddOns.Where(x => x.FkSubClientId == subClientId && x.Type == type).SingleOrDefaultAsync()
                ?? new RecurlySubscriptionAddOn();
        }
    }

    public async Task<IEnumerable<RecurlySubscriptionAddOn>> GetRecurlySubscriptionAddOnsForSubClient(int subClientId)
    {
        using (var context = factory.CreateDbContext())
        {
            return await context.RecurlySubscriptionAddOns
                .Where(rsa => rsa.FkSubClientId == subClientId)
                .ToListAsync() ?? new List<RecurlySubscriptionAddOn>();
        }
    }

    public async Task UpsertRecurlySubscriptionAddOns(IEnumerable<RecurlySubscriptionAddOn> recurlySubscriptionAddOns)
    {
        // Any exception is logged and swallowed. Because each item is saved in its own context,
        // items before the failing one stay committed and later items are skipped.
        try
        {
            foreach (var recurlySubscriptionAddOn in recurlySubscriptionAddOns)
            {
                using (var context = this.factory.CreateDbContext())
                {
                    var existing = await context.RecurlySubscriptionAddOns
                        .Where(rsa => rsa.FkSubClientId == recurlySubscriptionAddOn.FkSubClientId && rsa.Type == recurlySubscriptionAddOn.Type)
                        .SingleOrDefaultAsync();

                    if (existing != null && (recurlySubscriptionAddOn.SubscriptionId.HasValue() || recurlySubscriptionAddOn.AddOnId.HasValue()))
                    {
                        // When either id is present, both ids are overwritten, so one of them may
                        // become empty, while a stored description is kept over the incoming one.
                        existing.SubscriptionId = recurlySubscriptionAddOn.SubscriptionId;
                        existing.AddOnId = recurlySubscriptionAddOn.AddOnId;
                        existing.Description = existing.Description.HasValue() ? existing.Description : recurlySubscriptionAddOn.Description;
                    }
                    else if (existing != null && recurlySubscriptionAddOn.SubscriptionId.HasNoValue() && recurlySubscriptionAddOn.AddOnId.HasNoValue())
                    {
                        // When neither id is present, the existing row is deleted.
                        context.Remove(existing);
                    }
                    else if (recurlySubscriptionAddOn.SubscriptionId.HasValue() || recurlySubscriptionAddOn.AddOnId.HasValue())
                    {
                        // When no row exists, the item is inserted; an item with no ids and no
                        // existing row is ignored.
                        context.Add(recurlySubscriptionAddOn);
                    }

                    await context.SaveChangesAsync();
                }
            }
        }
        catch (Exception ex)
        {
            this.logger.LogError("UpsertRecurlySubscriptionAddOns " + ex.Message);
        }
    }
}

/*
 * Reads ActiveGroup rows by type, optionally narrowed to a site, client or sub-client. Each method
 * opens its own context from the factory and disposes it when the query ends, so only navigations
 * named in Include come back loaded. Single-row lookups return a new empty ActiveGroup instead of
 * null when nothing matches. List lookups return published and unpublished rows together in a
 * fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Repositories;

public class ActiveGroupRepository : BaseRepository<ActiveGroup>, IActiveGroupRepository
{
    public ActiveGroupRepository(IReportsDbContextFactory factory, ILogger<ActiveGroupRepository> logger) : base(factory, logger)
    {
    }

    /// <summary>
    /// Id, type and publish flag must all match, so an existing id with another type, or an
    /// unpublished row, yields the empty ActiveGroup.
    /// </summary>
    public async Task<ActiveGroup?> GetPublishedActiveGroupByType(int id, string type)
    {
        using var context = factory.CreateDbContext();

        return await context.ActiveGroups.Where(x => x.Id == id && x.Type == type && x.IsPublished)
            .FirstOrDefaultAsync() ?? new ActiveGroup();
    }
    /// <summary>
    /// Picks the group in force now: among published rows whose start is not after the current UTC
    /// time, the latest start wins, and equal starts go to the latest creation; starts of yesterday
    /// and tomorrow resolve to yesterday's.
    /// </summary>
    public async Task<ActiveGroup?> GetPublishedActiveGroup(string type)
    {
        using var context = factory.CreateDbContext();

        return await context.ActiveGroups.Where(x => x.Type == type && x.StartDateUtc <= DateTime.UtcNow && x.IsPublished)
            .OrderByDescending(x => x.StartDateUtc).ThenByDescending(x => x.CreateDateUtc)
            .FirstOrDefaultAsync() ?? new ActiveGroup();
    }

    /// <summary>
    /// Gives an empty string when the id is unknown or the site has no time zone.
    /// </summary>
    public async Task<string?> GetSiteTimezoneByActiveGroupId(int id)
    {
        using var context = factory.CreateDbContext();

        return await context.ActiveGroups.Where(x => x.Id == id)
            .Select(x => x.FkSite.TimeZone).FirstOrDefaultAsync() ?? string.Empty;
    }

    /// <summary>
    /// Site-level rows only, since sub-client rows are excluded. Ascending IsPublished puts
    /// unpublished rows first, then the newest start and newest creation within each block.
    /// </summary>
    public async Task<List<ActiveGroup>?> GetPublishedActiveGroupInOrder(string type, string? siteName)
    {
        using var context = factory.CreateDbContext();

        return await context.ActiveGroups.Include(x => x.FkSite)
            .Where(x => x.Type == type && x.FkSite.Name == siteName && x.FkSubClientId == null)
            .OrderBy(x => x.IsPublished).ThenByDescending(x => x.StartDateUtc)
            .ThenByDescending(x => x.CreateDateUtc)
            .ToListAsync() ?? new List<ActiveGroup>();
    }

    /// <summary>
    /// Same choice as GetPublishedActiveGroup for one site's site-level rows, but with no
    /// creation-date tie-break, so rows sharing the latest start have no fixed order.
    /// </summary>
    public async Task<ActiveGroup?> GetCurrentActiveGroup(string type, string? siteName)
    {
        using var context = factory.CreateDbContext();

        return await context.ActiveGroups.Include(x => x.FkSite)
            .Where(x => x.Type == type && x.FkSite.Name == siteName && x.FkSubClientId == null && x.IsPublished == true && x.StartDateUtc <= DateTime.UtcNow)
            .OrderByDescending(x => x.StartDateUtc)
            .FirstOrDefaultAsync() ?? new ActiveGroup();
    }

    /// <summary>
    /// Needs no site match and loads only FkSite, so FkSubClient on the results is not populated by
    /// this query.
    /// </summary>
    public async Task<List<ActiveGroup>?> GetPublishedActiveGroupInOrderBySubClient(string type, string? subClient)
    {
        using var context = factory.CreateDbContext();

        return await context.ActiveGroups.Include(x => x.FkSite).Where(x => x.Type == type && x.FkSubClient.Name == subClient)
            .OrderBy(x => x.IsPublished).ThenByDescending(x => x.StartDateUtc)
            .ThenByDescending(x => x.CreateDateUtc)
            .ToListAsync() ?? new List<ActiveGroup>();
    }

    /// <summary>
    /// Client-level rows only: rows tied to a site or sub-client are left out.
    /// </summary>
    public async Task<List<ActiveGroup>?> GetPublishedActiveGroupInOrderByClient(string type, string client)
    {
        using var context = factory.CreateDbContext();

        return await context.ActiveGroups.Include(x => x.FkClient).Where(x => x.Type == type && x.FkClient.Name == client && x.FkSubClient == null && x.FkSiteId == null)
            .OrderBy(x => x.IsPublished).ThenByDescending(x => x.StartDateUtc)
            .ThenByDescending(x => x.CreateDateUtc)
            .ToListAsync() ?? new List<ActiveGroup>();
    }

    /// <summary>
    /// Type-wide rows with no client, site or sub-client attached.
    /// </summary>
    public async Task<List<ActiveGroup>?> GetPublishedActiveGroupInOrderByType(string type)
    {
        using var context = factory.CreateDbContext();

        return await context.ActiveGroups.Where(x => x.Type == type && x.FkClientId == null && x.FkSiteId == null && x.FkSubClientId == null)
            .OrderBy(x => x.IsPublished).ThenByDescending(x => x.StartDateUtc)
            .ThenByDescending(x => x.CreateDateUtc)
            .ToListAsync() ?? new List<ActiveGroup>();
    }

    /// <summary>
    /// Loads both the site and sub-client navigations for one group.
    /// </summary>
    public async Task<ActiveGroup?> GetActiveGroupWithSite(int id)
    {
        using var context = factory.CreateDbContext();

        return await context.ActiveGroups.Where(x => x.Id == id).Include(x => x.FkSite).Include(x => x.FkSubClient)
            .FirstOrDefaultAsync() ?? new ActiveGroup();
    }

    /// <summary>
    /// Groups rows by sub-client name. Within each sub-client, published rows come first because
    /// IsPublished is descending here, unlike the other lists.
    /// </summary>
    public async Task<List<ActiveGroup>?> GetPublishedActiveGroupInOrderBySubClients(string type, List<string> subClients)
    {
        using var context = factory.CreateDbContext();

        return await context.ActiveGroups.Include(x => x.FkSite).Include(x => x.FkSubClient)
            .Where(x => x.Type == type && subClients.Contains(x.FkSubClient.Name))
            .OrderBy(x => x.FkSubClient.Name)
            .ThenByDescending(x => x.IsPublished).ThenByDescending(x => x.StartDateUtc)
            .ThenByDescending(x => x.CreateDateUtc)
            .ToListAsync() ?? new List<ActiveGroup>();
    }

    /// <summary>
    /// Multi-site form of the site list, also dropping sub-client rows.
    /// </summary>
    public async Task<List<ActiveGroup>?> GetPublishedActiveGroupInOrderBySites(string type, List<string>? sites)
    {
        using var context = factory.CreateDbContext();

        return await context.ActiveGroups.Include(x => x.FkSite).Include(x => x.FkSubClient)
            .Where(x => x.Type == type && sites.Contains(x.FkSite.Name) && x.FkSubClientId == null)
            .OrderBy(x => x.IsPublished).ThenByDescending(x => x.StartDateUtc)
            .ThenByDescending(x => x.CreateDateUtc)
            .ToListAsync() ?? new List<ActiveGroup>();
    }
}

/*
 * Reads Efn records for reporting. Each method opens its own context from the factory, and the
 * using declaration disposes it when the call ends. GetEfns loads a batch of Efns with their
 * related data included. The two site lookups project a single Efn's subclient site and return an
 * empty value when nothing matches.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Repositories;

public class EfnRepository(IReportsDbContextFactory factory, ILogger<EfnRepository> logger) : BaseRepository<Efn>(factory, logger), IEfnRepository
{
    /// <summary>
    /// Matches all the given numbers in one query, since EF Core turns Contains into an SQL IN
    /// list. An empty list yields an empty result, and repeated numbers do not repeat rows. The
    /// includes load the subclient and its site, the summary, and the scan form with its volumes.
    /// </summary>
    public async Task<List<Efn>> GetEfns(List<string> electronicFileNumbers)
    {
        using var context = factory.CreateDbContext();
        var result = await context.Efns
            .Where(efn => electronicFileNumbers.Contains(efn.ElectronicFileNumber))
            .Include(efn => efn.FkSubClient)
            .ThenInclude(sc => sc.FkSite)
            .Include(efn => efn.FkEfnSummary)
            .Include(efn => efn.FkEfnScanForm)
            .ThenInclude(sf => sf.FkEfnScanFormVolumes)
            .ToListAsync();
        return result ?? new List<Efn>();
    }
    public async Task<string> GetSiteNameAssociatedToEfn(string electronicFileNumber)
    {
        using var context = factory.CreateDbContext();
        // If no Efn matches, or the site name is null, the empty string is returned instead of
        // null.
        return await context.Efns
            .Where(efn => efn.ElectronicFileNumber == electronicFileNumber)
            .Include(efn => efn.FkSubClient)
            .ThenInclude(sc => sc.FkSite)
            .Select(efn => efn.FkSubClient.FkSite.Name)
            .FirstOrDefaultAsync() ?? string.Empty;
    }
    public async Task<Site> GetSiteAssociatedToEfn(string electronicFileNumber)
    {
        using var context = factory.CreateDbContext();
        // Returns a new blank Site when no Efn matches, so callers get an object rather than null.
        return await context.Efns
            .Where(efn => efn.ElectronicFileNumber == electronicFileNumber)
            .Include(efn => efn.FkSubClient)
            .ThenInclude(sc => sc.FkSite)
            .Select(efn => efn.FkSubClient.FkSite)
            .FirstOrDefaultAsync() ?? new Site();
    }
}

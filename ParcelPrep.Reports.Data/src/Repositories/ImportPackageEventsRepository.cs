/*
 * Reads the events recorded for an import package group. It can return the group's whole history,
 * newest first, or only the status of its most recent event.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Repositories;

public class ImportPackageEventsRepository(IReportsDbContextFactory factory, ILogger<ImportPackageEventsRepository> logger) : BaseRepository<ImportPackageEvents>(factory, logger), IImportPackageEventsRepository
{
    private readonly ILogger<ImportPackageEventsRepository> _logger = logger;

    public async Task<List<ImportPackageEvents>> GetImportPackageEventsAsync(int packageGroupId)
    {
        ReportsDbContext context = factory.CreateDbContext();
        // Orders by CreateDateUtc descending, so the first element is the newest event.
        return context.ImportPackageEvents
            .Where(x => x.FkImportPackageGroupId == packageGroupId)
            .OrderByDescending(x => x.CreateDateUtc)
            .ToList();
    }

    /// <summary>
    /// Returns the Status of the group's newest event. The result is null when the group has no
    /// events, and also when the query throws, in which case the error is logged and not rethrown.
    /// </summary>
    public async Task<string?> GetStatus(int importPackageGroupId)
    {
        try
        {
            using var context = factory.CreateDbContext();
            return await context.ImportPackageEvents
            .Where(x => x.FkImportPackageGroupId == importPackageGroupId)
            .OrderByDescending(x => x.CreateDateUtc).Select(x => x.Status)
            .FirstOrDefaultAsync();
        }
        catch (Exception ex)
        {
            _logger.LogError("Error inside GetStatus: " + ex.Message);
            return null;
        }
    }
}

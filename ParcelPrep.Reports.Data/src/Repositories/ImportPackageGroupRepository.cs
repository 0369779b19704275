/*
 * Reads and updates import package groups and the packages inside them. It offers a single-group
 * lookup, a newest-first page of a subclient's groups with a matching count, and the next batch of
 * label data to process. UpdateImportPackageGroupAsync closes the flow by setting a group's status
 * to COMPLETED.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Repositories;

public class ImportPackageGroupRepository(IReportsDbContextFactory factory, ILogger<ImportPackageGroupRepository> logger) : BaseRepository<ImportPackageGroup>(factory, logger), IImportPackageGroupRepository
{
    public async Task<ImportPackageGroup> GetCreatedGroupById(int id)
    {
        using var context = factory.CreateDbContext();
        // Returns the group only while its status is CREATED. Any other status, or a missing id,
        // yields a blank ImportPackageGroup.
        return await context
            .ImportPackageGroups
            .Include(x => x.FkSubClient)
            .FirstOrDefaultAsync(y => y.Id == id && y.Status == "CREATED") ?? new ImportPackageGroup();
    }

    public async Task<string> GetTimezoneByGroupIdAsync(int groupId)
    {
        ReportsDbContext context = factory.CreateDbContext();
        // When the group is missing, or its subclient's TimeZone is null, the empty string is
        // returned.
        return context.ImportPackageGroups.Where(x => x.Id == groupId).Select(x => x.FkSubClient!.TimeZone).FirstOrDefault() ?? string.Empty;
    }

    /// <summary>
    /// Pages by creation time, newest first. For example, skip 20 and pageSize 10 return the 21st
    /// to 30th most recent groups of the subclient.
    /// </summary>
    public async Task<List<ImportPackageGroup>> GetPackageGroupsAsync(string subclientName, int pageSize, int skip = 0)
    {
        using var context = factory.CreateDbContext();
        List<ImportPackageGroup> importPackageGroups;
        importPackageGroups = await context
            .ImportPackageGroups
            .Where(x => x.FkSubClient.Name == subclientName)
            .OrderByDescending(x => x.CreateDateUtc)
            .Skip(skip)
            .Take(pageSize)
            .ToListAsync();
        return importPackageGroups ?? new List<ImportPackageGroup>();
    }

    public async Task<int> GetPackageGroupsCountAsync(string subclientName)
    {
        using var context = factory.CreateDbContext();
        // Counts the same subclient filter that GetPackageGroupsAsync pages over. With a count of
        // 45 and pageSize 10, that gives 5 pages.
        return await context
            .ImportPackageGroups
            .Where(x => x.FkSubClient.Name == subclientName)
            .OrderByDescending(x => x.CreateDateUtc)
            .CountAsync();
    }
    public async Task<List<Package>> GetPackagesLabelsByImportPackageGroupId(int groupId)
    {
        ReportsDbContext context = factory.CreateDbContext();
        // Takes at most 50 packages in ascending Id order. They must not be FIRST_CLASS and must
        // have no PROCESSED or EXCEPTION event. Each is projected to only Zpl, Id, container type
        // and PackageIdCosmos, so every other property stays at its default.
        return context
            .Packages
            .Where(x => x.FkImportPackageGroupId == groupId && x.ServiceType != "FIRST_CLASS" && !x.FkPackageEvents!.Any(y => y.Status.Equals("PROCESSED") || y.Status.Equals("EXCEPTION")))
            .OrderBy(x => x.Id)
            .Take(50)
            .Select(p => new Package { Zpl = p.Zpl, Id = p.Id, PackageContainerType = p.PackageContainerType, PackageIdCosmos = p.PackageIdCosmos })
            .ToList();
    }
    public async Task<bool> UpdateImportPackageGroupAsync(int packageGroupId, string fileName, int webJobEventId)
    {
        // Returns false when no group has this id, and leaves everything unchanged in that case.
        ImportPackageGroup? packageGroup = await QueryFirstOrDefaultAsync(x => x.Id.Equals(packageGroupId));
        if (packageGroup == null)
        {
            return false;
        }
        packageGroup.OutputFileName = fileName;
        packageGroup.FkWebJobEventId = webJobEventId;
        packageGroup.Status = "COMPLETED";
        // Reports success only when UpdateAsync returns a non-null result.
        var result = await UpdateAsync(packageGroup);
        return result != null;
    }
}

/*
 * Reads and saves import package file rows through the inherited QueryAsync and InsertAsync
 * helpers of BaseRepository.
 */
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Repositories;

public class ImportPackageFileRepository(IReportsDbContextFactory factory, ILogger<ImportPackageFileRepository> logger) : BaseRepository<ImportPackageFiles>(factory, logger), IImportPackageFileRepository
{
    public async Task<List<ImportPackageFiles>> GetByImportPackageGroupIdAsync(int packageGroupId)
    {
        // Returns only files not marked deliverable, and only while the owning group's status is
        // not COMPLETED. Once UpdateImportPackageGroupAsync completes a group, this returns no
        // files for it.
        return await QueryAsync(x => x.FkImportPackageGroupId == packageGroupId && x.Deliverable.Equals(false) && !x.FkImportPackageGroup.Status.Equals("COMPLETED"));
    }
    public async Task<int> SaveImportPackageFileAsync(ImportPackageFiles packageLabelFile)
    {
        // Returns the Id of the entity that InsertAsync hands back.
        return (await InsertAsync(packageLabelFile)).Id;
    }
}

/*
 * Adds a read of ImportPackageFiles by import package group id, and a save that returns an int.
 */
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface IImportPackageFileRepository : IBaseRepository<ImportPackageFiles>
    {
        Task<List<ImportPackageFiles>> GetByImportPackageGroupIdAsync(int packageGroupId);
        Task<int> SaveImportPackageFileAsync(ImportPackageFiles packageLabelFile);
    }
}

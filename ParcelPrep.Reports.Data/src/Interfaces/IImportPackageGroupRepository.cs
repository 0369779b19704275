/*
 * Adds ImportPackageGroup reads and one update. A sub client's groups come back in pages of
 * pageSize after skip, which defaults to 0, and GetPackageGroupsCountAsync takes the same name to
 * give the total. The other members key on a group id.
 */
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface IImportPackageGroupRepository : IBaseRepository<ImportPackageGroup>
    {
        Task<ImportPackageGroup> GetCreatedGroupById(int id);
        Task<string> GetTimezoneByGroupIdAsync(int groupId);
        Task<List<ImportPackageGroup>> GetPackageGroupsAsync(string subclientName, int pageSize, int skip = 0);
        Task<int> GetPackageGroupsCountAsync(string subclientName);
        Task<List<Package>> GetPackagesLabelsByImportPackageGroupId(int groupId);
        Task<bool> UpdateImportPackageGroupAsync(int packageGroupId, string fileName, int webJobEventId);
    }
}

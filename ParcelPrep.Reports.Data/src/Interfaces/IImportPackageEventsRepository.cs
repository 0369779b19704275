/*
 * Adds ImportPackageEvents reads: the events of a package group id, and a nullable status string
 * for an import group.
 */
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface IImportPackageEventsRepository : IBaseRepository<ImportPackageEvents>
    {
        Task<List<ImportPackageEvents>> GetImportPackageEventsAsync(int packageGroupId);
        Task<string?> GetStatus(int importPackageGroupId);
    }
}

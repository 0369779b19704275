/*
 * Declares list-based writes for any Entity type apart from the base contract, each reporting its
 * outcome as a bool.
 */
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface IBulkRepository<T> where T : Entity
    {
        Task<bool> BulkInsertAsync(List<T> entities);
        Task<bool> BulkInsertOrUpdateAsync(List<T> entities);
        Task<bool> BulkUpdateAsync(List<T> entities);
    }
}

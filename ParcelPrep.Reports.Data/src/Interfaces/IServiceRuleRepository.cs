/*
 * Adds a read of the ServiceRule list for one active group id.
 */
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface IServiceRuleRepository : IBaseRepository<ServiceRule>
    {
        Task<List<ServiceRule>> GetAll(int activeGroupId);
    }
}

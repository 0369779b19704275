/*
 * Repository for service rules; its only query uses the base QueryAsync to return every rule
 * belonging to one active group as a list.
 */
using Microsoft.Extensions.Logging;

using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Reports.Data.Interfaces;

namespace ParcelPrep.Reports.Data.Repositories;

public class ServiceRuleRepository : BaseRepository<ServiceRule>, IServiceRuleRepository
{
    public ServiceRuleRepository(IReportsDbContextFactory factory, ILogger<ServiceRuleRepository> logger) : base(factory, logger)
    {
    }

    public async Task<List<ServiceRule>> GetAll(int activeGroupId)
    {
        return await this.QueryAsync(x => x.FkActiveGroupId == activeGroupId);
    }
}

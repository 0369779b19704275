/*
 * Repository for IntegrationFieldMappingValue entities with no members of its own. Its logger is
 * typed by the interface rather than by the class.
 */
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Repositories;
public class IntegrationFieldMappingValueRepository : BaseRepository<IntegrationFieldMappingValue>, IIntegrationFieldMappingValueRepository
{
    public IntegrationFieldMappingValueRepository(IReportsDbContextFactory factory, ILogger<IIntegrationFieldMappingValueRepository> logger) : base(factory, logger)
    {
    }
}

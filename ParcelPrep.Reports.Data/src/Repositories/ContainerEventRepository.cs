/*
 * Repository for container events that adds nothing of its own, exposing only the inherited base
 * query, insert, update and delete methods.
 */
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Repositories
{
    public class ContainerEventRepository : BaseRepository<ContainerEvent>, IContainerEventRepository
    {
        public ContainerEventRepository(IReportsDbContextFactory factory, ILogger<ContainerEventRepository> logger) : base(factory, logger)
        {
        }
    }
}

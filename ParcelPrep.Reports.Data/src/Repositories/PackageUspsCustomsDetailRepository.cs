/*
 * Repository for PackageUspsCustomsDetails that adds no queries of its own; its constructor only
 * forwards the context factory and logger to BaseRepository.
 */
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Repositories
{
    public class PackageUspsCustomsDetailRepository : BaseRepository<PackageUspsCustomsDetails>, IPackageUspsCustomsDetailRepository
    {
        public PackageUspsCustomsDetailRepository(IReportsDbContextFactory factory, ILogger<PackageUspsCustomsDetailRepository> logger) : base(factory, logger)
        {
        }
    }
}

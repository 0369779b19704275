/*
 * Gives package events the base repository's generic data access with no added queries; the
 * constructor only forwards the context factory and logger.
 */
#region

using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;

#endregion

namespace ParcelPrep.Reports.Data.Repositories
{
    public class PackageEventRepository : BaseRepository<PackageEvent>, IPackageEventRepository
    {
        public PackageEventRepository(IReportsDbContextFactory factory, ILogger<PackageEventRepository> logger) : base(factory, logger)
        {
        }
    }
}

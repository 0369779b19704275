/*
 * Provides package container types through the base repository and adds a single query that
 * returns only the types whose IsEnabled flag equals true, passed to QueryAsync and returned as an
 * enumerable.
 */
#region

using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using ParcelPrep.Reports.Data.Interfaces;
using ParcelPrep.Reports.Data.Models;

#endregion

namespace ParcelPrep.Reports.Data.Repositories
{
	public class PackageContainerTypeRepository : BaseRepository<PackageContainerType>, IPackageContainerTypeRepository
    {
        public PackageContainerTypeRepository(IReportsDbContextFactory factory, ILogger<PackageContainerTypeRepository> logger) : base(factory,logger)
        {
        }

        public async Task<IEnumerable<PackageContainerType>> GetEnabledPackageContainerTypes()
        {
            // Types with IsEnabled false are left out, so an empty result means none are enabled.
            return await QueryAsync(pct=>pct.IsEnabled == true);
        }
    }
}

/*
 * Adds GetEnabledPackageContainerTypes, a parameterless read that returns PackageContainerType
 * entities as an IEnumerable.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface IPackageContainerTypeRepository : IBaseRepository<PackageContainerType>
    {
        Task<IEnumerable<PackageContainerType>> GetEnabledPackageContainerTypes();
    }
}

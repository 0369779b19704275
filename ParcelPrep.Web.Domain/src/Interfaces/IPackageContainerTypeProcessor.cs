using ParcelPrep.Web.Domain.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Interfaces
{
    /// <summary>
    /// Contract for package container types and their display names.
    /// </summary>
    public interface IPackageContainerTypeProcessor
    {
        /// <summary>
        /// Get all the package container types
        /// </summary>
        /// <returns></returns>
        Task<IResult<IEnumerable<PackageContainerTypeVM>>> GetPackageContainerTypes();
        /// <summary>
        /// Get the dictionary of package container type code, display
        /// </summary>
        /// <returns></returns>
        Task<IResult<Dictionary<string, string>>> GetPackageContainerTypeLookup();
        /// <summary>
        /// Get a list of package container types
        /// </summary>
        /// <returns></returns>
        Task<IResult<List<string>>> GetPackageContainerTypeList();
        /// <summary>
        /// will map a csv list of containerTypes and inject the dispalay property of the Dto
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="values"></param>
        /// <returns></returns>
        Task UpdatePackageContainerTypeDisplay<T>(IEnumerable<T> values);
    }
}

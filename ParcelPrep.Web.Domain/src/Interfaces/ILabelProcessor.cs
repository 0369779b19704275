/*
 * Declares label operations: rendering a base64 ZPL string into PDF bytes for a package container
 * type, and creating a single package.
 */
using System.Threading.Tasks;
using DaldeZoCore.Common.Models;

using ParcelPrep.Web.Shared.Models;
namespace ParcelPrep.Web.Domain.Interfaces
{
    public interface ILabelProcessor
    {
        Task<IResult<byte[]>> GetPdfAsync(string base64ZPL, string packageContainerType);
        Task<IResult<CreatePackageResponse>> CreateSinglePackage(CreatePackageRequest request);
    }
}

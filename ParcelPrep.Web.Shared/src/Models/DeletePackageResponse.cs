/*
 * Extends BaseResponse with the id of the package the response concerns.
 */
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Shared.Models
{
    public class DeletePackageResponse : BaseResponse
    {
        public string? PackageId { get; set; }
    }
}

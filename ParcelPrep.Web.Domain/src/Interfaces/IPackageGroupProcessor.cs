/*
 * Declares the package import workflow: paging import groups, fetching templates, importing a
 * group, and reading back its results, error packages and events. It also covers spreadsheet
 * header processing and address validation from a file. Results come as paginated sets, raw byte
 * files, IResult-wrapped values, or IQueryable built over a ReportsDbContext the caller supplies.
 */
using ParcelPrep.Reports.Data;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.Infrastructure;
using ParcelPrep.Web.Domain.Models.VerifyAndConfirm;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Interfaces
{
    public interface IPackageGroupProcessor
    {
        Task<PaginatedResult<ImportPackageGroupVM>> GetPackageGroupsAsync(string subclientName, int pageSize,int skip);
        Task<byte[]> GetPackageTemplateAsync(string type);
        Task<IResult<int>> ImportPackagesAsync(ImportPackageGroupVM vm);
        Task<byte[]> GetImportedPackageResultAsync(int importPackageGroupId);
        /// <summary>
        /// statusFilter defaults to null and skip to 0, so callers may omit both. The overload that
        /// takes a ReportsDbContext returns an IQueryable instead of a page.
        /// </summary>
        Task<PaginatedResult<ImportPackageResultVM>> GetImportPackageResultAsync(int importPackageGroupId, string statusFilter = null, int skip = 0);
        Task<byte[]> GetErrorPackagesAsync(int ImportPackageGroupId);
        Task<IResult<List<ImportPackageGroupEventsVM>>> GetPackageGroupEventsAsync(int importPackageGroupId);
        Task<IResult<TransformExcelResponse>> ProcessExcelHeaders(TransformExcel vm);
        Task<IResult> DeleteImportPackageGroup(int id);
        Task<IQueryable<ImportPackageResultVM>> GetImportPackageResultAsync(ReportsDbContext ctx, int importPackageGroupId);
        Task<IResult<List<ImportPackageEventsVM>>> GetPackageEvents(int packageId);
        /// <summary>
        /// The only synchronous member here, returning a decimal wrapped in IResult.
        /// </summary>
        IResult<decimal> GetDownloadAgeLimit();
        Task<List<AddressValidationResponseVM>> ProcessFileIntoAddressValidation(AddressValidationRequestVM request);
    }
}

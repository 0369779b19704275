using ParcelPrep.Web.Domain.Models.Infrastructure;
using ParcelPrep.Web.Shared.Models;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Interfaces
{
    /// <summary>
    /// Container search and container summaries of a site.
    /// </summary>
    public interface IContainerProcessor
    {
        Task<IResult<ContainerSearchResultVM>> GetContainerSearch(ContainerSearchRequestVM request);
        Task<PaginatedResult<Models.ContainerSummaryVM>> GetContainersForSummary(string siteName, DateTime startDateUtc, int skip);
    }
}

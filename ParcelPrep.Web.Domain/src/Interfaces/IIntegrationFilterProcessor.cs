/*
 * Declares the asynchronous contract for saving and reading integration filters through request
 * objects, with results wrapped in IResult.
 */
namespace ParcelPrep.Web.Domain.Interfaces;

using System.Threading.Tasks;
using Models;
using DaldeZoCore.Common.Models;
using Models.IntegrationConfiguration;

public interface IIntegrationFilterProcessor
{
    Task<IResult<BaseResponse>> SetIntegrationFilters(SetIntegrationFiltersRequest request);
    Task<IResult<GetIntegrationFiltersResponse>> GetIntegrationFilters(GetIntegrationFiltersRequest request);
}

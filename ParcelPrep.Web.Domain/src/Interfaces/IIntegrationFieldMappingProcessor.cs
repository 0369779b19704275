/*
 * Declares the asynchronous contract for saving and reading integration field mappings, each
 * taking a request object and returning an IResult-wrapped response.
 */
namespace ParcelPrep.Web.Domain.Interfaces;

using System.Threading.Tasks;
using Models;
using DaldeZoCore.Common.Models;
using Models.IntegrationConfiguration;

public interface IIntegrationFieldMappingProcessor
{
    Task<IResult<BaseResponse>> SetIntegrationFieldMappings(SetIntegrationFieldMappingsRequest request);
    Task<IResult<GetIntegrationFieldMappingsResponse>> GetIntegrationFieldMappings(GetIntegrationFieldMappingsRequest request);
}

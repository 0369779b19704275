/*
 * Declares a single asynchronous lookup that turns a field mapping value request into an
 * IResult-wrapped response.
 */
using System.Threading.Tasks;
using ParcelPrep.Web.Domain.Models;
using DaldeZoCore.Common.Models;
using ParcelPrep.Web.Domain.Models.IntegrationConfiguration;

namespace ParcelPrep.Web.Domain.Interfaces;

public interface IIntegrationFieldMappingValueProcessor
{
    Task<IResult<GetIntegrationFieldMappingValueResponse>> GetFieldMappingValues(GetFieldMappingValueRequest request);
}

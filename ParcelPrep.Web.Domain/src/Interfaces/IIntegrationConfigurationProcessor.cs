/*
 * Declares the asynchronous contract for saving an integration configuration view model and
 * fetching one by request, each result wrapped in IResult.
 */
namespace ParcelPrep.Web.Domain.Interfaces;

using System.Threading.Tasks;
using Models;
using DaldeZoCore.Common.Models;
using Models.IntegrationConfiguration;

public interface IIntegrationConfigurationProcessor
{
    Task<IResult<BaseResponse>> SetIntegrationConfiguration(IntegrationConfigurationVM integrationConfiguration);
    Task<IResult<GetIntegrationConfigurationResponse>> GetIntegrationConfiguration(GetIntegrationConfigurationRequest request);
}

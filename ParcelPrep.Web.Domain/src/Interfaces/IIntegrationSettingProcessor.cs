/*
 * Declares asynchronous reads and writes of integration settings, one or many at a time, each
 * wrapped in IResult. Writes return only a BaseResponse, while reads return typed setting
 * responses.
 */
using ParcelPrep.Web.Domain.Models.IntegrationConfiguration;
using System.Threading.Tasks;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Interfaces
{
    public interface IIntegrationSettingProcessor
    {
        Task<IResult<BaseResponse>> SetIntegrationSetting(SetIntegrationSettingRequest request);
        Task<IResult<BaseResponse>> SetIntegrationSettings(SetIntegrationSettingsRequest request);
        Task<IResult<GetIntegrationSettingResponse>> GetIntegrationSetting(GetIntegrationSettingRequest request);
        Task<IResult<GetIntegrationSettingsResponse>> GetIntegrationSettings(GetIntegrationSettingsRequest request);
    }
}

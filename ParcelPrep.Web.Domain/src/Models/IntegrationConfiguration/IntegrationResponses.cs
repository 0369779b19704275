using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Models.IntegrationConfiguration
{
    /// <summary>
    /// The integration configuration of a sub client.
    /// </summary>
    public class GetIntegrationConfigurationResponse : BaseResponse
    {
        public IntegrationConfigurationVM IntegrationConfiguration { get; set; }
    }

    /// <summary>
    /// The field mappings of a sub client.
    /// </summary>
    public class GetIntegrationFieldMappingsResponse : BaseResponse
    {
        public List<IntegrationFieldMappingVM> FieldMappings { get; set; } = new List<IntegrationFieldMappingVM>();
    }

    /// <summary>
    /// The mapped values of an order.
    /// </summary>
    public class GetIntegrationFieldMappingValueResponse : BaseResponse
    {
        public List<IntegrationFieldMappingValueVM> FieldMappingValues { get; set; } = new List<IntegrationFieldMappingValueVM>();
    }

    /// <summary>
    /// The filters of a sub client.
    /// </summary>
    public class GetIntegrationFiltersResponse : BaseResponse
    {
        public List<IntegrationFilterVM> Filters { get; set; } = new List<IntegrationFilterVM>();
    }

    /// <summary>
    /// The settings of a sub client.
    /// </summary>
    public class GetIntegrationSettingsResponse : BaseResponse
    {
        public List<IntegrationSettingVM> Settings { get; set; } = new List<IntegrationSettingVM>();
    }

    /// <summary>
    /// One setting of a sub client.
    /// </summary>
    public class GetIntegrationSettingResponse : BaseResponse
    {
        public IntegrationSettingVM IntegrationSetting { get; set; }
    }
}

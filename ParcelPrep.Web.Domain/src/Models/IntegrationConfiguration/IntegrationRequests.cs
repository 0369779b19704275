using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

namespace ParcelPrep.Web.Domain.Models.IntegrationConfiguration
{
    /// <summary>
    /// Asks for the integration configuration of a sub client.
    /// </summary>
    public class GetIntegrationConfigurationRequest
    {
        public string SubClientName { get; set; }
        public IntegrationType IntegrationType { get; set; }
    }

    /// <summary>
    /// Asks for the field mappings of a sub client.
    /// </summary>
    public class GetIntegrationFieldMappingsRequest
    {
        public string SubClientName { get; set; }
        public IntegrationType IntegrationType { get; set; }
    }

    /// <summary>
    /// Asks for the filters of a sub client.
    /// </summary>
    public class GetIntegrationFiltersRequest
    {
        public string SubClientName { get; set; }
        public IntegrationType IntegrationType { get; set; }
    }

    /// <summary>
    /// Asks for the settings of a sub client.
    /// </summary>
    public class GetIntegrationSettingsRequest
    {
        public string SubClientName { get; set; }
        public IntegrationType IntegrationType { get; set; }
    }

    /// <summary>
    /// Asks for one named setting of a sub client.
    /// </summary>
    public class GetIntegrationSettingRequest
    {
        public string SubClientName { get; set; }
        public IntegrationType IntegrationType { get; set; }
        public string Setting { get; set; }
    }

    /// <summary>
    /// Asks for the mapped values of an order, read from the order system at BaseUrl.
    /// </summary>
    public class GetFieldMappingValueRequest
    {
        public string SubClientName { get; set; }
        public IntegrationType IntegrationType { get; set; }
        public int? OrderId { get; set; }
        public string BaseUrl { get; set; }
    }

    /// <summary>
    /// Replaces the field mappings of a sub client.
    /// </summary>
    public class SetIntegrationFieldMappingsRequest
    {
        public string SubClientName { get; set; }
        public List<IntegrationFieldMappingVM> FieldMappings { get; set; } = new List<IntegrationFieldMappingVM>();
    }

    /// <summary>
    /// Replaces the filters of a sub client.
    /// </summary>
    public class SetIntegrationFiltersRequest
    {
        public string SubClientName { get; set; }
        public List<IntegrationFilterVM> Filters { get; set; } = new List<IntegrationFilterVM>();
    }

    /// <summary>
    /// Replaces the settings of a sub client.
    /// </summary>
    public class SetIntegrationSettingsRequest
    {
        public string SubClientName { get; set; }
        public List<IntegrationSettingVM> Settings { get; set; } = new List<IntegrationSettingVM>();
    }

    /// <summary>
    /// Saves one setting of a sub client.
    /// </summary>
    public class SetIntegrationSettingRequest
    {
        public string SubClientName { get; set; }
        public IntegrationSettingVM IntegrationSetting { get; set; }
    }
}

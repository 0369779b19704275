using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

namespace ParcelPrep.Web.Domain.Models.IntegrationConfiguration
{
    /// <summary>
    /// The whole order-system configuration of a sub client: field mappings, filters and settings.
    /// </summary>
    public class IntegrationConfigurationVM
    {
        public string SubClientName { get; set; }
        public IntegrationType IntegrationType { get; set; }
        public List<IntegrationFieldMappingVM> FieldMappings { get; set; } = new List<IntegrationFieldMappingVM>();
        public List<IntegrationFilterVM> Filters { get; set; } = new List<IntegrationFilterVM>();
        public List<IntegrationSettingVM> Settings { get; set; } = new List<IntegrationSettingVM>();
    }
}

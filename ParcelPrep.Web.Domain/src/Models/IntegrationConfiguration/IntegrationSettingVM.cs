using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

namespace ParcelPrep.Web.Domain.Models.IntegrationConfiguration
{
    /// <summary>
    /// A named setting of the order-system integration with its values.
    /// </summary>
    public class IntegrationSettingVM
    {
        public int Id { get; set; }
        public IntegrationType IntegrationType { get; set; }
        public string Setting { get; set; }
        public List<IntegrationSettingValueVM> IntegrationSettingValues { get; set; } = new List<IntegrationSettingValueVM>();
    }
}

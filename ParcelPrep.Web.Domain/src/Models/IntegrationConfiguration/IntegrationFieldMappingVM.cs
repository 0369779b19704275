using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

namespace ParcelPrep.Web.Domain.Models.IntegrationConfiguration
{
    /// <summary>
    /// Which field of the order system fills which field of a package.
    /// </summary>
    public class IntegrationFieldMappingVM
    {
        public int Id { get; set; }
        public IntegrationType IntegrationType { get; set; }
        public string SourceProperty { get; set; }
        public string DestinationProperty { get; set; }
    }
}

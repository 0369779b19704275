using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

namespace ParcelPrep.Web.Domain.Models.IntegrationConfiguration
{
    /// <summary>
    /// A filter on the orders imported from the order system, with the values it lets through.
    /// </summary>
    public class IntegrationFilterVM
    {
        public int Id { get; set; }
        public IntegrationType IntegrationType { get; set; }
        public string Filter { get; set; }
        public List<IntegrationFilterValueVM> IntegrationFilterValues { get; set; } = new List<IntegrationFilterValueVM>();
    }
}

using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

namespace ParcelPrep.Web.Domain.Models.OrderIntegrations
{
    /// <summary>
    /// Links a sub client to an API user of the order system.
    /// </summary>
    public class MisIntegrationAssociationVM
    {
        public int MisIntegrationAssociationId { get; set; }
        public int SubClientId { get; set; }
        public string SubClientName { get; set; }
        public string ApiUserName { get; set; }
        public IntegrationType IntegrationType { get; set; }
    }
}

namespace ParcelPrep.Web.Domain.Models.OrderIntegrations
{
    /// <summary>
    /// A record of the order system already imported by a sub client.
    /// </summary>
    public class SubClientIntegrationRecords
    {
        public string SubClientName { get; set; }
        public int IntegrationRecordId { get; set; }
    }
}

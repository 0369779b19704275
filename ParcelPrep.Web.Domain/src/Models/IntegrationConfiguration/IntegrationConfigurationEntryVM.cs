namespace ParcelPrep.Web.Domain.Models.IntegrationConfiguration
{
    /// <summary>
    /// Form of the integration configuration screen: where the reference numbers come from.
    /// </summary>
    public class IntegrationConfigurationEntryVM
    {
        public string CustomerReferenceNumber1Source { get; set; }
        public string CustomerReferenceNumber2Source { get; set; }
    }
}

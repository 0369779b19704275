namespace ParcelPrep.Web.Domain.Models.IntegrationConfiguration
{
    /// <summary>
    /// A mapped value read from the order system for one order.
    /// </summary>
    public class IntegrationFieldMappingValueVM
    {
        public string Source { get; set; }
        public string Destination { get; set; }
        public string Value { get; set; }
    }
}

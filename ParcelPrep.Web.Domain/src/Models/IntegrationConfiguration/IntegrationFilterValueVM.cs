namespace ParcelPrep.Web.Domain.Models.IntegrationConfiguration
{
    /// <summary>
    /// One value of an integration filter.
    /// </summary>
    public class IntegrationFilterValueVM
    {
        public int Id { get; set; }
        public int IntegrationFilterId { get; set; }
        public string Value { get; set; }
    }
}

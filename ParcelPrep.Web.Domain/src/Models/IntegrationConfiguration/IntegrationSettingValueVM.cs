namespace ParcelPrep.Web.Domain.Models.IntegrationConfiguration
{
    /// <summary>
    /// One value of an integration setting.
    /// </summary>
    public class IntegrationSettingValueVM
    {
        public int Id { get; set; }
        public int IntegrationSettingId { get; set; }
        public string Value { get; set; }
    }
}

using DaldeZoCore.RecurlyExtensions.Models;

namespace ParcelPrep.Web.Domain.Models
{
    /// <summary>
    /// A billing subscription add-on linked to a sub client.
    /// </summary>
    public class RecurlySubscriptionAddOnVM
    {
        public int Id { get; set; }
        public int FkSubClientId { get; set; }
        public string AccountId { get; set; }
        public string SubscriptionId { get; set; }
        public string AddOnId { get; set; }
        public string Type { get; set; }
        public string Description { get; set; }
        public RecurlyAddOn RecurlyAddOn { get; set; }
    }
}

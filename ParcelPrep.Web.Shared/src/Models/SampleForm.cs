/*
 * Two multi-select groups, one for sites and one for subclients.
 */
namespace ParcelPrep.Web.Shared.Models
{
    public class SampleForm
    {
        public MultiSelectGroupVM Sites { get; set; } = new();
        public MultiSelectGroupVM SubClients { get; set; } = new();
    }
}

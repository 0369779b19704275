/*
 * Carries a client name and a free-text string for a container search.
 */
namespace ParcelPrep.Web.Shared.Models
{
    public class ContainerSearchRequestVM
    {
        public string ClientName { get; set; }
        public string SearchString { get; set; }
    }
}

/*
 * Package count for one type name.
 */
namespace ParcelPrep.Web.Shared.Models
{
    public class PackagesByType
    {
        public string Type { get; set; } = null!;
        public int Count { get; set; }
    }
}

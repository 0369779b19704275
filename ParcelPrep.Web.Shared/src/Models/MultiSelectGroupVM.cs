/*
 * Groups checkable items with a flag for checking all of them.
 */
namespace ParcelPrep.Web.Shared.Models
{
    public class MultiSelectGroupVM
    {
        public bool CheckAll { get; set; }
        public List<MultiSelectVM> Items { get; set; } = new();
    }
}

/*
 * Adds a checked flag to the SelectItemVM base.
 */
namespace ParcelPrep.Web.Shared.Models
{
    public class MultiSelectVM : SelectItemVM
    {
        public bool IsChecked { get; set; }
    }
}

/*
 * Holds a single nullable count and does not derive from Entity, so it has no Id.
 */
namespace ParcelPrep.Reports.Data.Models
{
    public class CountOutput
    {
        public int? Count { get; set; }
    }
}

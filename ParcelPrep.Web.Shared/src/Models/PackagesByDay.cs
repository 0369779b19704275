/*
 * Package count for one day, usable as a single data point.
 */
namespace ParcelPrep.Web.Shared.Models
{
    public class PackagesByDay
    {
        public DateTime Day { get; set; }
        public int Count { get; set; }
    }
}

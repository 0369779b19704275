/*
 * Holds two optional active group ids used to search bin groups.
 */
namespace ParcelPrep.Web.Domain.Models
{
    public class BinGroupSearch
    {
        public int? BinActiveGroup { get; set; }

        public int? BinMapActiveGroup { get; set; }

    }
}

/*
 * A token's type and id, both optional.
 */
namespace ParcelPrep.Web.Shared.Models
{
    public class Token
    {
        public string? Type { get; set; }
        public string? Id { get; set; }
    }
}

/*
 * Declares no members, so instances carry no data.
 */
namespace ParcelPrep.Web.Shared.Models
{
    public class EvsCodesVM
    {
    }
}

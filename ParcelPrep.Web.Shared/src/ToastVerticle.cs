/*
 * Vertical toast positions, implicitly numbered Top 0, Middle 1, Bottom 2.
 */
namespace ParcelPrep.Web.Shared
{
    public enum ToastVerticle
    {
        Top,
        Middle, 
        Bottom,

    }
}

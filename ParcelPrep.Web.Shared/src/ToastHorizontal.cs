/*
 * Horizontal toast positions, implicitly numbered Left 0, Right 1, Center 2.
 */
namespace ParcelPrep.Web.Shared
{
    public enum ToastHorizontal
    {
        Left,
        Right,
        Center,
    }
}

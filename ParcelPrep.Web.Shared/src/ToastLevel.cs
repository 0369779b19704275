/*
 * Toast severities, implicitly numbered 0 to 3 from Info to Error.
 */
namespace ParcelPrep.Web.Shared
{
    public enum ToastLevel
    {
        Info,
        Success,
        Warning,
        Error
    }
}

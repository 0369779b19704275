namespace ParcelPrep.Web.Domain.Models
{
    /// <summary>
    /// Whether a package event came from the carrier's tracking (External) or from processing here (Internal).
    /// </summary>
    public enum PackageDetailEventType
    {
        External,
        Internal
    }
}

namespace ParcelPrep.Web.Domain.Enums.Package
{
    /// <summary>
    /// Statuses of package events, stored by name.
    /// </summary>
    public enum PackageStatus
    {
        IMPORTED,
        EXCEPTION,
        PROCESSED,
        MANIFESTED,
        DELETED
    }
}

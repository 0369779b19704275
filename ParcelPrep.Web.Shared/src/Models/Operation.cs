namespace ParcelPrep.Web.Shared.Models
{
    /// <summary>
    /// Defines the supported operations.
    /// </summary>
    public enum Operation
    {
        /// <summary>
        /// Create, update or delete, with fixed values.
        /// </summary>
        Create = 0,
        Update = 1,
        Delete = 2
    }
}

namespace ParcelPrep.Web.Shared.Models
{
    /// <summary>
    /// Defines the supported dialog sizes
    /// </summary>
    public enum DialogSize
    {
        /// <summary>
        /// Large
        /// </summary>
        Large = 0,

        /// <summary>
        /// Extra large
        /// </summary>
        ExtraLarge = 1,

        /// <summary>
        /// Extra extra large
        /// </summary>
        ExtraExtraLarge = 2
    }
}

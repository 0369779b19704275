namespace ParcelPrep.Web.Domain
{
    /// <summary>
    /// Names shared by the processors: configuration keys and stored status values.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// A site or sub client name that stands for all of them.
        /// </summary>
        public const string ALL = "ALL";

        /// <summary>
        /// Configuration keys.
        /// </summary>
        public static class ConfigSettings
        {
            public const string CreatePackageApiURL = "CreatePackageApiURL";
            public const string CreatePackageApiKey = "CreatePackageApiKey";
            public const string PsvSyncJobQueue = "PsvSyncJobQueue";
        }

        /// <summary>
        /// The kinds of order system sync.
        /// </summary>
        public static class InvoiceSyncSourceType
        {
            public const string Invoice = "Invoice";
        }

        /// <summary>
        /// Pickup statuses as stored with the pickup events.
        /// </summary>
        public static class PickupSqlEvent
        {
            public const string Open = "OPEN";
            public const string Cancelled = "CANCELLED";
        }
    }
}

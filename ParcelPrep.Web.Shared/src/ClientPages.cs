namespace ParcelPrep.Web.Shared
{
    /// <summary>
    /// Page routes given to [Route] attributes. All of these are absolute paths starting with a slash.
    /// </summary>
    public static class ClientPages
    {
        public const string TrackNotificationConfigurationEdit = "/trackNotificationConfiguration/edit";
    }
}

/*
 * Role name constants. The values contain spaces, e.g. "System Administrator", unlike the
 * underscored field names.
 */
namespace ParcelPrep.Web.Shared
{
    public static class Roles
    {
        public const string System_Administrator = "System Administrator";
        public const string NoFinancialInfo = "No Financial Info";
        public const string Regular = "Regular";
        public const string Financial_User = "Financial User";
    }
}

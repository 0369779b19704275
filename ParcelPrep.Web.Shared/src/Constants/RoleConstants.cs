namespace ParcelPrep.Web.Shared.Constants.Role
{
    /// <summary>
    /// Role names for authorisation attributes, the same strings as <see cref="Roles"/>.
    /// </summary>
    public static class RoleConstants
    {
        public const string AdministratorRole = Roles.System_Administrator;
    }
}

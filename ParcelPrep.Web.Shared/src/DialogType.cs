/*
 * Dialog kinds. The last three names are aliases for the Confirm and Delete values.
 */
namespace ParcelPrep.Web.Shared
{
    public enum DialogType
    {
        Confirm = 0,
        Delete = 1,
        Default = 2,
        Confirmation = Confirm,
        PRIMARY = Confirm,
        DANGER = Delete
    }
}

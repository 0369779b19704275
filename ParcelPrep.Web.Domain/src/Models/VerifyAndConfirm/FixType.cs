namespace ParcelPrep.Web.Domain.Models.VerifyAndConfirm
{
    /// <summary>
    /// How a checked address was fixed (no value is named yet).
    /// </summary>
    public enum FixType
    {
    }
}

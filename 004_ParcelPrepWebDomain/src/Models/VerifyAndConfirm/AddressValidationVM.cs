namespace ParcelPrep.Web.Domain.Models.VerifyAndConfirm
{
    /// <summary>
    /// One version of a checked address (no member is read yet).
    /// </summary>
    public class AddressValidationVM
    {
    }
}

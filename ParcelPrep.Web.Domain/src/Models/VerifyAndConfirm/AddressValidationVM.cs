/*
 * Holds one form of a recipient address (original, suggested or saved), split into lines, city,
 * state, five- and four-digit zip, with a residential flag.
 */
namespace ParcelPrep.Web.Domain.Models.VerifyAndConfirm
{
    /// <summary>
    /// One version of a checked address.
    /// </summary>
    public class AddressValidationVM
    {
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip5 { get; set; }
        public string Zip4 { get; set; }
        public bool IsResidential { get; set; }
    }
}

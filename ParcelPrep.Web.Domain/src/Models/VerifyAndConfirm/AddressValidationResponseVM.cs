/*
 * Pairs an original address with a suggested one and the address to save, with errors, fix type
 * and a matching package.
 */
namespace ParcelPrep.Web.Domain.Models.VerifyAndConfirm
{
    public class AddressValidationResponseVM
    {
        /// <summary>
        /// Each new instance gets a fresh GUID string as its Id.
        /// </summary>
        public string Id { get; set; } = Guid.NewGuid().ToString();
        public AddressValidationVM OriginalAddress { get; set; }
        public AddressValidationVM SuggestedAddress { get; set; }
        /// <summary>
        /// Starts as an empty address, while the original and suggested addresses start null.
        /// </summary>
        public AddressValidationVM SavedAddress { get; set; } = new AddressValidationVM();
        public string Error { get; set; }
        public FixType AddressFixType { get; set; }
        public bool UseSuggested { get; set; }
        public string Error_Stat { get; set; }
        public ImportPackageFileVM MatchingPackage { get; set; }
        public bool IsSuggestion { get; set; }

    }
}

/*
 * Holds billing address, card and bank fields side by side as strings; only PrimaryPaymentMethod
 * is a nullable bool.
 */
namespace ParcelPrep.Web.Domain.Models.Financials
{
    /// <summary>
    /// A stored card or bank account of a billing account, flattened for display.
    /// </summary>
    public class PaymentMethodVM
    {
        public string AccountId { get; set; }
        /// <summary>
        /// AccountId with BillingInfoId matches the pair of ids that DeleteBillingInfo and
        /// MakeBillingInfoPrimary take.
        /// </summary>
        public string BillingInfoId { get; set; }
        public bool? PrimaryPaymentMethod { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Company { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string Region { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }
        public string Phone { get; set; }
        public string CardType { get; set; }
        /// <summary>
        /// Holds only the last four characters, not the full number.
        /// </summary>
        public string LastFourOfAccountNumber { get; set; }
        public string NameOnAccount { get; set; }
        public string RoutingNumber { get; set; }
        public string RoutingNumberBank { get; set; }
    }
}

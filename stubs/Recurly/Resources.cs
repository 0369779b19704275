// Stand-in for the billing service SDK (Recurly): the resources the billing service hands back.
namespace Recurly.Resources
{
    public class Address
    {
        public string Street1 { get; set; }
        public string Street2 { get; set; }
        public string City { get; set; }
        public string Region { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }
        public string Phone { get; set; }
    }

    /// <summary>
    /// A card or bank account. Object is one of the Recurly.Constants.PaymentMethod values.
    /// </summary>
    public class PaymentMethod
    {
        public string Object { get; set; }
        public string CardType { get; set; }
        public string LastFour { get; set; }
        public string NameOnAccount { get; set; }
        public string RoutingNumber { get; set; }
        public string RoutingNumberBank { get; set; }
    }

    public class BillingInfo
    {
        public string Id { get; set; }
        public string AccountId { get; set; }
        public bool? PrimaryPaymentMethod { get; set; }
        public string Company { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public Address Address { get; set; }
        public PaymentMethod PaymentMethod { get; set; }
    }

    public class LineItem
    {
        public string Description { get; set; }
    }

    public class Invoice
    {
        public string Id { get; set; }
        public List<LineItem> LineItems { get; set; }
    }

    /// <summary>
    /// Keeps only five of the Transaction resource's properties; the Recurly class has many more,
    /// such as the amount and currency, which this stub cannot supply.
    /// </summary>
    public class Transaction
    {
        public string Id { get; set; }
        public string Status { get; set; }
        public DateTime CreatedAt { get; set; }
        public Invoice Invoice { get; set; }
        public PaymentMethod PaymentMethod { get; set; }
    }
}

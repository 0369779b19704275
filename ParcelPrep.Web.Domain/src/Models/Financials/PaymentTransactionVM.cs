namespace ParcelPrep.Web.Domain.Models.Financials
{
    /// <summary>
    /// A payment of a billing account, timed in the site's zone.
    /// </summary>
    public class PaymentTransactionVM
    {
        public string Method { get; set; }
        public string Status { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public decimal Amount { get; set; }
        public string Memo { get; set; }
    }
}

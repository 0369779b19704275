namespace ParcelPrep.Web.Domain.Models.Financials
{
    /// <summary>
    /// Form for a prepayment: the account, the payment method and a memo.
    /// </summary>
    public class PaymentTransactionEntryVM
    {
        public string AccountId { get; set; }
        public string BillingInfoId { get; set; }
        public decimal? Amount { get; set; }
        public string Memo { get; set; }
    }
}

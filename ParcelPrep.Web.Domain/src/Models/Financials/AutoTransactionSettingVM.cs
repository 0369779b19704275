using DaldeZoCore.Common.Models.Financials;

namespace ParcelPrep.Web.Domain.Models.Financials
{
    /// <summary>
    /// When the balance of a billing account falls below Threshold, Amount is bought automatically.
    /// </summary>
    public class AutoTransactionSettingVM
    {
        public int Id { get; set; }
        public string AccountId { get; set; }
        public string BillingInfoId { get; set; }
        public decimal? Threshold { get; set; }
        public decimal? Amount { get; set; }
        public bool Enabled { get; set; }
        public DateTime? LastAutomatedTransactionDateUtc { get; set; }
        public CreditCardPaymentOption? CreditCardPaymentOption { get; set; }
    }
}

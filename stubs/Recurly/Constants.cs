// Stand-in for the billing service SDK (Recurly): the constants callers compare with.
namespace Recurly.Constants
{
    /// <summary>
    /// The kinds of payment method, as the Object of a payment method names them.
    /// </summary>
    public static class PaymentMethod
    {
        public const string CreditCard = "credit_card";
        public const string BankAccountInfo = "bank_account_info";
    }

    /// <summary>
    /// The transaction types a transaction list can be filtered by.
    /// </summary>
    public enum FilterTransactionType
    {
        Authorization,
        Capture,
        Payment,
        Purchase,
        Refund,
        Verify
    }
}

namespace ParcelPrep.Web.Domain.Models.Account
{
    /// <summary>
    /// Asks for the spendable balance of a billing account.
    /// </summary>
    public class AccountCalculatedBalanceRequest
    {
        public string RecurlyAccountId { get; set; }
    }
}

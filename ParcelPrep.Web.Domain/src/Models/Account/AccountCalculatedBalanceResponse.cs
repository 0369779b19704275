namespace ParcelPrep.Web.Domain.Models.Account
{
    /// <summary>
    /// The billing account's credit less the charges not billed yet.
    /// </summary>
    public class AccountCalculatedBalanceResponse
    {
        public decimal CalculatedBalance { get; set; }
    }
}

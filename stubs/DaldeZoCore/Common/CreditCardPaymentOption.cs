// Stand-in for the maker's common library: how an automatic top-up pays by card (no member is used).
namespace DaldeZoCore.Common.Models.Financials
{
    public enum CreditCardPaymentOption
    {
    }
}

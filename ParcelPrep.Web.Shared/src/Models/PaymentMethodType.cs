/*
 * Payment kinds that RequiredIfPaymentMethodTypeAttribute compares to decide when a field is
 * required.
 */
namespace ParcelPrep.Web.Shared.Models
{
    public enum PaymentMethodType
    {
        BankAccount = 0,
        CreditCard = 1
    }
}

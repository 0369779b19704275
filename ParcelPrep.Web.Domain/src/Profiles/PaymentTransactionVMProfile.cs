/*
 * Maps a Recurly Transaction to PaymentTransactionVM, copying Status and CreatedAt and building a
 * one-line Method label from the transaction's payment method.
 */
using AutoMapper;
using ParcelPrep.Web.Domain.Models.Financials;
using Recurly.Resources;
using DaldeZoCore.Common.Utilities;

namespace ParcelPrep.Web.Domain.Profiles;

public class PaymentTransactionVMProfile : Profile
{
    public PaymentTransactionVMProfile()
    {
        CreateMap<Transaction, PaymentTransactionVM>()
            .ForMember(ptVM => ptVM.Method, opt => opt.MapFrom(t => GetMethodFromPaymentMethod(t)))
            .ForMember(ptVM => ptVM.Status, opt => opt.MapFrom(t => t.Status))
            .ForMember(ptVM => ptVM.CreatedDateTime, opt => opt.MapFrom(t => t.CreatedAt));
    }

    private string GetMethodFromPaymentMethod(Transaction t)
    {
        // The label format is chosen by the payment method's Object kind. Any kind other than
        // credit card or bank account yields an empty string.
        switch(t.PaymentMethod.Object)
        {
            case Recurly.Constants.PaymentMethod.CreditCard:
            {
                // For example, card type "Visa" with last four "1111" gives "Visa - 1111".
                return $"{t.PaymentMethod.CardType} - {t.PaymentMethod.LastFour}";
            }
            case Recurly.Constants.PaymentMethod.BankAccountInfo:
            {
                // The routing number and its separator are dropped when absent: routing "123" with
                // last four "6789" gives "123 - 6789", otherwise just "6789".
                return ((t.PaymentMethod.RoutingNumber.HasValue() ? t.PaymentMethod.RoutingNumber + " - " : string.Empty) +
                        t.PaymentMethod.LastFour);
            }
            default:
            {
                return string.Empty;
            }
        }
    }
}

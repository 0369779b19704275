/*
 * Flattens a Recurly BillingInfo into the flat PaymentMethodVM, pulling ids and names from the
 * BillingInfo itself, bank or card details from its nested PaymentMethod, and address fields from
 * its nested Address. AutoMapper applies these member rules whenever a BillingInfo is mapped to
 * PaymentMethodVM. The only derived value is Street, which StreetFromAddress builds by joining the
 * two street lines.
 */
using AutoMapper;
using ParcelPrep.Web.Domain.Models.Financials;
using Recurly.Resources;
using DaldeZoCore.Common.Utilities;

namespace ParcelPrep.Web.Domain.Profiles;

public class PaymentMethodVMProfile : Profile
{
    public PaymentMethodVMProfile()
    {
        // BillingInfo.Id lands in BillingInfoId. Card fields (CardType) and bank fields
        // (RoutingNumber, RoutingNumberBank, NameOnAccount) both come from PaymentMethod and share
        // LastFour, so a single view model carries either kind.
        CreateMap<BillingInfo, PaymentMethodVM>()
            .ForMember(pmVM => pmVM.AccountId, opt => opt.MapFrom(bi => bi.AccountId))
            .ForMember(pmVM => pmVM.BillingInfoId, opt => opt.MapFrom(bi => bi.Id))
            .ForMember(pmVM => pmVM.PrimaryPaymentMethod, opt => opt.MapFrom(bi => bi.PrimaryPaymentMethod))
            .ForMember(pmVM => pmVM.RoutingNumberBank, opt => opt.MapFrom(bi => bi.PaymentMethod.RoutingNumberBank))
            .ForMember(pmVM => pmVM.LastFourOfAccountNumber, opt => opt.MapFrom(bi => bi.PaymentMethod.LastFour))
            .ForMember(pmVM => pmVM.NameOnAccount, opt => opt.MapFrom(bi => bi.PaymentMethod.NameOnAccount))
            .ForMember(pmVM => pmVM.RoutingNumber, opt => opt.MapFrom(bi => bi.PaymentMethod.RoutingNumber))
            .ForMember(pmVM => pmVM.Company, opt => opt.MapFrom(bi => bi.Company))
            .ForMember(pmVM => pmVM.Street, opt => opt.MapFrom(bi => StreetFromAddress(bi.Address)))
            .ForMember(pmVM => pmVM.City, opt => opt.MapFrom(bi => bi.Address.City))
            .ForMember(pmVM => pmVM.Region, opt => opt.MapFrom(bi => bi.Address.Region))
            .ForMember(pmVM => pmVM.PostalCode, opt => opt.MapFrom(bi => bi.Address.PostalCode))
            .ForMember(pmVM => pmVM.Country, opt => opt.MapFrom(bi => bi.Address.Country))
            .ForMember(pmVM => pmVM.Phone, opt => opt.MapFrom(bi => bi.Address.Phone))
            .ForMember(pmVM => pmVM.CardType, opt => opt.MapFrom(bi => bi.PaymentMethod.CardType))
            .ForMember(pmVM => pmVM.FirstName, opt => opt.MapFrom(bi => bi.FirstName))
            .ForMember(pmVM => pmVM.LastName, opt => opt.MapFrom(bi => bi.LastName));

    }

    private string StreetFromAddress(Address address)
    {
        // The comma separator is added only when Street2 passes HasValue(): "12 Main St" with
        // "Suite 4" gives "12 Main St, Suite 4", while an empty Street2 gives just "12 Main St".
        return address.Street1 + (address.Street2.HasValue() ? ", " + address.Street2 : string.Empty);
    }
}

/*
 * Registers a two-way AutoMapper map between ShippingAddress and ShippingAddressVM, matched by
 * member name.
 */
using AutoMapper;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models;

namespace ParcelPrep.Web.Domain.Profiles;

public class ShippingAddressProfile : Profile
{
    public ShippingAddressProfile()
    {
        CreateMap<ShippingAddress, ShippingAddressVM>()
            .ReverseMap();
    }
}

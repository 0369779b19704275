/*
 * Maps a Pickup to PickupViewVM, taking the time zone from its sub-client and converting each
 * pickup event with the PickupEvent map, which matches members by name.
 */
using AutoMapper;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models;

namespace ParcelPrep.Web.Domain.Profiles;

public class PickupProfile : Profile
{
    public PickupProfile()
    {
        CreateMap<Pickup, PickupViewVM>()
            .ForMember(x => x.SubClientTimeZone, opt => opt.MapFrom(x => x.FkSubClient.TimeZone))
            .ForMember(x => x.Events, opt => opt.MapFrom(x => x.FkPickupEvents));
        CreateMap<PickupEvent, PickupViewEventVM>();
    }
}

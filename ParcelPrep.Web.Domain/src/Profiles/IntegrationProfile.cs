/*
 * Maps integration connections to their view model, with a reverse map back to the entity.
 */
using AutoMapper;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models;

namespace ParcelPrep.Web.Domain.Profiles
{
    public class IntegrationProfile : Profile
    {
        public IntegrationProfile()
        {
            // The three master-account flags come from the connection's FkSubClient, so it must be
            // loaded; the USPS flag reads IsSystemRateEnabled.
            CreateMap<IntegrationConnection, IntegrationConnectionVM>()
                .ForMember(x => x.UseMasterUPSAccount, opt => opt.MapFrom(x => x.FkSubClient.UseMasterUpsAccount))
                .ForMember(x => x.UseMasterUSPSAccount, opt => opt.MapFrom(x => x.FkSubClient.IsSystemRateEnabled))
                .ForMember(x => x.UseMasterFedExAccount, opt => opt.MapFrom(x => x.FkSubClient.UseMasterFedExAccount))
                .ReverseMap();
        }
    }
}

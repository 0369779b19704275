/*
 * Registers AutoMapper maps for rate estimate requests, JSON DTOs, groups, events, view models and
 * rates. Only the detail-request and rate maps also go in reverse.
 */
using AutoMapper;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models;
using DaldeZoCore.ParcelPrepExtensions.Models.JsonDtos;

namespace ParcelPrep.Web.Domain.Profiles;

public class RateProfile : Profile
{
    public RateProfile() 
    {
        // ReverseMap lets a RateEstimateJson map back to a RateEstimateDetailRequest as well.
        CreateMap<RateEstimateDetailRequest, RateEstimateJson>()
            .ForMember(x => x.ToZip5, opt => opt.MapFrom(x => x.ToZip5))
            .ReverseMap();

        CreateMap<RateEstimateRequest, RateEstimateGroup>();

        CreateMap<RateEstimateGroup, RateEstimateManagementGridVM>();
        
        CreateMap<RateEstimateGroupEvent, RateEstimateEventsVM>();

        CreateMap<Rate, RateVM>()
            .ReverseMap();
    }
}

/*
 * Registers AutoMapper maps for Site: a two-way map to its view model, and a one-way map to the
 * file JSON.
 */
using AutoMapper;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models;
using DaldeZoCore.ParcelPrepExtensions.Models.JsonDtos;

namespace ParcelPrep.Web.Domain.Profiles
{
    public class SiteProfile : Profile
    {
        public SiteProfile()
        {
            CreateMap<Site, SiteVM>()
                .ReverseMap();

            CreateMap<Site, SiteFileJson>()
                .ForMember(x => x.IdSql, opt => opt.MapFrom(x => x.Id));
        }
    }
}

/*
 * Registers AutoMapper maps for clients. Shipping address profiles map to and from their view
 * model, clients map to a JSON file DTO with Id carried as IdSql, and clients map to a view model
 * whose dates become display text.
 */
using AutoMapper;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models;
using DaldeZoCore.ParcelPrepExtensions.Models.JsonDtos;

namespace ParcelPrep.Web.Domain.Profiles
{
    public class ClientProfile : Profile
    {
        public ClientProfile()
        {
            CreateMap<ShippingAddressProfile, ShippingAddressVM>().ReverseMap();

            CreateMap<Client, ClientFileJson>()
                .ForMember(x=>x.IdSql, opt=>opt.MapFrom(x=>x.Id)).ReverseMap();
            
            // Start and published dates are formatted as "MM/dd/yyyy hh:mm tt", a 12-hour clock
            // with an AM/PM marker.
            CreateMap<Client, ClientVM>()
                .ForMember(x=>x.LocalStartDate, opt=>opt.MapFrom(x=>x.StartDateUtc.ToString("MM/dd/yyyy hh:mm tt")))
                .ForMember(x => x.LocalPublishedDate, opt => opt.MapFrom(x => x.PublishedDateUtc.ToString("MM/dd/yyyy hh:mm tt")))
                .ReverseMap();
        }
    }
}

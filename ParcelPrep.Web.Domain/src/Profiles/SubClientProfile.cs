/*
 * Registers AutoMapper maps for sub-clients, their markups and integration connections, targeting
 * view models, info models and JSON file DTOs. The integration JSON is built from either the view
 * model or the SQL entity, with the same member renames.
 */
using AutoMapper;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models;
using DaldeZoCore.ParcelPrepExtensions.Models.JsonDtos;

namespace ParcelPrep.Web.Domain.Profiles
{
    public class SubClientProfile : Profile
    {
        public SubClientProfile()
        {
            CreateMap<SubClient, SubClientVM>()
                .ReverseMap();

            // Renames Id to SubClientMarkupId and flattens the sub-client name from the
            // FkSubClient navigation. The reverse map ignores FkSubClient, so mapping back never
            // fills that navigation from the view model.
            CreateMap<SubClientMarkup, SubClientMarkupVM>()
                .ForMember(x => x.SubClientMarkupId, opt => opt.MapFrom(x => x.Id))
                .ForMember(x => x.SubClientName, opt => opt.MapFrom(x => x.FkSubClient.Name))
                .ReverseMap()
                .ForMember(x => x.FkSubClient, opt => opt.Ignore());

            CreateMap<SubClientMarkup, SubClientMarkupInfo>()
                .ReverseMap()
                .ForMember(x => x.FkSubClient, opt => opt.Ignore());

            // Integration - view model to json
            CreateMap<IntegrationConnectionVM, SubClientIntegrationJson>()
                .ForMember(x => x.IdSql, opt => opt.MapFrom(x => x.Id))
                .ForMember(x => x.ClientId, opt => opt.MapFrom(x => x.OAuthClientId))
                .ForMember(x => x.Secret, opt => opt.MapFrom(x => x.OAuthSecret));

            // Integration - sql to json
            CreateMap<IntegrationConnection, SubClientIntegrationJson>()
                .ForMember(x => x.IdSql, opt => opt.MapFrom(x => x.Id))
                .ForMember(x => x.ClientId, opt => opt.MapFrom(x => x.OAuthClientId))
                .ForMember(x => x.Secret, opt => opt.MapFrom(x => x.OAuthSecret));

            // SubClient - sql to json
            CreateMap<SubClient, SubClientFileJson>()
                .ForMember(x => x.IdSql, opt => opt.MapFrom(x => x.Id));
        }
    }
}

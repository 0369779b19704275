/*
 * Maps stored MIS integration associations to their view model for reads, renaming the key and
 * sub-client id and flattening the linked sub-client's name.
 */
using AutoMapper;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models.OrderIntegrations;


namespace ParcelPrep.Web.Domain.Profiles
{
    public class MisIntegrationAssociationProfile : Profile
    {
        //From POCO to Model for selecting db records
        public MisIntegrationAssociationProfile()
        {
            // SubClientName comes through the FkSubClient navigation, so the query must load that
            // record for the name to be filled.
            CreateMap<MisIntegrationAssociation, MisIntegrationAssociationVM>()
                .ForMember(dst => dst.SubClientId, opt => opt.MapFrom(src => src.FkSubClientId))
                .ForMember(dst => dst.SubClientName, opt => opt.MapFrom(src => src.FkSubClient.Name))
                .ForMember(dst => dst.MisIntegrationAssociationId, opt => opt.MapFrom(src => src.Id));
        }
    }
}

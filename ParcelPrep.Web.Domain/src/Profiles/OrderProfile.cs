/*
 * Maps order view models and imported order view models onto stored Order records, and stored
 * orders onto per sub-client integration record summaries. Order view models rename the sub-client
 * and MIS association ids to foreign-key columns, while imports rely only on matching member
 * names.
 */
using AutoMapper;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models.Orders;
using ParcelPrep.Web.Domain.Models.OrderIntegrations;

namespace ParcelPrep.Web.Domain.Profiles
{
    public class OrderProfile : Profile
    {
        public OrderProfile()
        {
            #region Order
            CreateMap<OrderVM, Order>()
                .ForMember(dst => dst.FkSubClientId, opt => opt.MapFrom(src => src.SubClientId))
                .ForMember(dst => dst.FkMisIntegrationAssociationId, opt => opt.MapFrom(src => src.MisIntegrationAssociationId));

            CreateMap<ImportOrderVM, Order>();
            #endregion Order

            #region Integrations
            // SubClientName is read through the FkSubClient navigation, so it is filled only when
            // that related sub-client is loaded.
            CreateMap<Order, SubClientIntegrationRecords>()
                .ForMember(dst => dst.SubClientName, opt => opt.MapFrom(src => src.FkSubClient.Name))
                .ForMember(dst => dst.IntegrationRecordId, opt => opt.MapFrom(src => src.IntegrationRecordId));
            #endregion Integrations
        }

    }
}

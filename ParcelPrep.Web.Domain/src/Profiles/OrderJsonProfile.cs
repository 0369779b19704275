/*
 * Registers an AutoMapper map from this profile type to the stored Order record.
 */
using AutoMapper;

namespace ParcelPrep.Web.Domain.Profiles
{
    public class OrderJsonProfile : Profile
    {
        public OrderJsonProfile()
        {
            CreateMap<OrderJsonProfile, Reports.Data.Models.Order>();
        }
    }
}

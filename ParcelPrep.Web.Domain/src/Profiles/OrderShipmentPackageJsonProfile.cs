/*
 * Maps stored packages to the order shipment package JSON DTO. The database key goes into IdSql,
 * and the other members are matched by name.
 */
using AutoMapper;
using ParcelPrep.Reports.Data.Models;
using DaldeZoCore.ParcelPrepExtensions.Models.JsonDtos.OrderShipment;

namespace ParcelPrep.Web.Domain.Profiles
{
    public class OrderShipmentPackageJsonProfile : Profile
    {
        public OrderShipmentPackageJsonProfile()
        {
            CreateMap<Package, OrderShipmentPackageJson>()
                .ForMember(dest => dest.IdSql, opt => opt.MapFrom(src => src.Id));
            
        }
    }
}

/*
 * Maps stored order shipments to their JSON DTO. The database id is copied into IdSql, and
 * ShipDate is set to the current UTC date at mapping time rather than taken from any stored value.
 */
using AutoMapper;
using ParcelPrep.Reports.Data.Models;
using DaldeZoCore.ParcelPrepExtensions.Models.JsonDtos.OrderShipment;
using System;

namespace ParcelPrep.Web.Domain.Profiles
{
    public class OrderShipmentJsonProfile : Profile
    {
        public OrderShipmentJsonProfile()
        {
            CreateMap<OrderShipment, OrderShipmentJson>()
                .ForMember(dest => dest.ShipDate, opt => opt.MapFrom(src => DateTime.UtcNow.Date))
                .ForMember(dest => dest.IdSql, opt => opt.MapFrom(src => src.Id));
        }
    }
}

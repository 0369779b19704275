/*
 * Registers three AutoMapper maps into the OrderShipment entity, from a view model, a JSON DTO and
 * an import view model, each copying members by matching names.
 */
using AutoMapper;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models.OrderShipments;
using DaldeZoCore.ParcelPrepExtensions.Models.JsonDtos.OrderShipment;

namespace ParcelPrep.Web.Domain.Profiles
{
    public class OrderShipmentProfile : Profile
    {
        public OrderShipmentProfile()
        {
            CreateMap<OrderShipmentVM, OrderShipment>();
            CreateMap<OrderShipmentJson, OrderShipment>();
            CreateMap<ImportOrderShipmentVM, OrderShipment>();                       
        }
    }
}

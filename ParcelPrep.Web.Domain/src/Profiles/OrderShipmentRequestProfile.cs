/*
 * Registers convention-based maps that build an OrderShipmentRequest from an order view model or
 * an OrderShipment entity, copying members by matching names.
 */
using AutoMapper;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models.Orders;
using ParcelPrep.Web.Domain.Models.OrderShipments;

namespace ParcelPrep.Web.Domain.Profiles
{
    public class OrderShipmentRequestProfile : Profile
    {
        public OrderShipmentRequestProfile()
        {
            CreateMap<OrderVM, OrderShipmentRequest>();
            CreateMap<OrderShipment, OrderShipmentRequest>();
        }
    }
}

/*
 * Defines how sync rows become view models and how those view models become orders and shipments.
 * Entity-to-view-model maps come first and copy same-named members by AutoMapper convention. An
 * invoice view model then feeds both an order and a shipment, and a job view model feeds a
 * shipment. The invoice id is stored as the order's record id and as the shipment's parent id,
 * which ties the two together. A sync status row gets renamed key members.
 */
using AutoMapper;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models.OrderIntegrations;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;
using ParcelPrep.Web.Domain.Models.Orders;
using ParcelPrep.Web.Domain.Models.OrderShipments;

namespace ParcelPrep.Web.Domain.Profiles
{
	public class PsvSyncProfile : Profile
	{
		public PsvSyncProfile()
		{
			// No member options are given, so only members whose names match between the entity
			// and its view model are filled; a member with no match stays at its default.
			CreateMap<PsvInvoiceSync, PsvInvoiceSyncVM>();

            CreateMap<PsvJobSync, PsvJobSyncVM>();
            CreateMap<PsvAccountSync, PsvAccountSyncVM>();

            // Bill-to fields fill the order's From side, and the constant status and
            // IntegrationType.None mark every mapped order as imported. Members not listed here
            // are still copied wherever names match.
            CreateMap<PsvInvoiceSyncVM, OrderVM>()
                // The sync row's own id is not an order's or a shipment's.
                .ForMember(dst => dst.Id, opt => opt.Ignore())
                .ForMember(dst => dst.IntegrationRecordId, opt => opt.MapFrom(src => src.InvoiceId))
                .ForMember(dst => dst.OrderStatus, opt => opt.MapFrom(src => "IMPORTED"))
                .ForMember(dst => dst.Title, opt => opt.MapFrom(src => src.Title))
                .ForMember(dst => dst.OrderNumber, opt => opt.MapFrom(src => src.InvoiceNumber))
                .ForMember(dst => dst.ExternalCreateDate, opt => opt.MapFrom(src => src.Created))
                .ForMember(dst => dst.IntegrationType, opt => opt.MapFrom(src => IntegrationType.None))
                .ForMember(dst => dst.AccountName, opt => opt.MapFrom(src => src.AccountName))
                .ForMember(dst => dst.Carrier, opt => opt.MapFrom(src => src.ShippingMethodName))
                .ForMember(dst => dst.FromFirm, opt => opt.MapFrom(src => src.BillToCompany))
                .ForMember(dst => dst.FromName, opt => opt.MapFrom(src => src.BillToName))
                .ForMember(dst => dst.FromPhone, opt => opt.MapFrom(src => src.BillToPhone))
                .ForMember(dst => dst.FromAddressLine1, opt => opt.MapFrom(src => src.BillToStreet1))
                .ForMember(dst => dst.FromAddressLine2, opt => opt.MapFrom(src => src.BillToStreet2))
                .ForMember(dst => dst.FromCity, opt => opt.MapFrom(src => src.BillToCity))
                .ForMember(dst => dst.FromState, opt => opt.MapFrom(src => src.BillToState))
                .ForMember(dst => dst.FromZip5, opt => opt.MapFrom(src => src.BillToZip))
                ;

            // Sets IntegrationParentId from the same InvoiceId that becomes the order's
            // IntegrationRecordId, so a shipment made from an invoice points back to the order
            // made from that invoice. Bill-to goes to From and ship-to goes to To; the Carrier
            // source is the same as in the order map.
            CreateMap<PsvInvoiceSyncVM, OrderShipmentVM>()
                // The sync row's own id is not an order's or a shipment's.
                .ForMember(dst => dst.Id, opt => opt.Ignore())
                .ForMember(dst => dst.OrderShipmentStatus, opt => opt.MapFrom(src => "IMPORTED"))
                .ForMember(dst => dst.IntegrationParentId, opt => opt.MapFrom(src => src.InvoiceId))
                .ForMember(dst => dst.Carrier, opt => opt.MapFrom(src => src.ShippingMethodName))

                .ForMember(dst => dst.FromFirm, opt => opt.MapFrom(src => src.BillToCompany))
                .ForMember(dst => dst.FromName, opt => opt.MapFrom(src => src.BillToName))
                .ForMember(dst => dst.FromPhone, opt => opt.MapFrom(src => src.BillToPhone))
                .ForMember(dst => dst.FromAddressLine1, opt => opt.MapFrom(src => src.BillToStreet1))
                .ForMember(dst => dst.FromAddressLine2, opt => opt.MapFrom(src => src.BillToStreet2))
                .ForMember(dst => dst.FromCity, opt => opt.MapFrom(src => src.BillToCity))
                .ForMember(dst => dst.FromState, opt => opt.MapFrom(src => src.BillToState))
                .ForMember(dst => dst.FromZip5, opt => opt.MapFrom(src => src.BillToZip))

                .ForMember(dst => dst.ToFirm, opt => opt.MapFrom(src => src.ShipToCompany))
                .ForMember(dst => dst.ToName, opt => opt.MapFrom(src => src.ShipToName))
                .ForMember(dst => dst.ToPhone, opt => opt.MapFrom(src => src.ShipToPhone))
                .ForMember(dst => dst.ToAddressLine1, opt => opt.MapFrom(src => src.ShipToStreet1))
                .ForMember(dst => dst.ToAddressLine2, opt => opt.MapFrom(src => src.ShipToStreet2))
                .ForMember(dst => dst.ToCity, opt => opt.MapFrom(src => src.ShipToCity))
                .ForMember(dst => dst.ToState, opt => opt.MapFrom(src => src.ShipToState))
                .ForMember(dst => dst.ToZip5, opt => opt.MapFrom(src => src.ShipToZip))
                ;

            // The members set explicitly here (record id, description, number, quantity, location)
            // differ from those the invoice-to-shipment map sets, apart from the ignored Id.
            // OrderShipmentNumber is a string, so a JobIndex of 3 becomes "3". The job id becomes
            // the shipment's own IntegrationRecordId, not its parent id.
            CreateMap<PsvJobSyncVM, OrderShipmentVM>()
                // The sync row's own id is not an order's or a shipment's.
                .ForMember(dst => dst.Id, opt => opt.Ignore())
                .ForMember(dst => dst.IntegrationRecordId, opt => opt.MapFrom(src => src.JobId))
                .ForMember(dst => dst.Description, opt => opt.MapFrom(src => src.Description))
                .ForMember(dst => dst.OrderShipmentNumber, opt => opt.MapFrom(src => src.JobIndex.ToString()))
                .ForMember(dst => dst.Quantity, opt => opt.MapFrom(src => src.QuantityOrdered))
                .ForMember(dst => dst.Location, opt => opt.MapFrom(src => src.ProductionLocationName))
                ;

            CreateMap<PsvAccountSync, PsvAccountSyncVM>();

            // The entity's Id and FkSubClientId have no same-named members in the view model, so
            // they are mapped explicitly to PsvSyncStatusId and SubClientId; the remaining members
            // are matched by name.
            CreateMap<PsvSyncStatus, PsvSyncStatusVM>()
                .ForMember(dst => dst.PsvSyncStatusId, opt => opt.MapFrom(src => src.Id))
                .ForMember(dst => dst.SubClientId, opt => opt.MapFrom(src => src.FkSubClientId))
                ;
        }
    }
}

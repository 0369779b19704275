/*
 * Builds the AutoMapper rules that turn three source shapes into OrderVM: report-database orders,
 * imported order rows and PrintSmithVision invoices. There is also an OrderVM-to-OrderVM map for
 * copying one view model onto another. Imported rows pass each string through Truncate so it fits
 * a fixed length. Invoices supply their bill-to address as the order's From fields and get a fixed
 * status and integration type. The rules take effect once the profile is added to an AutoMapper
 * configuration and Map is called.
 */
using AutoMapper;
using ParcelPrep.Web.Domain.Models.Orders;
using DaldeZoCore.Integrations.Models.PrintSmithVision;
using DaldeZoCore.Common.Utilities;

namespace ParcelPrep.Web.Domain.Profiles
{
    public class OrderVMProfile : Profile
    {


        public OrderVMProfile()
        {
            // Identity map, so Map can copy every same-named member from one OrderVM onto another
            // instance.
            CreateMap<OrderVM, OrderVM>();
            // Only the three members whose names differ are listed; the rest are matched by name.
            CreateMap<ParcelPrep.Reports.Data.Models.Order, OrderVM>()
                .ForMember(ovm => ovm.OrderCreateDateUtc, opt => opt.MapFrom(o => o.CreateDateUtc))
                .ForMember(ovm => ovm.SubClientId, opt => opt.MapFrom(o => o.FkSubClientId))
                .ForMember(ovm => ovm.MisIntegrationAssociationId, opt => opt.MapFrom(o => o.FkMisIntegrationAssociationId));
            
            // Each listed string is cut to its limit, and a null source becomes an empty string
            // rather than null; unlisted members still map by name.
            CreateMap<ImportOrderVM, OrderVM>()
                .ForMember(ovm => ovm.OrderNumber, opt => opt.MapFrom(iovm => Truncate(iovm.OrderNumber, 120)))
                .ForMember(ovm => ovm.Title, opt => opt.MapFrom(iovm => Truncate(iovm.Title, 120)))
                .ForMember(ovm => ovm.FromName, opt => opt.MapFrom(iovm => Truncate(iovm.FromName, 120)))
                .ForMember(ovm => ovm.FromFirm, opt => opt.MapFrom(iovm => Truncate(iovm.FromFirm, 120)))
                .ForMember(ovm => ovm.FromAddressLine1, opt => opt.MapFrom(iovm => Truncate(iovm.FromAddressLine1, 120)))
                .ForMember(ovm => ovm.FromAddressLine2, opt => opt.MapFrom(iovm => Truncate(iovm.FromAddressLine2, 120)))
                .ForMember(ovm => ovm.FromCity, opt => opt.MapFrom(iovm => Truncate(iovm.FromCity, 120)))
                .ForMember(ovm => ovm.FromState, opt => opt.MapFrom(iovm => Truncate(iovm.FromState, 2)))
                .ForMember(ovm => ovm.FromZip5, opt => opt.MapFrom(iovm => Truncate(iovm.FromZip5, 5)))
                .ForMember(ovm => ovm.FromZip4, opt => opt.MapFrom(iovm => Truncate(iovm.FromZip4, 4)))
                .ForMember(ovm => ovm.FromPhone, opt => opt.MapFrom(iovm => Truncate(iovm.FromPhone, 24)));

            // OrderStatus is always "IMPORTED" and IntegrationType always None here, whatever the
            // invoice holds; unlike the import map, these values are not truncated.
            CreateMap<Invoice, OrderVM>()
                .ForMember(dst => dst.IntegrationRecordId, opt => opt.MapFrom(src => src.InvoiceId))
                .ForMember(dst => dst.OrderStatus, opt => opt.MapFrom(src => "IMPORTED"))
                .ForMember(dst => dst.Title, opt => opt.MapFrom(src => src.Title))
                .ForMember(dst => dst.OrderNumber, opt => opt.MapFrom(src => src.InvoiceNumber))
                .ForMember(dst => dst.ExternalCreateDate, opt => opt.MapFrom(src => src.OrderedDate))
                .ForMember(dst => dst.IntegrationType, opt => opt.MapFrom(src => DaldeZoCore.ParcelPrepExtensions.Models.Integration.IntegrationType.None))

                .ForMember(dst => dst.AccountName, opt => opt.MapFrom(src => src.Account.AccountName))
                .ForMember(dst => dst.Carrier, opt => opt.MapFrom(src => src.ShippingMethod.Name))

                .ForMember(dst => dst.FromFirm, opt => opt.MapFrom(src => src.BillToAddress.Company))
                .ForMember(dst => dst.FromName, opt => opt.MapFrom(src => GetFromAddressName(src)))
                .ForMember(dst => dst.FromPhone, opt => opt.MapFrom(src => src.BillToAddress.Phone))
                .ForMember(dst => dst.FromAddressLine1, opt => opt.MapFrom(src => src.BillToAddress.Street1))
                .ForMember(dst => dst.FromAddressLine2, opt => opt.MapFrom(src => src.BillToAddress.Street2))
                .ForMember(dst => dst.FromCity, opt => opt.MapFrom(src => src.BillToAddress.City))
                .ForMember(dst => dst.FromState, opt => opt.MapFrom(src => src.BillToAddress.State))
                .ForMember(dst => dst.FromZip5, opt => opt.MapFrom(src => src.BillToAddress.Zip));
        }


        /// <summary>
        /// Returns the first length characters, for example ("ABCDEF", 2) gives "AB" and ("A", 2)
        /// gives "A", while null gives "".
        /// </summary>
        private string Truncate(string value, int length)
        {
            if (value == null) { value = string.Empty; }

            if (value.Length >= length) { return value.Substring(0, length); }

            else { return value; }
        }

        /// <summary>
        /// Uses the bill-to company as the name whenever HasValue reports the bill-to Name as
        /// having no value.
        /// </summary>
        private string GetFromAddressName(Invoice invoice)
        {
            if (!invoice.BillToAddress.Name.HasValue()) { return invoice.BillToAddress.Company; }

            return invoice.BillToAddress.Name;
        }
    }
}

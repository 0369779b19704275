/*
 * Sets up AutoMapper maps that build the shipment view model from four sources: a stored order
 * shipment, an imported shipment view model, an invoice and a job. Each map names only the members
 * that need renaming, a default or a computed value, and leaves the rest to AutoMapper's matching
 * of same-named members. The private helpers run inside the mapping expressions, so they execute
 * each time an object is mapped, not when the maps are registered. The import map cuts strings to
 * fixed lengths. The invoice and job maps fill different members of the same target type.
 */
namespace ParcelPrep.Web.Domain.Profiles
{
    using AutoMapper;
    using ParcelPrep.Reports.Data.Models;
    using ParcelPrep.Web.Domain.Models.OrderShipments;
    using DaldeZoCore.Common.Utilities;
    using DaldeZoCore.Integrations.Models.PrintSmithVision;
    using DaldeZoCore.ParcelPrepExtensions.Models.Integration;
    /// <summary>
    /// The maps take effect only after this profile is added to an AutoMapper configuration, which
    /// runs the constructor once to register them.
    /// </summary>
    public class OrderShipmentVMProfile : Profile
    {
        /// <summary>
        /// Each CreateMap call registers one source-to-target pair. A second map for the same pair
        /// would clash with the one made here.
        /// </summary>
        public OrderShipmentVMProfile()
        {
            // The creation date is read from a differently named source member. A blank output
            // file name becomes an empty string. The integration type and account name come from
            // the shipment's linked order through helpers that tolerate a missing order.
            CreateMap<OrderShipment, OrderShipmentVM>()
                .ForMember(osvm => osvm.OrderShipmentCreateDateUtc, opt => opt.MapFrom(os => os.CreateDateUtc))
                .ForMember(osvm => osvm.OutputFileName, opt => opt.MapFrom(os => StringUtility.HasValue(os.OutputFileName) ? os.OutputFileName : string.Empty))
                .ForMember(osvm => osvm.IntegrationType, opt => opt.MapFrom(os => GetIntegrationType(os)))
                .ForMember(osvm => osvm.AccountName, opt => opt.MapFrom(os => GetAccountName(os)));

            // Every address field is cut to a fixed maximum: 120 characters for names, firms,
            // address lines and cities, 2 for state, 5 and 4 for the ZIP parts, and 24 for phone.
            // For example, a state of "Texas" becomes "Te". Because of Truncate, these fields come
            // out empty rather than null when the import has no value.
            CreateMap<ImportOrderShipmentVM, OrderShipmentVM>()
                .ForMember(osvm => osvm.FromName, opt => opt.MapFrom(iosvm => this.Truncate(iosvm.FromName, 120)))
                .ForMember(osvm => osvm.FromFirm, opt => opt.MapFrom(iosvm => this.Truncate(iosvm.FromFirm, 120)))
                .ForMember(osvm => osvm.FromAddressLine1, opt => opt.MapFrom(iosvm => this.Truncate(iosvm.FromAddressLine1, 120)))
                .ForMember(osvm => osvm.FromAddressLine2, opt => opt.MapFrom(iosvm => this.Truncate(iosvm.FromAddressLine2, 120)))
                .ForMember(osvm => osvm.FromCity, opt => opt.MapFrom(iosvm => this.Truncate(iosvm.FromCity, 120)))
                .ForMember(osvm => osvm.FromState, opt => opt.MapFrom(iosvm => this.Truncate(iosvm.FromState, 2)))
                .ForMember(osvm => osvm.FromZip5, opt => opt.MapFrom(iosvm => this.Truncate(iosvm.FromZip5, 5)))
                .ForMember(osvm => osvm.FromZip4, opt => opt.MapFrom(iosvm => this.Truncate(iosvm.FromZip4, 4)))
                .ForMember(osvm => osvm.FromPhone, opt => opt.MapFrom(iosvm => this.Truncate(iosvm.FromPhone, 24)))
                .ForMember(osvm => osvm.ToName, opt => opt.MapFrom(iosvm => this.Truncate(iosvm.ToName, 120)))
                .ForMember(osvm => osvm.ToFirm, opt => opt.MapFrom(iosvm => this.Truncate(iosvm.ToFirm, 120)))
                .ForMember(osvm => osvm.ToAddressLine1, opt => opt.MapFrom(iosvm => this.Truncate(iosvm.ToAddressLine1, 120)))
                .ForMember(osvm => osvm.ToAddressLine2, opt => opt.MapFrom(iosvm => this.Truncate(iosvm.ToAddressLine2, 120)))
                .ForMember(osvm => osvm.ToCity, opt => opt.MapFrom(iosvm => this.Truncate(iosvm.ToCity, 120)))
                .ForMember(osvm => osvm.ToState, opt => opt.MapFrom(iosvm => this.Truncate(iosvm.ToState, 2)))
                .ForMember(osvm => osvm.ToZip5, opt => opt.MapFrom(iosvm => this.Truncate(iosvm.ToZip5, 5)))
                .ForMember(osvm => osvm.ToZip4, opt => opt.MapFrom(iosvm => this.Truncate(iosvm.ToZip4, 4)))
                .ForMember(osvm => osvm.ToPhone, opt => opt.MapFrom(iosvm => this.Truncate(iosvm.ToPhone, 24)));

            #region PSV Invoice to OrderShipmentVM
            // The status is always the constant "IMPORTED", and the invoice id becomes the
            // integration parent id. The bill-to address fills the From side and the ship-to
            // address fills the To side. The Zip value goes to Zip5 only. These values are copied
            // as they are, without the length cuts used in the import map.
            CreateMap<Invoice, OrderShipmentVM>()
                .ForMember(dst => dst.OrderShipmentStatus, opt => opt.MapFrom(src => "IMPORTED"))
                .ForMember(dst => dst.IntegrationParentId, opt => opt.MapFrom(src => src.InvoiceId))
                .ForMember(dst => dst.Carrier, opt => opt.MapFrom(src => src.ShippingMethod.Name))
                .ForMember(dst => dst.FromFirm, opt => opt.MapFrom(src => src.BillToAddress.Company))
                .ForMember(dst => dst.FromName, opt => opt.MapFrom(src => this.GetFromAddressName(src)))
                .ForMember(dst => dst.FromPhone, opt => opt.MapFrom(src => src.BillToAddress.Phone))
                .ForMember(dst => dst.FromAddressLine1, opt => opt.MapFrom(src => src.BillToAddress.Street1))
                .ForMember(dst => dst.FromAddressLine2, opt => opt.MapFrom(src => src.BillToAddress.Street2))
                .ForMember(dst => dst.FromCity, opt => opt.MapFrom(src => src.BillToAddress.City))
                .ForMember(dst => dst.FromState, opt => opt.MapFrom(src => src.BillToAddress.State))
                .ForMember(dst => dst.FromZip5, opt => opt.MapFrom(src => src.BillToAddress.Zip))
                .ForMember(dst => dst.ToFirm, opt => opt.MapFrom(src => src.ShipToAddress.Company))
                .ForMember(dst => dst.ToName, opt => opt.MapFrom(src => this.GetToAddressName(src)))
                .ForMember(dst => dst.ToPhone, opt => opt.MapFrom(src => src.ShipToAddress.Phone))
                .ForMember(dst => dst.ToAddressLine1, opt => opt.MapFrom(src => src.ShipToAddress.Street1))
                .ForMember(dst => dst.ToAddressLine2, opt => opt.MapFrom(src => src.ShipToAddress.Street2))
                .ForMember(dst => dst.ToCity, opt => opt.MapFrom(src => src.ShipToAddress.City))
                .ForMember(dst => dst.ToState, opt => opt.MapFrom(src => src.ShipToAddress.State))
                .ForMember(dst => dst.ToZip5, opt => opt.MapFrom(src => src.ShipToAddress.Zip));
            #endregion

            #region PSV Job to OrderShipmentVM
            // The job id becomes the integration record id, and the numeric job index is turned
            // into a string for the shipment number. None of these members overlap with those set
            // by the invoice map.
            CreateMap<Job, OrderShipmentVM>()
                .ForMember(dst => dst.IntegrationRecordId, opt => opt.MapFrom(src => src.JobId))
                .ForMember(dst => dst.Description, opt => opt.MapFrom(src => src.Description))
                .ForMember(dst => dst.OrderShipmentNumber, opt => opt.MapFrom(src => src.JobIndex.ToString()))
                .ForMember(dst => dst.Quantity, opt => opt.MapFrom(src => src.QuantityOrdered));
            #endregion
        }

        /// <summary>
        /// A length of zero returns an empty string. A negative length reaches Substring and makes
        /// it throw ArgumentOutOfRangeException.
        /// </summary>
        private string Truncate(string value, int length)
        {
            // Null is replaced before Length is read, because reading Length on null would throw.
            if (value == null)
            {
                value = string.Empty;
            }

            // Cuts the value to at most length characters, so "123456789" with length 5 gives
            // "12345" and "TX" with length 2 stays "TX". A null input comes back as an empty
            // string, so imported fields that are cut here are never null.
            return value.Length >= length ? value.Substring(0, length) : value;
        }

        /// <summary>
        /// When both the name and the company have no value, the company value is returned as it
        /// is, so the sender name may still be blank.
        /// </summary>
        private string GetFromAddressName(Invoice invoice)
        {
            // Falls back to the bill-to company when the bill-to name has no value, so a
            // company-only address still fills the sender name.
            return StringUtility.HasValue(invoice.BillToAddress.Name) ? invoice.BillToAddress.Name : invoice.BillToAddress.Company;
        }

        /// <summary>
        /// Used only for ToName. Like the bill-to version, it returns the company value unchanged
        /// when both fields have no value.
        /// </summary>
        private string GetToAddressName(Invoice invoice)
        {
            // Falls back to the ship-to company when the ship-to name has no value, so a
            // company-only address still fills the recipient name.
            return StringUtility.HasValue(invoice.ShipToAddress.Name) ? invoice.ShipToAddress.Name : invoice.ShipToAddress.Company;
        }

        /// <summary>
        /// Returns a nullable value, so a shipment without an order maps to no integration type
        /// rather than the enum's default member.
        /// </summary>
        private IntegrationType? GetIntegrationType(OrderShipment orderShipment)
        {
            // Null when the shipment or its order is missing, which leaves the view model's
            // integration type unset.
            return orderShipment?.FkOrder?.IntegrationType;
        }

        /// <summary>
        /// Feeds AccountName in the stored-shipment map, so the view model never carries a null
        /// account name.
        /// </summary>
        private string GetAccountName(OrderShipment orderShipment)
        {
            // Empty rather than null when the shipment, its order or the account name is missing.
            return orderShipment?.FkOrder?.AccountName ?? string.Empty;
        }
    }
}

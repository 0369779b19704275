/*
 * Builds the AutoMapper maps that turn Package records and their linked tracking events, internal
 * events, import groups and order data into the view and export models, and back again in a few
 * cases. The constructor registers every map once. Most maps null-check FkLatestTrackPackageEvent,
 * giving a null date or empty strings when a package has no tracking yet. One map runs the other
 * way, building a new Package from an OrderShipmentPackageVM with zeroed defaults. The private
 * helpers at the end give the order-based maps null-safe strings.
 */
using System;
using System.Linq;
using AutoMapper;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.OrderShipmentPackages;
using ParcelPrep.Web.Domain.Models.Package;
using ParcelPrep.Web.Shared.Models;
using DaldeZoCore.Integrations.Models.PrintSmithVision;

namespace ParcelPrep.Web.Domain.Profiles
{
    public class PackageProfile : Profile
    {
        public PackageProfile()
        {
            // Description is empty when no import group is loaded. ReverseMap also registers the
            // PackageVM to Package direction.
            CreateMap<Package, PackageVM>()
                .ForMember(p => p.Description, opt => opt.MapFrom(x => x.FkImportPackageGroup != null ? x.FkImportPackageGroup.Description : string.Empty))
                .ForMember(p => p.LocalCreateDateCosmos, opt => opt.MapFrom(x => x.LocalCreateDateCosmos))
                .ReverseMap();

            // The three event fields share one null check on the latest tracking event, so a
            // package with no tracking gets a null EventDate and empty description and location.
            CreateMap<Package, PackageDetailVM>()
                .ForMember(pdVM => pdVM.EventDate, opt => opt.MapFrom(p => p.FkLatestTrackPackageEvent != null ? p.FkLatestTrackPackageEvent.EventDate : (DateTime?)null))
                .ForMember(pdVM => pdVM.EventDescription, opt => opt.MapFrom(p => p.FkLatestTrackPackageEvent != null ? p.FkLatestTrackPackageEvent.EventDescription : string.Empty))
                .ForMember(pdVM => pdVM.EventLocation, opt => opt.MapFrom(p => p.FkLatestTrackPackageEvent != null ? p.FkLatestTrackPackageEvent.EventLocation : string.Empty));

            // Carrier tracking rows and internal package events both map to PackageDetailEventsVM.
            // The fixed EventType tag is what tells External rows from Internal ones in a merged
            // list.
            CreateMap<TrackPackage, PackageDetailEventsVM>()
                .ForMember(pdeVM => pdeVM.EventType, opt => opt.MapFrom(_ => PackageDetailEventType.External))
                .ForMember(pdeVM => pdeVM.LocalEventDate, opt => opt.MapFrom(tp => tp.EventDate));
            // Unlike the tracking map above, which fills LocalEventDate, this one fills EventDate
            // from the UTC creation time.
            CreateMap<PackageEvent, PackageDetailEventsVM>()
                .ForMember(pdeVM => pdeVM.EventDescription, opt => opt.MapFrom(pe => pe.Description))
                .ForMember(pdeVM => pdeVM.EventDate, opt => opt.MapFrom(pe => pe.CreateDateUtc))
                .ForMember(pdeVM => pdeVM.EventType, opt => opt.MapFrom(_ => PackageDetailEventType.Internal));

            // A name-only map, needed because the search result map below maps FkTrackPackages
            // into Events through it.
            CreateMap<TrackPackage, Models.Package.PackageSearchEventsVM>();
            

            // Weight takes the ounce value, not pounds. The bin code and integration ids are
            // flattened from the linked bin and shipment.
            CreateMap<Package, Models.Package.PackageSearchResultVM>()
                .ForMember(pdVM => pdVM.Weight, opt => opt.MapFrom(p => p.WeightInOunces))
                .ForMember(pdVM => pdVM.Bincode, opt => opt.MapFrom(p => p.FkBin.BinCode))
                .ForMember(pdVM => pdVM.IntegrationParentId, opt => opt.MapFrom(p => p.FkOrderShipment.IntegrationParentId))
                .ForMember(pdVM => pdVM.IntegrationRecordId, opt => opt.MapFrom(p => p.FkOrderShipment.IntegrationRecordId))
                .ForMember(pdVM => pdVM.LastKnownEventDate, opt => opt.MapFrom(p => p.FkLatestTrackPackageEvent != null ? p.FkLatestTrackPackageEvent.EventDate : (DateTime?)null))
                .ForMember(pdVM => pdVM.LastKnownEventDescription, opt => opt.MapFrom(p => p.FkLatestTrackPackageEvent != null ? p.FkLatestTrackPackageEvent.EventDescription : string.Empty))
                .ForMember(pdVM => pdVM.LastKnownEventLocation, opt => opt.MapFrom(p => p.FkLatestTrackPackageEvent != null ? p.FkLatestTrackPackageEvent.EventLocation : string.Empty))
                .ForMember(pdVM => pdVM.LastKnownEventZip, opt => opt.MapFrom(p => p.FkLatestTrackPackageEvent != null ? p.FkLatestTrackPackageEvent.EventZip : string.Empty))
                .ForMember(pdVM => pdVM.Events, opt => opt.MapFrom(x => x.FkTrackPackages));

            // EventCodes lists the codes of every tracking row. IsProcessed is true once any
            // internal package event exists. IsDelivered is true when any tracking row's code
            // equals the literal compared here. A package with no tracking rows gets an empty code
            // list and IsDelivered false.
            CreateMap<Package, PackageChartDataVM>()
                .ForMember(pcdVM => pcdVM.CreateDate, opt => opt.MapFrom(p => p.LocalCreateDateCosmos))
                .ForMember(pcdVM => pcdVM.EventCodes, opt => opt.MapFrom(p => p.FkTrackPackages.Select(tp => tp.EventCode)))
                .ForMember(pcdVM => pcdVM.IsProcessed, opt => opt.MapFrom(p => p.FkPackageEvents.Any()))
                .ForMember(pcdVM => pcdVM.IsDelivered, opt => opt.MapFrom(p => p.FkTrackPackages.Any(tp => tp.EventCode == "01")));



            // "hh" with "tt" gives a 12-hour, zero-padded hour with an AM/PM marker, so 3 PM
            // prints as 03.
            CreateMap<Package, PackageExportVM>()
                .ForMember(p => p.ProcessedDate, opt => opt.MapFrom(x => x.LocalCreateDateCosmos.ToString("MM/dd/yyyy hh:mm tt")))
                .ForMember(p => p.TypeOfPackaging, opt => opt.MapFrom(x => x.PackageContainerType))
                .ForMember(p => p.Description, opt => opt.MapFrom(x => x.FkImportPackageGroup.Description));//It is always only 1 import package group because 1 file equals one import group


            // ReverseMap registers both directions between ImportPackageGroupVM and
            // ImportPackageGroup.
            CreateMap<ImportPackageGroupVM, ImportPackageGroup>().ReverseMap();
            // Maps the group view model into the JSON DTO from the extensions library, matching
            // members by name.
            CreateMap<ImportPackageGroupVM, DaldeZoCore.ParcelPrepExtensions.Models.JsonDtos.ImportPackageGroupJson>();
            CreateMap<ImportPackageGroup, ImportPackageGroupVM>();
            CreateMap<ImportPackageEvents, ImportPackageGroupEventsVM>();
            CreateMap<PackageEvent, ImportPackageEventsVM>();
            // Events and Status both sort internal events newest first, so Status is that of the
            // latest event. The Any check returns an empty string for a package with no events
            // instead of reading Status from a null FirstOrDefault. LocalCreatedDate is blank when
            // the date is DateTime.MinValue, the value the OrderShipmentPackageVM map below
            // assigns. IsFailure is true exactly when ErrorLabelMessage has text.
            CreateMap<Package, ImportPackageResultVM>()
                .ForMember(x => x.Message, opt => opt.MapFrom(x => x.ErrorLabelMessage))
                .ForMember(x => x.Events, opt => opt.MapFrom(x => x.FkPackageEvents.OrderByDescending(x => x.CreateDateUtc)))
                .ForMember(x => x.Status, opt => opt.MapFrom(x => x.FkPackageEvents.Any()
                                ? x.FkPackageEvents.OrderByDescending(x => x.CreateDateUtc).FirstOrDefault().Status
                                : string.Empty))
                .ForMember(x => x.LocalCreatedDate, opt => opt.MapFrom(x =>
                                x.LocalCreateDateCosmos == DateTime.MinValue ? string.Empty :
                                x.LocalCreateDateCosmos.ToString("MM/dd/yyyy hh:mm tt")))
                .ForMember(x => x.IsFailure, opt => opt.MapFrom(x => !string.IsNullOrEmpty(x.ErrorLabelMessage)));

            CreateMap<Package, UspsUnusedLabelExportVM>()
                .ForMember(x => x.ProcessedDate, opt => opt.MapFrom(x => x.LocalCreateDateCosmos));


            // Joins address line, city, state and 5-digit zip with single spaces. A null field
            // becomes an empty slot, which leaves two spaces next to each other.
            CreateMap<Package, PackageSearchSimpleResultVM>()
                .ForMember(x => x.AddressFormat, opt => opt.MapFrom(x => string.Format("{0} {1} {2} {3}", new object[] { x.ToAddressLine1, x.ToCity, x.ToState, x.ToZip5 })));
            

            
            // The fees of all extra service codes are summed and added to both cost and charge.
            // For example, Cost 5.00 with fees 1.25 and 0.75 gives ExtraServiceFee 2.00 and
            // TotalCost 7.00. With no codes the sum is 0 and the totals equal Cost and Charge.
            CreateMap<Package, PackageInvoiceExpenseSummaryExportVM>()
                .ForMember(x => x.TotalCost, opt => opt.MapFrom(x => x.Cost + x.FkExtraServiceCodes.Sum(esc => esc.Fee)))
                .ForMember(x => x.TotalCharge, opt => opt.MapFrom(x => x.Charge + x.FkExtraServiceCodes.Sum(esc => esc.Fee)))
                .ForMember(x => x.ExtraServiceFee, opt => opt.MapFrom(x => x.FkExtraServiceCodes.Sum(esc => esc.Fee)))
                .ForMember(x => x.CustomerReferenceNumber1, opt => opt.MapFrom(x => x.CustomerReferenceNumber))
                .ForMember(x => x.ProcessedDate, opt => opt.MapFrom(x => x.LocalCreateDateCosmos));


            // Same latest-tracking pattern as the detail map, under export column names.
            CreateMap<Package, PackageLatestDetailForPackagesExportVM>()
                .ForMember(x => x.ProcessedDate, opt => opt.MapFrom(x => x.LocalCreateDateCosmos))
                .ForMember(x => x.LastTrackingDate, opt => opt.MapFrom(p => p.FkLatestTrackPackageEvent != null ? p.FkLatestTrackPackageEvent.EventDate : (DateTime?)null))
                .ForMember(x => x.LastTrackingEvent, opt => opt.MapFrom(p => p.FkLatestTrackPackageEvent != null ? p.FkLatestTrackPackageEvent.EventDescription : string.Empty))
                .ForMember(x => x.LastTrackingLocation, opt => opt.MapFrom(p => p.FkLatestTrackPackageEvent != null ? p.FkLatestTrackPackageEvent.EventLocation : string.Empty));





            // Order and shipment numbers come from the helpers, so a package without a loaded
            // shipment or order exports empty strings rather than failing.
            CreateMap<Package, LatestPackageDetailWithOrderInformationExportVM>()
                .ForMember(x => x.ProcessedDate, opt => opt.MapFrom(x => x.LocalCreateDateCosmos))                
                .ForMember(x => x.LastTrackingDate, opt => opt.MapFrom(p => p.FkLatestTrackPackageEvent != null ? p.FkLatestTrackPackageEvent.EventDate : (DateTime?)null))
                .ForMember(x => x.LastTrackingEvent, opt => opt.MapFrom(p => p.FkLatestTrackPackageEvent != null ? p.FkLatestTrackPackageEvent.EventDescription : string.Empty))
                .ForMember(x => x.LastTrackingLocation, opt => opt.MapFrom(p => p.FkLatestTrackPackageEvent != null ? p.FkLatestTrackPackageEvent.EventLocation : string.Empty))
                .ForMember(x => x.OrderNumber, opt => opt.MapFrom(p => GetOrderNumber(p)))
                .ForMember(x => x.ShipmentNumber, opt => opt.MapFrom(p => GetShipmentNumber(p)));


            // Builds a fresh Package from an order shipment package. Every numeric, flag and date
            // field listed here is set to zero, false or DateTime.MinValue rather than left to
            // name matching, so a same-named source value never seeds them. PackageSource is fixed
            // to "INTERNAL".
            CreateMap<OrderShipmentPackageVM, Package>()                
                .ForMember(p => p.Id, opt => opt.MapFrom(sp => sp.OrderShipmentPackageId))
                .ForMember(p => p.PackageIdCosmos, opt => opt.MapFrom(sp => GetPackageIdFromOrderShipmentPackage(sp)))
                .ForMember(p => p.PackageSource, opt => opt.MapFrom(sp => "INTERNAL"))
                .ForMember(p => p.WeightInPounds, opt => opt.MapFrom(sp => 0.0M))
                .ForMember(p => p.TotalDimensions, opt => opt.MapFrom(sp => 0.0M))
                .ForMember(p => p.BillingWeight, opt => opt.MapFrom(sp => 0.0M))
                .ForMember(p => p.Zone, opt => opt.MapFrom(sp => 0)) // We calculate this in the services.
                .ForMember(p => p.LabelTypeId, opt => opt.MapFrom(sp => 0))
                .ForMember(p => p.LocalCreateDateCosmos, opt => opt.MapFrom(sp => DateTime.MinValue))
                .ForMember(p => p.CreateDateUtcCosmos, opt => opt.MapFrom(sp => DateTime.MinValue))
                .ForMember(p => p.IsPoBox, opt => opt.MapFrom(sp => false))
                .ForMember(p => p.IsBinMatch, opt => opt.MapFrom(sp => false)) // We calculate this in the services.
                .ForMember(p => p.IsServiceRuleOverride, opt => opt.MapFrom(sp => false)) // We calculate this in the services.
                .ForMember(p => p.IsSystemRateEnabled, opt => opt.MapFrom(sp => false)) // We calculate this in the services.
                .ForMember(p => p.SystemCharge, opt => opt.MapFrom(sp => 0.0M))
                .ForMember(p => p.SystemCost, opt => opt.MapFrom(sp => 0.0M))
                .ForMember(p => p.FkOrderShipmentId, opt => opt.MapFrom(sp => sp.OrderShipmentId));

            // Only these three members are renamed (tracking number into Notes, carrier into
            // ShipVia, charge into Price); any other InvoiceCharge member is filled by name
            // matching.
            CreateMap<Package, InvoiceCharge>()
                .ForMember(dst => dst.Notes, opt => opt.MapFrom(src => src.TrackingNumber))
                .ForMember(dst => dst.ShipVia, opt => opt.MapFrom(src => src.Carrier))
                .ForMember(dst => dst.Price, opt => opt.MapFrom(src => src.Charge));

        }

        /// <summary>
        /// The null-conditional chain gives an empty string when either the shipment or its order
        /// is missing.
        /// </summary>
        private string GetOrderNumber(Package package)
        {
            return package.FkOrderShipment?.FkOrder?.OrderNumber ?? string.Empty;
        }

        /// <summary>
        /// An empty string when there is no shipment or it has no number.
        /// </summary>
        private string GetShipmentNumber(Package package)
        {
            return package.FkOrderShipment?.OrderShipmentNumber ?? string.Empty;
        }

        /// <summary>
        /// A null PackageIdCosmos becomes an empty string, so the new Package never gets a null id
        /// string.
        /// </summary>
        private string GetPackageIdFromOrderShipmentPackage(OrderShipmentPackageVM orderShipmentPackageVM)
        {
            return orderShipmentPackageVM.PackageIdCosmos ?? string.Empty;
        }
    }
}

/*
 * Defines how AutoMapper turns a Package entity into an OrderShipmentPackageVM, renaming the
 * dimension, weight and key fields and deriving four values through private helpers. The helpers
 * are called only from the member expressions in the constructor's single map. Cost combines the
 * package's base cost with its extra service fees. Integration type and account name are read from
 * the order that the package's shipment belongs to. The processed date comes from the package's
 * status events.
 */
using AutoMapper;
using ParcelPrep.Reports.Data.Models;
using ParcelPrep.Web.Domain.Models.OrderShipmentPackages;
using System;
using System.Linq;
using DaldeZoCore.ParcelPrepExtensions.Models.Integration;

namespace ParcelPrep.Web.Domain.Profiles
{
    public class OrderShipmentPackageVMProfile : Profile
    {
        public OrderShipmentPackageVMProfile()
        {
            CreateMap<Package, OrderShipmentPackageVM>()
                .ForMember(osp => osp.WidthMeasurement, opt => opt.MapFrom(p => p.Width))
                .ForMember(osp => osp.LengthMeasurement, opt => opt.MapFrom(p => p.Length))
                .ForMember(osp => osp.HeightMeasurement, opt => opt.MapFrom(p => p.Height))
                .ForMember(osp => osp.Weight, opt => opt.MapFrom(p => p.WeightInOunces))
                .ForMember(osp => osp.OrderShipmentPackageId, opt => opt.MapFrom(p => p.Id))
                .ForMember(osp => osp.OrderShipmentId, opt => opt.MapFrom(p => p.FkOrderShipmentId))
                .ForMember(osp => osp.Cost, opt => opt.MapFrom(p => CalculateTotalCost(p)))
                .ForMember(osp => osp.IntegrationType, opt => opt.MapFrom(p => GetIntegrationType(p)))
                .ForMember(osp => osp.AccountName, opt => opt.MapFrom(p => GetAccountName(p)))
                .ForMember(osp => osp.ProcessedDate, opt => opt.MapFrom(p => GetProcessedDate(p)));
        }

        /// <summary>
        /// Adds every extra service fee to the base cost; for example, a cost of 10.00 with fees of
        /// 1.50 and 0.25 gives 11.75. A null or empty fee collection returns the base cost
        /// unchanged.
        /// </summary>
        private decimal CalculateTotalCost(Package package)
        {
            decimal totalCost = package.Cost;

            if (package.FkExtraServiceCodes != null && package.FkExtraServiceCodes.Any())
            {
                totalCost += package.FkExtraServiceCodes.Sum(esc => esc.Fee);
            }

            return totalCost;
        }

        private IntegrationType? GetIntegrationType(Package package)
        {
            if (package == null)
            {
                return null;
            }

            var order = package.FkOrderShipment?.FkOrder;

            return order?.IntegrationType;
        }

        private string GetAccountName(Package package)
        {
            // A break anywhere in the package-to-shipment-to-order chain yields an empty string
            // rather than null.
            return package?.FkOrderShipment?.FkOrder?.AccountName ?? string.Empty;
        }

        private DateTime? GetProcessedDate(Package package)
        {
            if (package.FkPackageEvents == null)
            {
                return null;
            }

            // With no ordering applied, the first PROCESSED event in collection order wins when
            // several exist. No match returns a null date.
            var packageEvent = package.FkPackageEvents
                .Where(pe => pe.Status == "PROCESSED")
                .FirstOrDefault();

            return packageEvent?.CreateDateUtc;
        }
    }
}

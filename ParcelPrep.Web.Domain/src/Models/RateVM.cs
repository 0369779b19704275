/*
 * Carries one rate row for the rate form and grid: active group, carrier, service, container and
 * rate type codes, a weight or cube limit, and a cost and charge per zone. The carrier, service,
 * container and rate type display values are computed on each read through DisplayModelUtility,
 * apart from the assigned ContainerTypeDisplay.
 */
using ParcelPrep.Web.Shared;

namespace ParcelPrep.Web.Domain.Models
{
    /// <summary>
    /// Form and grid model of a rate row: costs and charges per zone up to a weight or cube. The
    /// display values are empty for unknown codes.
    /// </summary>
    public class RateVM
    {
        public int? Id { get; set; }
        public int FkActiveGroupId { get; set; }
        public string Carrier { get; set; }
        public string CarrierDisplay => DisplayModelUtility.GetCarrierDisplayValue(Carrier);
        public string ServiceType { get; set; }
        public string ServiceTypeDisplay => DisplayModelUtility.GetServiceTypeDisplayValue(ServiceType);
        public string ContainerType { get; set; }
        /// <summary>
        /// Set from the package container types of the carrier.
        /// </summary>
        public string ContainerTypeDisplay { get; set; }
        /// <summary>
        /// ContainerTypeDisplayMember is computed from ContainerType while ContainerTypeDisplay
        /// above is assigned; the two can differ, so a form should bind the one it means.
        /// </summary>
        public string ContainerTypeDisplayMember => DisplayModelUtility.GetContainerTypeDisplayValue(ContainerType);
        public string RateType { get; set; }
        public string RateTypeDisplayValue => DisplayModelUtility.GetRateTypeDisplayValue(RateType);
        /// <summary>
        /// Both limits are nullable, so a row can bound weight, cube or neither; nothing here
        /// checks that only one is set.
        /// </summary>
        public decimal? WeightNotOverOz { get; set; }
        public decimal? CubicFtNotOver { get; set; }
        /// <summary>
        /// Cost and charge columns run zones 1 to 9 plus DDU, SCF and NDC, twelve each; they are
        /// non-nullable, so an unfilled zone reads 0.
        /// </summary>
        public decimal CostZone1 { get; set; }
        public decimal CostZone2 { get; set; }
        public decimal CostZone3 { get; set; }
        public decimal CostZone4 { get; set; }
        public decimal CostZone5 { get; set; }
        public decimal CostZone6 { get; set; }
        public decimal CostZone7 { get; set; }
        public decimal CostZone8 { get; set; }
        public decimal CostZone9 { get; set; }
        public decimal CostZoneDdu { get; set; }
        public decimal CostZoneScf { get; set; }
        public decimal CostZoneNdc { get; set; }
        public decimal ChargeZone1 { get; set; }
        public decimal ChargeZone2 { get; set; }
        public decimal ChargeZone3 { get; set; }
        public decimal ChargeZone4 { get; set; }
        public decimal ChargeZone5 { get; set; }
        public decimal ChargeZone6 { get; set; }
        public decimal ChargeZone7 { get; set; }
        public decimal ChargeZone8 { get; set; }
        public decimal ChargeZone9 { get; set; }
        public decimal ChargeZoneDdu { get; set; }
        public decimal ChargeZoneScf { get; set; }
        public decimal ChargeZoneNdc { get; set; }
    }
}

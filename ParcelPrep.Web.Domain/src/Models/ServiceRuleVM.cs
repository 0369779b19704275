/*
 * Holds one service rule of an active group: ORMD, PO box and bin match flags, optional minimum
 * and maximum weight, each dimension, total dimensions and zone, and two extra service codes, with
 * service type display members inherited from ServiceTypeDisplayVM.
 */
using ParcelPrep.Web.Shared.Models;

namespace ParcelPrep.Web.Domain.Models
{
    /// <summary>
    /// Form and grid model of a service rule: the limits a package must fall in for the service.
    /// </summary>
    public class ServiceRuleVM : ServiceTypeDisplayVM
    {
        public int? Id { get; set; }
        public int FkActiveGroupId { get; set; }
        public bool IsOrmd { get; set; }
        public bool IsPoBox { get; set; }
        public bool IsBinMatch { get; set; }
        /// <summary>
        /// Every limit is nullable; nothing here checks that a minimum does not exceed its maximum.
        /// </summary>
        public decimal? MinWeight { get; set; }
        public decimal? MaxWeight { get; set; }
        public decimal? MinLength { get; set; }
        public decimal? MaxLength { get; set; }
        public decimal? MinHeight { get; set; }
        public decimal? MaxHeight { get; set; }
        public decimal? MinWidth { get; set; }
        public decimal? MaxWidth { get; set; }
        public decimal? MinTotalDimensions { get; set; }
        public decimal? MaxTotalDimensions { get; set; }
        public decimal? ZoneMin { get; set; }
        public decimal? ZoneMax { get; set; }
        public string ExtraServiceCodeOne { get; set; }
        public string ExtraServiceCodeTwo { get; set; }
    }
}

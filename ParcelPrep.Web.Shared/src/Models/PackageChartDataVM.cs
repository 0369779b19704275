/*
 * Per-package chart data: the base service type fields plus date, container type, cost, charge,
 * status flags and event codes.
 */
namespace ParcelPrep.Web.Shared.Models
{
    public class PackageChartDataVM : ServiceTypeDisplayVM
    {
        public DateTime CreateDate { get; set; }
        /// <summary>
        /// Redeclares Carrier as non-nullable over the base property; a null base value still comes
        /// back null.
        /// </summary>
        public new string Carrier { get => base.Carrier!; set => base.Carrier = value; }
        public string PackageContainerType { get; set; } = null!;
        public string? PackageContainerTypeDisplay { get; set; }
        public decimal Cost { get; set; }
        public decimal Charge { get; set; }
        public bool IsDelivered { get; set; }
        public bool IsProcessed { get; set; }
        public bool HasStopTheClock { get; set; }
        public List<string> EventCodes { get; set; } = new List<string>();
    }
}
